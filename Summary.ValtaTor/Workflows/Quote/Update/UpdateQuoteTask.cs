/*
 * Workflow task that updates a quote through IQuoteService. It evaluates the configured quote id
 * expression, then evaluates each key and each value of the ExtendedValues map as separate
 * expressions, and passes the quote id and the resolved map to UpdateAsync. Every evaluated string
 * also goes through GetInputOrDefault before use. Any exception from evaluation or from the
 * service call is logged and becomes the Failed outcome; otherwise the task ends with Done.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Helpers;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Summary.ValtaTor.Services;

namespace Summary.ValtaTor.Workflows.Quote.Update
{
    public class UpdateQuoteTask : TaskActivity
    {
        private readonly IStringLocalizer T;
        private readonly ILogger<UpdateQuoteTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IQuoteService _quote;

        public UpdateQuoteTask(
            IStringLocalizer<UpdateQuoteTask> t,
            ILogger<UpdateQuoteTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IQuoteService quote)
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _quote = quote;
        }

        public override string Name => nameof(UpdateQuoteTask);

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["ValtaTor"];

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Failed"]);
        }

        /// <summary>
        /// Kept in the activity's persisted properties; when it was never set, it reads as an empty
        /// expression.
        /// </summary>
        public WorkflowExpression<string> QuoteId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Both keys and values are expression text that is evaluated at run time. When the map was
        /// never set it reads as empty, so the loop below adds nothing.
        /// </summary>
        public Dictionary<string, string> ExtendedValues
        {
            get => GetProperty(() => new Dictionary<string, string>());
            set => SetProperty(value);
        }

        public override async System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var quoteId = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(QuoteId, workflowContext));

                // A fresh map leaves the stored configuration unchanged. If two entries' keys
                // resolve to the same string, Add throws and the task ends in Failed.
                var extended = new Dictionary<string, string>();
                foreach (var (key, value) in ExtendedValues)
                {
                    var resolvedKey = workflowContext.GetInputOrDefault(
                        await _evaluator.EvaluateAsync(
                            new WorkflowExpression<string>(key),
                            workflowContext
                            )
                    );
                    var resolvedValue = workflowContext.GetInputOrDefault(
                        await _evaluator.EvaluateAsync(
                            new WorkflowExpression<string>(value),
                            workflowContext
                            )
                    );
                    extended.Add(resolvedKey,resolvedValue);
                }
                await _quote.UpdateAsync(quoteId, extended);

                // The outcome names here must match those returned by GetPossibleOutcomes so the
                // designer's connections line up.
                return Outcomes("Done");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
