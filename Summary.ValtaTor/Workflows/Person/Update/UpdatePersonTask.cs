/*
 * Workflow task that sends changes to an existing person through IPersonService.UpdateAsync. Each
 * configured field is an expression that is evaluated against the running workflow and then passed
 * through GetInputOrDefault. The extra properties go through GetInputOrDefault without being
 * evaluated. Some fields whose expression was left blank in the editor are then forced to null,
 * and the values are packed into an UpdatePersonRequestDto. A failed update is logged and leads to
 * the Failed outcome; otherwise the task ends on Done. The property set mirrors
 * UpdatePersonTaskViewModel, and UpdatePersonTaskDisplay fills it from the editor.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using Summary.ValtaTor.Models.Workflows.Person.Update;
using Summary.ValtaTor.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using OrchardCore.Workflows.Services;

namespace Summary.ValtaTor.Workflows.Person.Update
{
    public class UpdatePersonTask : TaskActivity
    {
        private readonly IStringLocalizer<UpdatePersonTask> T;
        private readonly ILogger<UpdatePersonTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        /// <summary>
        /// _person performs the actual update, and _evaluator renders each field expression before
        /// it is used.
        /// </summary>
        private readonly IPersonService _person;
        public UpdatePersonTask(
            IStringLocalizer<UpdatePersonTask> t,
            ILogger<UpdatePersonTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IPersonService person
            )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _person = person;
        }
        public override string Name => nameof(UpdatePersonTask);
        public override LocalizedString DisplayText => T["..."];
        public override LocalizedString Category => T["ValtaTor"];
        /// <summary>
        /// Done and Failed are the only branches, and ExecuteAsync returns exactly these names.
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext) => Outcomes(T["Done"], T["Failed"]);
        /// <summary>
        /// Identifies which person to update. It is evaluated like the other fields and is never
        /// set to null.
        /// </summary>
        public WorkflowExpression<string> Key
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> FirstName
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> LastName
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Mobile
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Phone
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Fax
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Email
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> MailingStreet
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> MailingCity
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> MailingState
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> MailingZip
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> MailingCountry
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> MailingPoBox
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Description
        {
            get => GetProperty<WorkflowExpression<string>>(() => new());
            set => SetProperty(value);
        }
        /// <summary>
        /// Extra name/value pairs sent alongside the fixed fields. The values are raw text, not
        /// expressions, and an unset property reads as an empty dictionary.
        /// </summary>
        public Dictionary<string,string> ExProperties
        {
            get => GetProperty(() => new Dictionary<string,string>());
            set => SetProperty(value);
        }
        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // All evaluation happens before the try block. An exception thrown while evaluating an
            // expression is therefore not caught here: it propagates to the caller instead of
            // producing the Failed outcome.
            var key = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Key, workflowContext));
            var firstName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(FirstName, workflowContext));
            var lastName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(LastName, workflowContext));
            var mobile = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Mobile, workflowContext));
            var phone = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Phone, workflowContext));
            var fax = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Fax, workflowContext));
            var email = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Email, workflowContext));
            var street = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingStreet, workflowContext));
            var city = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingCity, workflowContext));
            var state = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingState, workflowContext));
            var zip = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingZip, workflowContext));
            var country = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingCountry, workflowContext));
            var poBox = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingPoBox, workflowContext));
            var description = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Description, workflowContext));
            // A fresh dictionary is built so the stored ExProperties keep their raw text. The
            // source is itself a dictionary, so Add never meets a duplicate key.
            var exProperties = new Dictionary<string, string>();
            foreach(var item in ExProperties)
            {
                // item.Value is handed to GetInputOrDefault exactly as written, unlike the fixed
                // fields, which are evaluated first.
                exProperties.Add(item.Key, workflowContext.GetInputOrDefault(item.Value));
            }

            try
            {

                // A field whose expression is null, empty or whitespace is sent as null rather
                // than as whatever the blank expression evaluated to. For example, with Phone left
                // blank and Email set to an address, the DTO gets Phone = null and Email as
                // evaluated. The test looks at the expression text, not the evaluated value, so a
                // non-blank expression keeps its evaluated result even when that result is empty.
                if (string.IsNullOrWhiteSpace(FirstName.Expression))
                {
                    firstName = null;
                }

                if (string.IsNullOrWhiteSpace(Mobile.Expression))
                {
                    mobile = null;
                }

                if (string.IsNullOrWhiteSpace(Phone.Expression))
                {
                    phone = null;
                }

                if (string.IsNullOrWhiteSpace(Fax.Expression))
                {
                    fax = null;
                }

                if (string.IsNullOrWhiteSpace(Email.Expression))
                {
                    email = null;
                }

                if (string.IsNullOrWhiteSpace(MailingPoBox.Expression))
                {
                    poBox = null;
                }

                if (string.IsNullOrWhiteSpace(Description.Expression))
                {
                    description = null;
                }


                // LastName, Key and the street, city, state, zip and country fields are not
                // checked above. They keep their evaluated values even when their expressions are
                // blank.
                var person = new UpdatePersonRequestDto
                {
                    Key = key,
                    FirstName = firstName,
                    LastName = lastName,
                    Mobile = mobile,
                    Phone = phone,
                    Fax = fax,
                    Email = email,
                    MailingStreet = street,
                    MailingCity = city,
                    MailingState = state,
                    MailingZip = zip,
                    MailingCountry = country,
                    MailingPoBox = poBox,
                    Description = description,
                    ExProperties = exProperties
                };

                // Any exception from the service call is logged with its message and mapped to
                // Failed.
                await _person.UpdateAsync(person);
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
