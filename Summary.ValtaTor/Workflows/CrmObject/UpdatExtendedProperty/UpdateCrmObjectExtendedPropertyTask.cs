/*
 * Adds a workflow task that writes one field value on a CRM record. Filter, Key, Field and Value
 * are all evaluated as workflow expressions and passed to the CRM object service, which combines
 * Filter and Key into the record id and posts the field update. An error thrown by evaluation or
 * by the update is logged and mapped to the Failed outcome, so the workflow continues either way.
 * The display driver copies the four expression texts between the activity and its editor view
 * model.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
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

namespace Summary.ValtaTor.Workflows.CrmObject.UpdatExtendedProperty
{
    public class UpdateCrmObjectExtendedPropertyTask : TaskActivity
    {
        /// <summary>
        /// The localizer is typed with the display driver class, so its strings resolve under that
        /// type.
        /// </summary>
        private readonly IStringLocalizer<UpdateCrmObjectExtendedPropertyTaskDisplay> T;
        private readonly ILogger<UpdateCrmObjectExtendedPropertyTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly ICrmObjectService _crmObject;

        public UpdateCrmObjectExtendedPropertyTask(
            IStringLocalizer<UpdateCrmObjectExtendedPropertyTaskDisplay> t,
            ILogger<UpdateCrmObjectExtendedPropertyTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            ICrmObjectService crmObject)
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _crmObject = crmObject;
        }

        public override string Name => "UpdateCrmObjectExtendedPropertyTask";

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["ValtaTor"];

        /// <summary>
        /// Its value becomes the part before "x" in the record id, e.g. Filter "12" and Key "345"
        /// give "12x345".
        /// </summary>
        public WorkflowExpression<string> Filter
        {
            // An unset property reads back as a new empty expression.
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Key
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Field
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Value
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // Outcome names must match the strings ExecuteAsync returns.
            return Outcomes(T["Done"], T["Failed"]);
        }

        public async override Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var filter = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Filter, workflowContext));
                var key = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Key, workflowContext));
                // Unlike the id lookup task, the field name here is evaluated rather than taken as
                // raw text.
                var field = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Field, workflowContext));
                var value = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Value, workflowContext));

                // Throws when the service gets no response or an unsuccessful one; both land in
                // the catch below.
                await _crmObject.UpdateExtendedPropertyAsync(filter, key, field, value);

                return Outcomes("Done");
            }
            catch (Exception ex)
            {
                // The exception is logged with its message, and the Failed outcome keeps the
                // workflow running.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }

    public class UpdateCrmObjectExtendedPropertyTaskDisplay : ActivityDisplayDriver<UpdateCrmObjectExtendedPropertyTask, UpdateCrmObjectExtendedPropertyTaskViewModel>
    {
        /// <summary>
        /// Editor fields receive the stored expression texts as they are.
        /// </summary>
        protected override void EditActivity(UpdateCrmObjectExtendedPropertyTask activity, UpdateCrmObjectExtendedPropertyTaskViewModel model)
        {
            model.Filter = activity.Filter.Expression;
            model.Key = activity.Key.Expression;
            model.Field = activity.Field.Expression;
            model.Value = activity.Value.Expression;
        }

        protected override void UpdateActivity(UpdateCrmObjectExtendedPropertyTaskViewModel model, UpdateCrmObjectExtendedPropertyTask activity)
        {
            // Each edited text is wrapped in a new expression, replacing the stored one.
            activity.Filter = new WorkflowExpression<string>(model.Filter);
            activity.Key = new WorkflowExpression<string>(model.Key);
            activity.Field = new WorkflowExpression<string>(model.Field);
            activity.Value = new WorkflowExpression<string>(model.Value);
        }
    }

    /// <summary>
    /// Carries the four expression texts between editor and activity.
    /// </summary>
    public class UpdateCrmObjectExtendedPropertyTaskViewModel
    {
        public string Filter { get; set; }
        public string Key { get; set; }
        public string Field { get; set; }
        public string Value { get; set; }
    }
}
