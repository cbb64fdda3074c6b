/*
 * Defines a workflow task that looks up a product's numeric id by field name and value through
 * IProductService.GetIdAsync, then stores the id in the workflow input. Field and Value are
 * evaluated on each run, while Key is used as literal text to name the input entry, so later
 * activities read the id under that name. Success gives Done. Any exception, including one from
 * the lookup, is logged and gives Failed.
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

namespace Summary.ValtaTor.Workflows.Product.ExtractId
{
    public class ExtractProductIdTask : TaskActivity
    {
        private readonly IStringLocalizer<ExtractProductIdTask> T;
        private readonly ILogger<ExtractProductIdTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IProductService _product;

        public ExtractProductIdTask(
            IStringLocalizer<ExtractProductIdTask> t,
            ILogger<ExtractProductIdTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IProductService product
        )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _product = product;
        }

        public override string Name => nameof(ExtractProductIdTask);

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["ValtaTor"];

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Failed"]);
        }

        /// <summary>
        /// Key is never evaluated: its raw Expression text becomes the input key, so an entry of
        /// ProductId stores the id at Input["ProductId"].
        /// </summary>
        public WorkflowExpression<string> Key { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }
        public WorkflowExpression<string> Field { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }
        public WorkflowExpression<string> Value { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                // Field and Value are evaluated first, then looked up in the workflow input.
                string field = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Field, workflowContext));
                string value = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Value, workflowContext));

                // host, username and userKey are always passed as null, so the lookup depends only
                // on field and value.
                long productId = await _product.GetIdAsync(field: field, value: value, host: null, username: null, userKey: null);
                // Assigning through the indexer replaces any earlier value under the same key
                // instead of throwing, so running the task twice keeps the latest id.
                workflowContext.Input[Key.Expression] = productId;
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
