/*
 * An Orchard Core workflow activity that gathers a person's fields, creates the contact through
 * IPersonService and saves the returned key for later activities. ExecuteAsync evaluates each
 * field expression set in the designer. It passes the result to GetInputOrDefault, so the
 * evaluated text serves as a lookup key into the workflow input. The values found, plus the
 * configured extra fields, form one CreatePersonRequestDto. The service's result is stored in the
 * workflow input under the raw ResponseKey text. Any exception on this path ends in the Failed
 * outcome after it is logged.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using Summary.ValtaTor.Models.Workflows.Person.Create;
using Summary.ValtaTor.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Workflows.Person.Create
{
    /// <summary>
    /// Workflow step that creates a contact in the CRM through the person service and stores the
    /// returned key in the workflow input under ResponseKey.
    /// </summary>
    public class CreatePersonInValtaTorTask : TaskActivity
    {
        /// <summary>
        /// Localizer used for the display text, the category and the outcome labels.
        /// </summary>
        private readonly IStringLocalizer<CreatePersonInValtaTorTask> T;
        private readonly ILogger<CreatePersonInValtaTorTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IPersonService _person;

        public CreatePersonInValtaTorTask(
            IStringLocalizer<CreatePersonInValtaTorTask> t,
            ILogger<CreatePersonInValtaTorTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IPersonService person
            )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _person = person;
        }

        /// <summary>
        /// The activity is known by this string, so renaming the class changes its identity.
        /// </summary>
        public override string Name => nameof(CreatePersonInValtaTorTask);

        public override LocalizedString DisplayText => T[ValtaTor.Localize.SubjectOfCreatePerson];

        public override LocalizedString Category => T["ValtaTor"];

        /// <summary>
        /// The localized labels are for display. ExecuteAsync returns the plain names "Done" and
        /// "Failed", which must stay equal to the untranslated keys used here.
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext) => Outcomes(T["Done"], T["Failed"]);

        /// <summary>
        /// Its Expression text is used as is at the end of ExecuteAsync and is never evaluated.
        /// Script syntax typed here becomes part of the input key name.
        /// </summary>
        public WorkflowExpression<string> ResponseKey
        {
            // A field that was never set reads back as a new, empty expression rather than null.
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
        /// Extra CRM fields keyed by field name; each value is looked up in the workflow input.
        /// </summary>
        public Dictionary<string, string> ExProperties
        {
            // Defaults to an empty dictionary, so the copy loop in ExecuteAsync simply does
            // nothing when no extra fields are configured.
            get => GetProperty(() => new Dictionary<string, string>());
            set => SetProperty(value);
        }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                // The fields are evaluated one after another in this fixed order. The first one
                // that throws stops the rest and sends control to the catch.
                var firstName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(FirstName, workflowContext));
                var lastName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(LastName, workflowContext));
                var mobile = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Mobile, workflowContext));
                var phone = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Phone, workflowContext));
                var fax = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Fax, workflowContext));
                var email = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Email, workflowContext));
                var mailingStreet = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingStreet, workflowContext));
                var mailingCity = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingCity, workflowContext));
                var mailingState = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingState, workflowContext));
                var mailingZip = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingZip, workflowContext));
                var mailingCountry = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingCountry, workflowContext));
                var mailingPoBox = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(MailingPoBox, workflowContext));
                var description = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Description, workflowContext));

                // A new dictionary is built so the stored ExProperties setting is never changed by
                // a run.
                var exProperties = new Dictionary<string, string>();
                foreach (var item in ExProperties)
                {
                    // Unlike the named fields, each value here goes to GetInputOrDefault directly,
                    // with no expression evaluation. The keys come from a dictionary, so Add
                    // cannot meet a duplicate.
                    exProperties.Add(item.Key, workflowContext.GetInputOrDefault(item.Value));
                }

                var key = await _person.CreateAsync(new CreatePersonRequestDto
                {
                    FirstName = firstName,
                    LastName = lastName,
                    Mobile = mobile,
                    Phone = phone,
                    Fax = fax,
                    Email = email,
                    MailingStreet = mailingStreet,
                    MailingCity = mailingCity,
                    MailingState = mailingState,
                    MailingZip = mailingZip,
                    MailingCountry = mailingCountry,
                    MailingPoBox = mailingPoBox,
                    Description = description,
                    ExProperties = exProperties
                });

                // This overwrites any input already stored under the same name.
                workflowContext.Input[ResponseKey.Expression] = key;
                return Outcomes("Done");
            }
            catch (Exception ex)
            {
                // The exception's message is also passed as the log message text.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
