/*
 * Adds a workflow task that looks up one CRM record's id and stores it in the workflow input.
 * Entity, Key and Value are evaluated as workflow expressions and handed to the CRM object
 * service. The Field expression's raw text names the input entry that receives the id. The display
 * driver moves the four expression texts between the activity and its editor view model, and the
 * feature-gated Startup registers the task with its driver.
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

namespace Summary.ValtaTor.Workflows.CrmObject.ExtractCrmId
{
    public class ExtractCrmObjectCrmIdTask : TaskActivity
    {
        private readonly IStringLocalizer<ExtractCrmObjectCrmIdTask> T;
        private readonly ILogger<ExtractCrmObjectCrmIdTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly ICrmObjectService _crmObject;

        public ExtractCrmObjectCrmIdTask(
            IStringLocalizer<ExtractCrmObjectCrmIdTask> t,
            ILogger<ExtractCrmObjectCrmIdTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            ICrmObjectService crmObject)
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _crmObject = crmObject;
        }

        public override string Name => "ExtractCrmObjectCrmIdTask";

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["..."];

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // Outcome names here must match the strings ExecuteAsync returns.
            return Outcomes(T["Done"], T["Failed"]);
        }

        public WorkflowExpression<string> Entity
        {
            // Stored in the activity's properties; an unset property reads as a new empty
            // expression.
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Only this property's expression text is used, unevaluated, as the input key for the
        /// found id.
        /// </summary>
        public WorkflowExpression<string> Field
        {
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
                // Each expression is evaluated against the running workflow, and the result is
                // passed through GetInputOrDefault before use.
                var entity = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Entity, workflowContext));
                var key = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Key, workflowContext));
                var value = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Value, workflowContext));

                // Throws when the query fails or matches zero or several records.
                var crmId = await _crmObject.GetIdAsync(entity, key, value);

                // Overwrites any existing input entry with the same name, so a later activity can
                // read the id under the Field text.
                workflowContext.Input[Field.Expression] = crmId;

                return Outcomes("Done");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }

    /// <summary>
    /// Copies expression texts unchanged in both directions, so the editor shows exactly what was
    /// saved.
    /// </summary>
    public class ExtractCrmObjectCrmIdTaskDisplay : ActivityDisplayDriver<ExtractCrmObjectCrmIdTask, ExtractCrmObjectCrmIdTaskViewModel>
    {
        protected override void EditActivity(ExtractCrmObjectCrmIdTask activity, ExtractCrmObjectCrmIdTaskViewModel model)
        {
            model.Entity = activity.Entity.Expression;
            model.Field = activity.Field.Expression;
            model.Key = activity.Key.Expression;
            model.Value = activity.Value.Expression;
        }

        protected override void UpdateActivity(ExtractCrmObjectCrmIdTaskViewModel model, ExtractCrmObjectCrmIdTask activity)
        {
            activity.Entity = new WorkflowExpression<string>(model.Entity);
            activity.Field = new WorkflowExpression<string>(model.Field);
            activity.Key = new WorkflowExpression<string>(model.Key);
            activity.Value = new WorkflowExpression<string>(model.Value);
        }
    }

    /// <summary>
    /// Plain editor model carrying the four expression texts.
    /// </summary>
    public class ExtractCrmObjectCrmIdTaskViewModel
    {
        public string Entity { get; set; }
        public string Field { get; set; }
        public string Key { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// The task and its driver are registered only while this feature is enabled.
    /// </summary>
    [Feature("Summary.ValtaTor.ExtractCrmObjectCrmIdTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<ExtractCrmObjectCrmIdTask, ExtractCrmObjectCrmIdTaskDisplay>();
        }
    }
}
