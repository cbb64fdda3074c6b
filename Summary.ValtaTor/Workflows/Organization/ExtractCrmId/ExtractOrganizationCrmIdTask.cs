/*
 * A workflow activity that looks up an organization's id by one field and value, and stores the
 * result in workflow input. It evaluates the Field and Value expressions, passes both to the
 * organization service, and writes the returned id under the raw text of Key before taking Done.
 * Any exception is logged and the activity takes Failed.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using Summary.ValtaTor.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Workflows.Organization.ExtractCrmId
{
    public class ExtractOrganizationCrmIdTask : TaskActivity
    {
        private readonly IStringLocalizer T;
        private readonly ILogger<ExtractOrganizationCrmIdTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IOrganizationService _organization;

        public ExtractOrganizationCrmIdTask(
            IStringLocalizer<ExtractOrganizationCrmIdTask> t,
            ILogger<ExtractOrganizationCrmIdTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IOrganizationService organization
            )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _organization = organization;
        }

        public override string Name => nameof(ExtractOrganizationCrmIdTask);

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["ValtaTor"];

        /// <summary>
        /// Outcome names come from the localized strings' names and match the "Done" and "Failed"
        /// strings returned by ExecuteAsync.
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Failed"]);
        }

        public WorkflowExpression<string> Field
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Value
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Key is never evaluated; its raw Expression text names the workflow input entry that
        /// receives the id.
        /// </summary>
        public WorkflowExpression<string> Key
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var field = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Field, workflowContext));
                var value = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Value, workflowContext));

                // Field is passed first and value second; whatever the service returns is stored
                // without any check.
                var id = await _organization.GetIdAsync(field, value);
                // An existing input entry with the same name is replaced; for example, with Key
                // "OrgId", the id is written to Input["OrgId"].
                workflowContext.Input[Key.Expression] = id;

                return Outcomes("Done");
            }
            catch (Exception ex)
            {
                // Evaluation, lookup and storage errors all end here, so the workflow continues on
                // the Failed branch.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
