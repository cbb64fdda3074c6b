/*
 * Defines a workflow task that fetches a quote's details from IQuoteService as a key-value
 * dictionary and copies each entry into the workflow input under a prefixed name. QuoteId and
 * Prefix are both evaluated and resolved through GetInputOrDefault before the service call.
 * Success gives Done. Any exception, including a clash with an existing input key, is logged and
 * gives Failed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using Summary.ValtaTor.Services;

namespace Summary.ValtaTor.Workflows.Quote.ExtractDetails
{
    public class ExtractQuoteDetailsTask : TaskActivity
    {
        private readonly IStringLocalizer<ExtractQuoteDetailsTask> T;
        private readonly ILogger<ExtractQuoteDetailsTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IQuoteService _quote;

        public ExtractQuoteDetailsTask(
            IStringLocalizer<ExtractQuoteDetailsTask> t,
            ILogger<ExtractQuoteDetailsTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IQuoteService quote
        )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _quote = quote;
        }

        public override string Name => nameof(ExtractQuoteDetailsTask);

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["ValtaTor"];

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Failed"]);
        }

        public WorkflowExpression<string> QuoteId { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }
        /// <summary>
        /// Prefix namespaces the copied entries, which keeps the details of several quotes apart in
        /// one workflow.
        /// </summary>
        public WorkflowExpression<string> Prefix { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                string quoteId = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(QuoteId, workflowContext));
                string prefix = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Prefix, workflowContext));

                // An empty dictionary adds nothing, and the task still ends on Done.
                Dictionary<string, object> details = await _quote.ExtractDetailsAsync(quoteId);

                foreach (var (key, value) in details)
                {
                    // Each key becomes prefix + "." + key, so prefix quote and detail Total give
                    // quote.Total. Add rejects a key that is already present, so a repeat run with
                    // the same prefix throws, and any entries added before the clash stay in
                    // place.
                    workflowContext.Input.Add(new KeyValuePair<string, object>(prefix + "." + key, value));
                }

                return Outcomes("Done");
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
                return Outcomes("Failed");
            }
        }
    }
}
