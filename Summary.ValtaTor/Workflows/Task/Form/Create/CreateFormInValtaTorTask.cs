/*
 * Workflow task that creates a form element through IFormService and publishes the returned id
 * into the workflow input. The host, user name, user key and element type settings are each
 * evaluated as expressions and then passed through GetInputOrDefault. The ExProperties map is
 * copied with its keys unchanged, and each value goes to GetInputOrDefault without evaluation.
 * Everything is sent as one CreateFormRequestInfo; success yields Done, and a logged exception
 * yields Failed.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Helpers;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Summary.ValtaTor.Services;

namespace Summary.ValtaTor.Workflows.Task.Form.Create
{
    public class CreateFormInValtaTorTask : TaskActivity
    {
        private readonly IStringLocalizer T;
        private readonly ILogger<CreateFormInValtaTorTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IFormService _form;

        public CreateFormInValtaTorTask(
            IStringLocalizer<CreateFormInValtaTorTask> t,
            ILogger<CreateFormInValtaTorTask> logger,
            IWorkflowExpressionEvaluator evaluator, 
            IFormService form)
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _form = form;
        }

        /// <summary>
        /// The type name is the activity's identifier, so renaming the class changes it.
        /// </summary>
        public override string Name => nameof(CreateFormInValtaTorTask);

        public override LocalizedString DisplayText => T["ایجاد فرم"];

        public override LocalizedString Category => T["ValtaTor"];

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

        public WorkflowExpression<string> ElementType
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Used as plain text and never evaluated; ExecuteAsync stores the new id under this prefix
        /// plus ".id".
        /// </summary>
        public WorkflowExpression<string> Prefix
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// When the map was never set it reads as empty, and the request then carries an empty
        /// ExProperties map.
        /// </summary>
        public Dictionary<string, string> ExProperties
        {
            get => GetProperty(() => new Dictionary<string, string>());
            set => SetProperty(value);
        }

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Failed"]);
        }

        public override async System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // Evaluation happens before the try, so a failing expression here propagates instead
            // of producing Failed.
            var hostAddress = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(HostAddress, workflowContext));

            var userName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(UserName, workflowContext));

            var userKey = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(UserKey, workflowContext));

            var elementType = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(ElementType, workflowContext));

            // Building a new map leaves the stored ExProperties untouched. The source is a
            // dictionary, so its keys are distinct and Add cannot hit a duplicate here.
            var exProperties = new Dictionary<string, string>();
            foreach (var item in ExProperties)
            {
                exProperties.Add(item.Key, workflowContext.GetInputOrDefault(item.Value));
            }

            try
            {
                var id = await _form.CreateAsync(new CreateFormRequestInfo()
                {
                    HostAddress = hostAddress, UserName = userName, UserKey = userKey, ElementType = elementType,
                    ExProperties = exProperties
                });
                // With Prefix "f", the id lands under "f.id" (lowercase, unlike the cashflow
                // task's ".Id") and replaces any earlier value under that key.
                workflowContext.Input[Prefix.Expression + ".id"] = id;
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
