/*
 * Runs as an Orchard Core workflow task that reads connection details, invoice header fields and a
 * variable number of line items from workflow input. It resolves each line's product id through
 * IProductService and submits everything in one IInvoiceService.CreateAsync call. The designer-set
 * properties hold names, not values: ExecuteAsync passes each property's text to GetInputOrDefault
 * to obtain the value to send. Line-item names are built from InvoiceItemFormat, the 1-based item
 * index and the three Product*DetailsInfo suffixes. Result entries are named with the Output
 * prefix, and a thrown create call is logged and yields Failed.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using Summary.ValtaTor.Models.Workflows.Invoice.Create;
using Summary.ValtaTor.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using OrchardCore.Mvc.Utilities;

namespace Summary.ValtaTor.Workflows.Task.Invoice.Create
{
    /// <summary>
    /// Workflow task that creates an invoice in ValtaTor. It builds one line item per numbered group
    /// in the workflow input and writes the new invoice's id and number back into the input.
    /// </summary>
    public class CreateInvoiceInValtaTorTask : TaskActivity
    {
        //Resources
        private readonly IStringLocalizer T;

        //Logger
        private readonly ILogger<CreateInvoiceInValtaTorTask> _logger;

        //Services
        private readonly IInvoiceService _invoice;
        /// <summary>
        /// Turns each line item's product code into the numeric product id that the invoice line
        /// carries.
        /// </summary>
        private readonly IProductService _product;

        /// <summary>
        /// Services arrive through dependency injection. The localizer is typed to this class, so
        /// its strings resolve from this task's resources.
        /// </summary>
        public CreateInvoiceInValtaTorTask(
             IStringLocalizer<CreateInvoiceInValtaTorTask> t,
             ILogger<CreateInvoiceInValtaTorTask> logger,
             IInvoiceService invoice,
             IProductService product
             )
        {
            T = t;
            _logger = logger;
            _invoice = invoice;
            _product = product;
        }

        /// <summary>
        /// Workflow definitions identify the activity by this name, and nameof ties it to the class
        /// name, so renaming the class changes it.
        /// </summary>
        public override string Name
        {
            get { return nameof(CreateInvoiceInValtaTorTask); }
        }

        public override LocalizedString DisplayText => T["ایجاد فاکتور"];

        /// <summary>
        /// Groups the task with the other ValtaTor activities in the designer's activity list.
        /// </summary>
        public override LocalizedString Category => T["ValtaTor"];

        #region TaskProperty

        /// <summary>
        /// Like the other WorkflowExpression properties here, only its Expression text is used.
        /// ExecuteAsync hands that text to GetInputOrDefault without evaluating it.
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

        public WorkflowExpression<string> Subject
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ContactId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> InvoiceStatus
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> AssignedUserId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ShipStreet
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ShipCity
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ShipState
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ShipCode
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Maps each field name sent to ValtaTor (key) to the name looked up with GetInputOrDefault
        /// (value). Keys are forwarded unchanged.
        /// </summary>
        public Dictionary<string, string> ExProperties
        {
            get => GetProperty(() => new Dictionary<string, string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Prefix for the result entries: with Output set to NewInvoice, success writes
        /// Input["NewInvoice.Id"] and Input["NewInvoice.Number"].
        /// </summary>
        public WorkflowExpression<string> Output
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Sent as HdnDiscountAmount in the create request.
        /// </summary>
        public WorkflowExpression<string> DiscountAmount
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Sent as HdnS_H_Amount in the create request.
        /// </summary>
        public WorkflowExpression<string> TransportCost
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// A plain string, not an expression. Its value is looked up with GetInputOrDefault and
        /// converted to int, and a null conversion result gives 0, which builds no line items.
        /// </summary>
        public string InvoiceItemCount
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }

        /// <summary>
        /// A composite format string whose {0} receives the 1-based item index. With "Item{0}" and
        /// ProductFewDetailsInfo set to "Qty", item 2's quantity is looked up under "Item2.Qty".
        /// </summary>
        public string InvoiceItemFormat
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }

        /// <summary>
        /// The suffix after the dot for each item's quantity name. ProductCodeDetailsInfo and
        /// ProductPriceDetailsInfo below do the same for the product code and the list price.
        /// </summary>
        public string ProductFewDetailsInfo
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }

        public string ProductCodeDetailsInfo
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }

        public string ProductPriceDetailsInfo
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }

        #endregion

        /// <summary>
        /// Declares both outcomes for the designer. ExecuteAsync returns them by the same names,
        /// "Done" and "Failed".
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Failed"]);
        }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // Each header value is fetched by passing the property's raw Expression text to
            // GetInputOrDefault, with no expression evaluation step.
            string hostAddress = workflowContext.GetInputOrDefault(HostAddress.Expression);
            string userName = workflowContext.GetInputOrDefault(UserName.Expression);
            string userKey = workflowContext.GetInputOrDefault(UserKey.Expression);
            string subject = workflowContext.GetInputOrDefault(Subject.Expression);
            string contactId = workflowContext.GetInputOrDefault(ContactId.Expression);
            string invoiceStatus = workflowContext.GetInputOrDefault(InvoiceStatus.Expression);
            string assignedUserId = workflowContext.GetInputOrDefault(AssignedUserId.Expression);
            string shipStreet = workflowContext.GetInputOrDefault(ShipStreet.Expression);
            string shipCity = workflowContext.GetInputOrDefault(ShipCity.Expression);
            string shipState = workflowContext.GetInputOrDefault(ShipState.Expression);
            string shipCode = workflowContext.GetInputOrDefault(ShipCode.Expression);
            string discountAmount = workflowContext.GetInputOrDefault(DiscountAmount.Expression);
            string transportCost = workflowContext.GetInputOrDefault(TransportCost.Expression);

            // The source is a Dictionary, so its keys are unique and Add cannot throw for a
            // duplicate here.
            var exProperties = new Dictionary<string, object>();
            foreach (var item in ExProperties)
            {
                exProperties.Add(item.Key, workflowContext.GetInputOrDefault(item.Value));
            }

            int invoiceItemCount = workflowContext.GetInputOrDefault(InvoiceItemCount).ConvertTo<int>() ?? 0;

            var details = new List<InvoiceDetailsRequestInfo>();
            // Indices run from 1 to invoiceItemCount inclusive. A count of 3 builds names for
            // items 1, 2 and 3 and makes three product lookups, each awaited in order.
            for (int i = 1; i <= invoiceItemCount; i++)
            {
                string quantity = $"{string.Format(InvoiceItemFormat, i)}.{ProductFewDetailsInfo}";
                string price = $"{string.Format(InvoiceItemFormat, i)}.{ProductPriceDetailsInfo}";
                string code = $"{string.Format(InvoiceItemFormat, i)}.{ProductCodeDetailsInfo}";
                // The product is found by its "product_no" field matching the item's code. This
                // call sits outside the try, so if it throws, ExecuteAsync throws instead of
                // returning Failed.
                long productId = await _product.GetIdAsync("product_no", workflowContext.GetInputOrDefault(code), hostAddress, userName, userKey);

                // Quantity and list price are forwarded as the strings read from input; only the
                // product id is numeric.
                details.Add(new InvoiceDetailsRequestInfo
                {
                    quantity = workflowContext.GetInputOrDefault(quantity),
                    listprice = workflowContext.GetInputOrDefault(price),
                    productid = productId
                });
            }

            // Only the create call and the write-back are guarded. Any exception from them is
            // logged and turns into the Failed outcome.
            try
            {
                var invoiceInfo = await _invoice.CreateAsync(
                    new CreateInvoiceRequestInfo
                    {
                        HostAddress = hostAddress,
                        UserName = userName,
                        UserKey = userKey,
                        Subject = subject,
                        Contact_Id = contactId,
                        InvoiceStatus = invoiceStatus,
                        Assigned_User_Id = assignedUserId,
                        Ship_Street = shipStreet,
                        Ship_City = shipCity,
                        Ship_State = shipState,
                        Ship_Code = shipCode,
                        HdnDiscountAmount = discountAmount,
                        HdnS_H_Amount = transportCost,
                        ExProperties = exProperties,
                        Details = details
                    });


                // The results go into workflowContext.Input so later activities can read them
                // under the Output prefix.
                workflowContext.Input[$"{Output.Expression}.Id"] = invoiceInfo.Id;
                workflowContext.Input[$"{Output.Expression}.Number"] = invoiceInfo.Invoice_No;

                return Outcomes("Done");
            }
            catch (Exception e)
            {
                _logger.LogError(e, e.Message);
            }

            // Reached only after an exception was caught and logged.
            return Outcomes("Failed");
        }
    }
}
