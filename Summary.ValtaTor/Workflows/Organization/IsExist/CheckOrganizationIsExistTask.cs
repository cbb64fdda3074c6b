/*
 * A workflow activity that branches on whether an organization exists. It evaluates the Key and
 * Value expressions, passes both to the organization service, and takes Yes or No from the boolean
 * it gets back. Unlike the two other organization tasks, Key here is evaluated as a search input
 * rather than used as a storage name, and nothing is written to workflow input. Any exception is
 * logged and the activity takes Failed.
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

namespace Summary.ValtaTor.Workflows.Organization.IsExist
{
    public class CheckOrganizationIsExistTask : TaskActivity
    {
        private readonly IStringLocalizer T;
        private readonly ILogger<CheckOrganizationIsExistTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IOrganizationService _organization;

        public CheckOrganizationIsExistTask(
            IStringLocalizer<CheckOrganizationIsExistTask> t,
            ILogger<CheckOrganizationIsExistTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IOrganizationService organization
            )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _organization = organization;
        }

        public override string Name => nameof(CheckOrganizationIsExistTask);

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["ValtaTor"];

        public WorkflowExpression<string> Key
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Value
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // There are three outcomes, and their names match the "Yes", "No" and "Failed" strings
            // returned by ExecuteAsync.
            return Outcomes(T["Yes"], T["No"], T["Failed"]);
        }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var key = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Key, workflowContext));
                var value = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Value, workflowContext));
                // The evaluated key goes first and the value second, and the result selects the
                // branch directly.
                var isExist = await _organization.IsExistAsync(key, value);
                return Outcomes(isExist ? "Yes" : "No");
            }
            catch (Exception ex)
            {
                // Evaluation and lookup errors take the separate Failed branch, so an error is
                // never reported as No.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
