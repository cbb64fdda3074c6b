/*
 * Workflow task that creates a cashflow record through ICashflowService and publishes the new
 * record's id and number into the workflow input under a configured prefix. ExecuteAsync first
 * collects every setting and then makes a single CreateAsync call. An exception from that call, or
 * from writing the outputs, is logged and yields Failed; otherwise the result is Done.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Mvc.Utilities;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Helpers;
using OrchardCore.Workflows.Models;
using Summary.ValtaTor.Services;

namespace Summary.ValtaTor.Workflows.Task.Cashflow.Create
{
    public class CreateCashflowInValtaTorTask : TaskActivity
    {
        /// <summary>
        /// Localizes the display text, the category and the outcome labels.
        /// </summary>
        private readonly IStringLocalizer T;
        private readonly ILogger<CreateCashflowInValtaTorTask> _logger;
        private readonly ICashflowService _cashflow;

        public CreateCashflowInValtaTorTask(
            IStringLocalizer<CreateCashflowInValtaTorTask> t,
            ILogger<CreateCashflowInValtaTorTask> logger,
            ICashflowService cashflow)
        {
            T = t;
            _logger = logger;
            _cashflow = cashflow;
        }

        /// <summary>
        /// The activity name is the type name, so renaming the class changes the identifier stored
        /// with saved workflows.
        /// </summary>
        public override string Name => nameof(CreateCashflowInValtaTorTask);

        public override LocalizedString DisplayText => T["ایجاد سند گردش مالی"];

        public override LocalizedString Category => T["ValtaTor"];

        /// <summary>
        /// Connection settings for the remote service; they are passed to CreateAsync together with
        /// the record fields.
        /// </summary>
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

        public WorkflowExpression<string> Password
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Subject
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> PaymentDate
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Amount
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// A fixed choice in the designer rather than an expression; when it was never set, it
        /// reads as Incoming.
        /// </summary>
        public PayType PayType
        {
            get => GetProperty(() => Cashflow.Create.PayType.Incoming);
            set => SetProperty(value);
        }

        public WorkflowExpression<string> CashType
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> AssignedUserId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// These settings and the ones after them are optional in the editor form, and an empty
        /// value is still passed to the service.
        /// </summary>
        public WorkflowExpression<string> InvoiceId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Transaction
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> CurrencyType
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Status
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> ContactId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Relation
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Source
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Holds a key prefix rather than a value to compute; ExecuteAsync appends ".Id" and
        /// ".Number" to it.
        /// </summary>
        public WorkflowExpression<string> Output
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Both outcomes are offered in the designer, and ExecuteAsync returns exactly one of them
        /// by name.
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Failed"]);
        }

        public override async System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // Each text setting's stored expression string itself, not an evaluated result, is
            // handed to GetInputOrDefault. These reads sit outside the try, so an exception from
            // them is not turned into Failed.
            var hostAddress = workflowContext.GetInputOrDefault(HostAddress.Expression);

            var userName = workflowContext.GetInputOrDefault(UserName.Expression);

            var userKey = workflowContext.GetInputOrDefault(UserKey.Expression);

            var password = workflowContext.GetInputOrDefault(Password.Expression);
                
            var subject = workflowContext.GetInputOrDefault(Subject.Expression);

            // ConvertTo yields a nullable DateTime. When it gives null, the payment date falls
            // back to the current local date with its time part cleared.
            var date = workflowContext.GetInputOrDefault(PaymentDate.Expression).ConvertTo<DateTime>() ?? DateTime.Now.Date;

            // Amount is passed on as a string; this task does no parsing of it.
            var amount = workflowContext.GetInputOrDefault(Amount.Expression);

            // The enum member name is sent, so Incoming becomes the string "Incoming"; renaming an
            // enum member changes what the service receives.
            var payType = PayType.ToString();

            var cashType = workflowContext.GetInputOrDefault(CashType.Expression);

            var assignedUserId = workflowContext.GetInputOrDefault(AssignedUserId.Expression);

            var invoiceId = workflowContext.GetInputOrDefault(InvoiceId.Expression);

            var transaction = workflowContext.GetInputOrDefault(Transaction.Expression);

            var currencyType = workflowContext.GetInputOrDefault(CurrencyType.Expression);

            var status = workflowContext.GetInputOrDefault(Status.Expression);

            var contactId = workflowContext.GetInputOrDefault(ContactId.Expression);

            var relation = workflowContext.GetInputOrDefault(Relation.Expression);

            var source = workflowContext.GetInputOrDefault(Source.Expression);

            try
            {
                // The arguments are positional, so their order here must follow CreateAsync's
                // parameter list exactly.
                var cashflowInfo = await _cashflow.CreateAsync(hostAddress, userName, userKey, password, subject, date, amount, payType, cashType, assignedUserId, invoiceId, transaction, currencyType, status, contactId, relation, source);

                // With Output set to "cf", later activities find the results under "cf.Id" and
                // "cf.Number", and an empty Output gives ".Id" and ".Number". Any existing entries
                // with those keys are overwritten.
                workflowContext.Input[Output.Expression + ".Id"] = cashflowInfo.Id;
                workflowContext.Input[Output.Expression + ".Number"] = cashflowInfo.Cashflow4you_No;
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
