/*
 * Workflow task that looks up a person's identifier through IPersonService and leaves it in the
 * workflow input for later activities. The Field and Value expressions are evaluated against the
 * running workflow, each result is passed through GetInputOrDefault, and the pair is handed to
 * GetIdAsync. The returned id is written to workflowContext.Input under the key typed in Key, and
 * the task ends on Done. Any exception along the way is logged and turns into the Failed outcome.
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

namespace Summary.ValtaTor.Workflows.Person.ExtractCrmId
{
    public class ExtractPersonCrmIdTask : TaskActivity
    {
        private readonly IStringLocalizer<ExtractPersonCrmIdTask> T;
        private readonly ILogger<ExtractPersonCrmIdTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IPersonService _person;
        public ExtractPersonCrmIdTask(
            IStringLocalizer<ExtractPersonCrmIdTask> t,
            ILogger<ExtractPersonCrmIdTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IPersonService person
            )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _person = person;
        }
        public override string Name => nameof(ExtractPersonCrmIdTask);
        public override LocalizedString DisplayText => T["..."];
        public override LocalizedString Category => T["ValtaTor"];
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext) =>
            Outcomes(T["Done"], T["Failed"]);
        public WorkflowExpression<string> Field
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Value
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Key
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                // Evaluation runs inside the try, so a bad expression also ends on Failed instead
                // of propagating out of ExecuteAsync.
                var field = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Field, workflowContext));
                var value = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Value, workflowContext));
                string id = await _person.GetIdAsync(field, value);
                // Key is used as literal text and is not evaluated. A later activity reads the id
                // by that same text, and an existing input entry with that key is replaced.
                workflowContext.Input[Key.Expression] = id;
                return Outcomes("Done");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
