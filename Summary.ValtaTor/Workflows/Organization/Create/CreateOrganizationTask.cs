/*
 * A workflow activity that builds a new organization from configured field expressions and records
 * the key it gets back. Each field is a WorkflowExpression<string> saved in the activity's
 * properties, and the display driver reads and writes these through the editor form. At run time
 * each expression is evaluated against the workflow context, one at a time. Each result is passed
 * through GetInputOrDefault, and all the values are sent together in one request to the
 * organization service. On success the returned key is written into workflow input under the
 * ResponseKey name and the Done outcome is taken; any exception along the way is logged and the
 * activity takes Failed instead.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using Summary.ValtaTor.Models.Workflows.Organization.Create;
using Summary.ValtaTor.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Workflows.Organization.Create
{
    public class CreateOrganizationTask : TaskActivity
    {
        /// <summary>
        /// Localizer that supplies the display text, category and outcome labels.
        /// </summary>
        private readonly IStringLocalizer T;
        private readonly ILogger<CreateOrganizationTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        /// <summary>
        /// Service that performs the create call and returns the new organization's key.
        /// </summary>
        private readonly IOrganizationService _organization;

        public CreateOrganizationTask(
            IStringLocalizer<CreateOrganizationTask> t,
            ILogger<CreateOrganizationTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IOrganizationService organization
            )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _organization = organization;
        }

        /// <summary>
        /// nameof ties this value to the class name, so renaming the class changes it too.
        /// </summary>
        public override string Name => nameof(CreateOrganizationTask);

        public override LocalizedString DisplayText => T["..."];

        public override LocalizedString Category => T["ValtaTor"];

        /// <summary>
        /// Unlike the other properties, ResponseKey is never evaluated; its raw Expression text is
        /// used as the input name under which the created key is stored.
        /// </summary>
        public WorkflowExpression<string> ResponseKey
        {
            // GetProperty and SetProperty key the stored value by the calling property's name;
            // when nothing is stored yet, the factory supplies a new empty expression instead.
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> AccountName
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Phone
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> WebSite
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Fax
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> TickerSymbol
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> OtherPhone
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Email1
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Email2
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> BillStreet
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> BillCity
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> BillState
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> BillCode
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> BillCountry
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> BillPoBox
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Description
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> SICCode
        {
            get => GetProperty<WorkflowExpression<string>>(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // Outcome names come from the localized strings' names, and they match the plain
            // "Done" and "Failed" strings that ExecuteAsync returns.
            return Outcomes(T["Done"], T["Failed"]);
        }

        /// <summary>
        /// Control reaches the service only after every expression has evaluated; if one evaluation
        /// throws, nothing is created and the catch returns Failed.
        /// </summary>
        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                // Each field is awaited in turn, so evaluations run one after another rather than
                // in parallel; the order differs from the property order but no value depends on
                // another.
                var accountName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(AccountName, workflowContext));
                var phone = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Phone, workflowContext));
                var sicCode = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(SICCode, workflowContext));
                var webSite = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(WebSite, workflowContext));
                var fax = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Fax, workflowContext));
                var tickerSymbol = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(TickerSymbol, workflowContext));
                var otherPhone = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(OtherPhone, workflowContext));
                var email1 = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Email1, workflowContext));
                var email2 = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Email2, workflowContext));
                var billStreet = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(BillStreet, workflowContext));
                var billCity = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(BillCity, workflowContext));
                var billState = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(BillState, workflowContext));
                var billCode = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(BillCode, workflowContext));
                var billCountry = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(BillCountry, workflowContext));
                var billPoBox = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(BillPoBox, workflowContext));
                var description = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Description, workflowContext));

                // Every field, empty or not, goes into a single DTO, and no field is checked here
                // before the call.
                var key = await _organization.CreateAsync(new CreateOrganizationRequestDto
                {
                    AccountName = accountName,
                    Phone = phone,
                    SICCode = sicCode,
                    WebSite = webSite,
                    Fax = fax,
                    TickerSymbol = tickerSymbol,
                    OtherPhone = otherPhone,
                    Email1 = email1,
                    Email2 = email2,
                    BillStreet = billStreet,
                    BillCity = billCity,
                    BillState = billState,
                    BillCode = billCode,
                    BillCountry = billCountry,
                    BillPoBox = billPoBox,
                    Description = description
                });

                // The key is stored under the literal ResponseKey text; for example, with
                // ResponseKey "OrgKey", later activities read the key from Input["OrgKey"], and an
                // existing entry with that name is replaced.
                workflowContext.Input[ResponseKey.Expression] = key;
                return Outcomes("Done");
            }
            catch (Exception ex)
            {
                // Exceptions from evaluation, the service call or the input write all end here, so
                // the workflow continues on the Failed branch instead of faulting.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
