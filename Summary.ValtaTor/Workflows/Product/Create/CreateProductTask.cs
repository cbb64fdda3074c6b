/*
 * Defines a workflow task that gathers seven product fields from configured expressions and sends
 * them to IProductService.CreateAsync as one CreateProductRequestInfo. ExecuteAsync evaluates each
 * expression and passes the result through GetInputOrDefault. It converts only IsActive to a bool
 * and forwards the rest as strings. A successful call leads to the Done outcome. Any exception
 * along the way is logged and leads to Failed, so the workflow branches on outcomes rather than on
 * thrown errors.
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
using Summary.ValtaTor.Models.Workflows.Product.Create;
using Summary.ValtaTor.Services;

namespace Summary.ValtaTor.Workflows.Product.Create
{
    public class CreateProductTask : TaskActivity
    {
        private readonly IStringLocalizer<CreateProductTask> T;
        private readonly ILogger<CreateProductTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IProductService _product;

        public CreateProductTask(
            IStringLocalizer<CreateProductTask> t,
            ILogger<CreateProductTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IProductService product
        )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _product = product;
        }

        public override string Name => nameof(CreateProductTask);

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["ValtaTor"];

        /// <summary>
        /// Each input is kept in the activity's property bag through GetProperty and SetProperty,
        /// and an unset input returns a new, empty expression rather than null.
        /// </summary>
        public WorkflowExpression<string> ProductName { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }
        public WorkflowExpression<string> ProductCode { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }
        public WorkflowExpression<string> UnitType { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }
        public WorkflowExpression<string> BasePrice { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }
        public WorkflowExpression<string> IsActive { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }
        public WorkflowExpression<string> Stock { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }
        public WorkflowExpression<string> Description { get => GetProperty(() => new WorkflowExpression<string>()); set => SetProperty(value); }

        /// <summary>
        /// The designer draws one transition per outcome listed here, so these names must match the
        /// strings ExecuteAsync passes to Outcomes.
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Failed"]);
        }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                // The fields are evaluated in property order, and an exception at any step skips
                // the remaining steps and jumps to the catch.
                string name = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(ProductName, workflowContext));
                string code = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(ProductCode, workflowContext));
                string unitType = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(UnitType, workflowContext));
                string basePrice = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(BasePrice, workflowContext));
                string isActive = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(IsActive, workflowContext));
                string stock = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Stock, workflowContext));
                string description = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Description, workflowContext));

                // IsActive goes through bool.Parse, so only true or false (case ignored) passes.
                // Any other text, including null, throws, and the task ends on Failed without
                // calling the service.
                await _product.CreateAsync(new CreateProductRequestInfo()
                {
                    Name = name,
                    Code = code,
                    UsageUnit = unitType,
                    UnitPrice = basePrice,
                    IsActive = bool.Parse(isActive),
                    Stock = stock,
                    Description = description
                });

                return Outcomes("Done");
            }
            catch (Exception e)
            {
                // Passing the exception object keeps its stack trace in the log, and its message
                // is used as the log text.
                _logger.LogError(e, e.Message);
                return Outcomes("Failed");
            }
        }
    }
}
