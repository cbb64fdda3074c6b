/*
 * Defines a workflow task that updates an existing sales-potential record, chosen by Id, through
 * IPotentialsService, plus the view model its editor binds. Settings live in the activity's
 * property bag as workflow expressions. ExecuteAsync evaluates them and packs them, with the extra
 * properties, into an UpdatePotentialsRequestInfo. It then calls UpdateAsync and returns Done, or
 * Failed if that call throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using Summary.ValtaTor.Services;

namespace Summary.ValtaTor.Workflows.Task.Potentials.Update
{
    /// <summary>
    /// Only Id is Required. The other potential fields may be left blank in the editor.
    /// </summary>
    public class UpdatePotentialsInValtaTorTaskViewModel : BaseViewModel
    {
        [Required] public string Id { get; set; }
        public string PotentialName { get; set; }
        public string ClosingDate { get; set; }
        public string SalesStage { get; set; }
        public string AssignedUserId { get; set; }

        /// <summary>
        /// Extra field-name to value pairs sent beyond the fixed fields. The form does not require
        /// them.
        /// </summary>
        public Dictionary<string, string> ExProperties { get; set; }
    }
    
    public class UpdatePotentialsInValtaTorTask : TaskActivity
    {
        /// <summary>
        /// Localizer behind the display text, the category and the outcome labels.
        /// </summary>
        private readonly IStringLocalizer T;
        private readonly ILogger _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IPotentialsService _potentials;

        public UpdatePotentialsInValtaTorTask(
            IStringLocalizer<UpdatePotentialsInValtaTorTask> localizer,
            ILogger<UpdatePotentialsInValtaTorTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IPotentialsService potentials)
        {
            T = localizer;
            _logger = logger;
            _evaluator = evaluator;
            _potentials = potentials;
        }

        /// <summary>
        /// Identifier stored in workflow definitions to find this activity type, so saved workflows
        /// depend on it keeping this value.
        /// </summary>
        public override string Name => "UpdatePotentialsInValtaTorTask";

        public override LocalizedString DisplayText => T["بروزرسانی فرصت فروش"];

        public override LocalizedString Category => T["ValtaTor"];

        /// <summary>
        /// Every setting reads from the property bag, and GetProperty builds an empty expression
        /// when nothing has been saved under that name.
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

        /// <summary>
        /// Expression that yields the Id of the record to update. It is the only field the editor
        /// requires.
        /// </summary>
        public WorkflowExpression<string> Id
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        
        public WorkflowExpression<string> PotentialName
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ClosingDate
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> SalesStage
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> AssignedUserId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Defaults to an empty dictionary when unset, so a task without extra properties sends an
        /// empty set.
        /// </summary>
        public Dictionary<string, string> ExProperties
        {
            get => GetProperty(() => new Dictionary<string, string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Outcome names the designer offers. They must match the strings that ExecuteAsync
        /// returns.
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext,
            ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Failed"]);
        }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext,
            ActivityContext activityContext)
        {
            // Each expression is evaluated against the workflow context and then passed through
            // GetInputOrDefault before it goes into the request.
            var hostAddress =
                workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(HostAddress, workflowContext));
            var userName =
                workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(UserName, workflowContext));
            var userKey = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(UserKey, workflowContext));
            var id = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Id, workflowContext));
            // Optional fields are evaluated and sent the same way as Id. A blank setting still
            // lands in the request with whatever its evaluation yields.
            var potentialName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(PotentialName, workflowContext));
            var closingDate = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(ClosingDate, workflowContext));
            var salesStage = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(SalesStage, workflowContext));
            var assignedUserId = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(AssignedUserId, workflowContext));
            // Extra values are not run through the expression evaluator, only through
            // GetInputOrDefault. The source keys are unique, so Add cannot throw on a duplicate
            // key.
            var exProperties = new Dictionary<string, string>();
            foreach(var item in ExProperties)
                exProperties.Add(item.Key,workflowContext.GetInputOrDefault(item.Value));
            // Only UpdateAsync is inside the try block. Failures during the evaluation above
            // propagate out of ExecuteAsync rather than choosing Failed.
            try
            {
                await _potentials.UpdateAsync(new UpdatePotentialsRequestInfo()
                {
                    HostAddress = hostAddress,
                    UserName = userName,
                    UserKey = userKey,
                    Id=id,
                    PotentialName=potentialName,
                    ClosingDate=closingDate,
                    Sales_Stage=salesStage,
                    Assigned_User_Id=assignedUserId,
                    ExProperties = exProperties
                });
                return Outcomes("Done");
            }
            catch (Exception e)
            {
                // Logs the exception from UpdateAsync and routes the workflow along Failed, so
                // callers can branch on the error.
                _logger.LogError(e, e.Message);
                return Outcomes("Failed");
            }
        }
    }
}
