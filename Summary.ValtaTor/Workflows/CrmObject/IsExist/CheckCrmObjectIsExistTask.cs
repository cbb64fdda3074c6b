/*
 * Adds a workflow task that asks the CRM whether any record of an entity has a given key value and
 * branches on the answer. Its three expressions are evaluated in the running workflow and passed
 * to the CRM object service's existence check. The count result picks the Yes or No outcome, and
 * any exception leads to Failed. The display driver copies the expression texts to and from the
 * editor view model, and Startup registers the pair under its own feature.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Modules;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Helpers;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using Summary.ValtaTor.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Workflows.CrmObject.IsExist
{
    public class CheckCrmObjectIsExistTask : TaskActivity
    {
        private readonly IStringLocalizer<CheckCrmObjectIsExistTask> T;
        private readonly ILogger<CheckCrmObjectIsExistTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly ICrmObjectService _crmObject;

        public CheckCrmObjectIsExistTask(
            IStringLocalizer<CheckCrmObjectIsExistTask> t,
            ILogger<CheckCrmObjectIsExistTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            ICrmObjectService crmObject)
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _crmObject = crmObject;
        }

        public override string Name => "CheckCrmObjectIsExistTask";

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["..."];

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // Three outcomes, whose names must match those returned by ExecuteAsync.
            return Outcomes(T["Yes"], T["No"], T["Failed"]);
        }

        public WorkflowExpression<string> Entity
        {
            // An unset expression reads back as a new empty one.
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Key
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Value
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public async override Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                // Evaluated results go through GetInputOrDefault before the lookup.
                var entity = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Entity, workflowContext));
                var key = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Key, workflowContext));
                var value = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Value, workflowContext));

                // True when the count query returns a number above zero; for instance a count of 2
                // still gives Yes.
                bool isExist = await _crmObject.IsExistAsync(entity, key, value);

                return Outcomes(isExist ? "Yes" : "No");
            }
            catch (Exception ex)
            {
                // Logged failures, including an unsuccessful CRM reply, take the Failed branch
                // rather than No.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }

    public class CheckCrmObjectIsExistTaskDisplay : ActivityDisplayDriver<CheckCrmObjectIsExistTask, CheckCrmObjectIsExistTaskViewModel>
    {
        /// <summary>
        /// Editor fields receive the stored expression texts unchanged.
        /// </summary>
        protected override void EditActivity(CheckCrmObjectIsExistTask activity, CheckCrmObjectIsExistTaskViewModel model)
        {
            model.Entity = activity.Entity.Expression;
            model.Key = activity.Key.Expression;
            model.Value = activity.Value.Expression;
        }

        /// <summary>
        /// Saving wraps each edited text in a new expression, replacing the previous ones.
        /// </summary>
        protected override void UpdateActivity(CheckCrmObjectIsExistTaskViewModel model, CheckCrmObjectIsExistTask activity)
        {
            activity.Entity = new WorkflowExpression<string>(model.Entity);
            activity.Key = new WorkflowExpression<string>(model.Key);
            activity.Value = new WorkflowExpression<string>(model.Value);
        }
    }

    /// <summary>
    /// Carries the three expression texts between editor and activity.
    /// </summary>
    public class CheckCrmObjectIsExistTaskViewModel
    {
        public string Entity { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Registers the task and driver only for tenants where this feature is enabled.
    /// </summary>
    [Feature("Summary.ValtaTor.CheckCrmObjectIsExistTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CheckCrmObjectIsExistTask, CheckCrmObjectIsExistTaskDisplay>();
        }
    }
}
