/*
 * Workflow task that asks IPersonService whether a person matching a key and a value exists, and
 * branches on the answer. Unlike the lookup and update tasks, it does not evaluate Key or Value.
 * The raw expression text of each is passed straight to GetInputOrDefault and then to
 * IsExistAsync. A true result leads to Yes and a false one to No. Any exception is logged and
 * leads to Failed, so ExecuteAsync always returns one of the three outcomes.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using Summary.ValtaTor.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Workflows.Person.IsExist
{
    public class CheckPersonIsExistTask : TaskActivity
    {
        private readonly IStringLocalizer<CheckPersonIsExistTask> T;
        private readonly ILogger<CheckPersonIsExistTask> _logger;
        private readonly IPersonService _person;
        public CheckPersonIsExistTask(
            IStringLocalizer<CheckPersonIsExistTask> t,
            ILogger<CheckPersonIsExistTask> logger,
            IPersonService person
            )
        {
            T = t;
            _logger = logger;
            _person = person;
        }
        public override string Name => nameof(CheckPersonIsExistTask);
        public override LocalizedString DisplayText => T["..."];
        public override LocalizedString Category => T["ValtaTor"];
        public WorkflowExpression<string> Key
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Value
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        /// <summary>
        /// These outcome names must match the strings returned by ExecuteAsync, or the designer
        /// shows branches that are never taken.
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext) => Outcomes(T["Yes"], T["No"], T["Failed"]);
        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                // No expression evaluator is injected, so template syntax typed into Key or Value
                // reaches GetInputOrDefault unrendered.
                var key = workflowContext.GetInputOrDefault(Key.Expression);
                var value = workflowContext.GetInputOrDefault(Value.Expression);
                var isExist = await _person.IsExistAsync(key, value);
                return Outcomes(isExist ? "Yes" : "No");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
