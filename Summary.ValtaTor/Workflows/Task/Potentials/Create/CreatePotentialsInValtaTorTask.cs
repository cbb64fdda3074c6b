/*
 * Defines a workflow task that creates a sales-potential record through IPotentialsService, plus
 * the view model its editor binds. The activity keeps its settings as workflow expressions in its
 * property bag. At run time ExecuteAsync evaluates each one, builds a CreatePotentialsRequestInfo
 * and calls CreateAsync. It then picks the Done or Failed outcome depending on whether that call
 * throws. HostAddress, UserName and UserKey are sent with every request alongside the potential
 * fields.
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

namespace Summary.ValtaTor.Workflows.Task.Potentials.Create
{
    /// <summary>
    /// Editor form fields. The four potential fields are marked Required, so the form rejects them
    /// when blank, while ExProperties may be left empty.
    /// </summary>
    public class CreatePotentialsInValtaTorTaskViewModel : BaseViewModel
    {
        [Required] public string PotentialName { get; set; }
        [Required] public string ClosingDate { get; set; }
        [Required] public string SalesStage { get; set; }
        [Required] public string AssignedUserId { get; set; }

        /// <summary>
        /// Extra field-name to value pairs sent in the request beyond the fixed fields.
        /// </summary>
        public Dictionary<string, string> ExProperties { get; set; }
    }
    
    public class CreatePotentialsInValtaTorTask : TaskActivity
    {
        /// <summary>
        /// Localizer behind the display text, the category and the outcome labels.
        /// </summary>
        private readonly IStringLocalizer T;
        private readonly ILogger _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IPotentialsService _potentials;

        public CreatePotentialsInValtaTorTask(
            IStringLocalizer<CreatePotentialsInValtaTorTask> localizer,
            ILogger<CreatePotentialsInValtaTorTask> logger,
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
        public override string Name => "CreatePotentialsInValtaTorTask";

        public override LocalizedString DisplayText => T["ایجاد فرصت فروش"];

        public override LocalizedString Category => T["ValtaTor"];

        /// <summary>
        /// Each setting reads from the activity's property bag. GetProperty calls the factory to
        /// supply an empty expression when nothing has been saved under that name.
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
        /// Defaults to a new empty dictionary when unset, so the loop in ExecuteAsync does nothing
        /// for a task with no extra properties.
        /// </summary>
        public Dictionary<string, string> ExProperties
        {
            get => GetProperty(() => new Dictionary<string, string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// These names must match the strings passed to Outcomes in ExecuteAsync, because the
        /// workflow follows transitions by outcome name.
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
            var potentialName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(PotentialName, workflowContext));
            var closingDate = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(ClosingDate, workflowContext));
            var salesStage = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(SalesStage, workflowContext));
            var assignedUserId = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(AssignedUserId, workflowContext));
            // Extra values skip the expression evaluator and go straight through
            // GetInputOrDefault. Their keys come from a dictionary, so Add never meets a duplicate
            // key here.
            var exProperties = new Dictionary<string, string>();
            foreach(var item in ExProperties)
                exProperties.Add(item.Key,workflowContext.GetInputOrDefault(item.Value));
            // Only the service call is guarded. An exception while evaluating the expressions
            // above escapes ExecuteAsync instead of producing Failed.
            try
            {
                await _potentials.CreateAsync(new CreatePotentialsRequestInfo()
                {
                    HostAddress = hostAddress,
                    UserName = userName,
                    UserKey = userKey,
                    PotentialName=potentialName,
                    ClosingDate=closingDate,
                    Sales_Stage=salesStage,
                    Assigned_User_Id=assignedUserId,
                    ExProperties=exProperties
                });
                // Plain string, not localized, and it must equal the Done outcome name declared in
                // GetPossibleOutcomes.
                return Outcomes("Done");
            }
            catch (Exception e)
            {
                // An exception from CreateAsync is logged with its message and turned into the
                // Failed outcome, so the workflow can branch on it instead of faulting.
                _logger.LogError(e, e.Message);
                return Outcomes("Failed");
            }
        }
    }
}
