/*
 * Workflow task that sends a product update to the CRM through IProductService. Its settings are
 * stored as workflow expressions, edited by the matching display driver. At run time ExecuteAsync
 * evaluates each expression against the workflow context, gathers the extra fields and makes one
 * UpdateAsync call. The result is reported through one of two outcomes, Done or Failed, so a
 * workflow can branch on success.
 */
using Summary.ValtaTor.Services;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Workflows.Task.Product.Update
{
    public class UpdateProductInValtaTorTask : TaskActivity
    {
        private readonly IStringLocalizer<UpdateProductInValtaTorTask> T;
        private readonly ILogger<UpdateProductInValtaTorTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IProductService _product;

        public UpdateProductInValtaTorTask(
            IStringLocalizer<UpdateProductInValtaTorTask> t,
            ILogger<UpdateProductInValtaTorTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IProductService product)
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _product = product;
        }

        /// <summary>
        /// nameof ties the activity name to the class name, and saved workflow definitions refer to
        /// the activity by that name.
        /// </summary>
        public override string Name => nameof(UpdateProductInValtaTorTask);
        public override LocalizedString DisplayText => T["بروزرسانی اطلاعات محصول"];
        public override LocalizedString Category => T["ValtaTor"];

        /// <summary>
        /// Each expression property is persisted in the activity's stored properties under its own
        /// name. When nothing has been saved yet, the factory returns an empty expression.
        /// </summary>
        public WorkflowExpression<string> HostAddress
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> UserName
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> UserKey
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Id
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ProductName
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> AssignedUser
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// These are plain strings, not expressions. Keys are CRM field names, and at run time
        /// values go only through GetInputOrDefault, with no template evaluation.
        /// </summary>
        public Dictionary<string, string> ExProperties
        {
            get => GetProperty(() => new Dictionary<string, string>());
            set => SetProperty(value);
        }

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // These outcome names must match the strings passed to Outcomes in ExecuteAsync, or
            // the workflow has no transition to follow.
            return Outcomes(T["Done"], T["Failed"]);
        }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // The expressions are evaluated one after another against the workflow context, before
            // the service call. This runs outside the try block, so an error here does not lead to
            // Failed.
            var hostAddress = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(HostAddress, workflowContext));
            var userName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(UserName, workflowContext));
            var userKey = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(UserKey, workflowContext));
            var id = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Id, workflowContext));
            var productName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(ProductName, workflowContext));
            var assignedUser = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(AssignedUser, workflowContext));
            
            // The resolved values go into a fresh dictionary, so the stored settings stay as
            // configured. Keys cannot repeat because they come from a dictionary.
            Dictionary<string, string> exProperties = new Dictionary<string, string>();
            foreach (var item in ExProperties)
            {
                exProperties.Add(item.Key , workflowContext.GetInputOrDefault(item.Value));
            }

            try
            {
               
                // Only the service call is guarded. Any exception it throws is logged and becomes
                // the Failed outcome instead of faulting the workflow.
                await _product.UpdateAsync(new Models.Workflows.Product.Update.UpdateProductRequestInfo()
                {
                    HostAddress = hostAddress,
                    UserName = userName,
                    UserKey = userKey,
                    Id=id,
                    ProductName=productName,
                    Assigned_User_Id = assignedUser,
                    ExProperties = exProperties
                });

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
