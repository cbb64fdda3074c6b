/*
 * Defines a workflow task that asks IProductService.IsExistAsync whether a product matches a
 * filter, then branches on the answer. The Filter expression is evaluated and resolved through
 * GetInputOrDefault before the call. The result picks Yes or No, and any exception is logged and
 * yields Failed instead.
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

namespace Summary.ValtaTor.Workflows.Product.IsExist
{
    public class CheckProductIsExistTask : TaskActivity
    {
        private readonly IStringLocalizer<CheckProductIsExistTask> T;
        private readonly ILogger<CheckProductIsExistTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IProductService _product;

        public CheckProductIsExistTask(
            IStringLocalizer<CheckProductIsExistTask> t,
            ILogger<CheckProductIsExistTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IProductService product
        )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _product = product;
        }

        public override string Name => nameof(CheckProductIsExistTask);

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["ValtaTor"];

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // Three outcomes are declared, and each run returns exactly one: Yes or No from the
            // service result, or Failed from the catch.
            return Outcomes(T["Yes"], T["No"], T["Failed"]);
        }

        public WorkflowExpression<string> Filter { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                string filter = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Filter, workflowContext));
                bool productExist = await _product.IsExistAsync(filter);
                // The ternary maps true to Yes and false to No, so a missing product is a normal
                // branch, not a failure.
                return Outcomes(productExist ? "Yes" : "No");
            }
            catch (Exception e)
            {
                // Logging with the exception object keeps the stack trace alongside the message.
                _logger.LogError(e, e.Message);
                return Outcomes("Failed");
            }
        }
    }
}
