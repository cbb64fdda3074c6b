/*
 * Moves every setting of the invoice-creation task between the stored activity and its editor view
 * model. EditActivity fills the model from the activity when the editor opens, and UpdateActivity
 * writes the posted model back. Expression-typed settings travel as their raw Expression text and
 * are rewrapped on save. ExProperties and the five line-item settings are plain values and are
 * copied as they are.
 */
using OrchardCore.Workflows.Display;

namespace Summary.ValtaTor.Workflows.Task.Invoice.Create
{
    public class CreateInvoiceInValtaTorTaskDisplay : ActivityDisplayDriver<CreateInvoiceInValtaTorTask, CreateInvoiceInValtaTorTaskViewModel>
    {
        /// <summary>
        /// Reads only the Expression text of each WorkflowExpression, so the editor shows the name
        /// or expression as written, not any evaluated value.
        /// </summary>
        protected override void EditActivity(CreateInvoiceInValtaTorTask activity, CreateInvoiceInValtaTorTaskViewModel model)
        {
            model.HostAddress = activity.HostAddress.Expression;
            model.UserName = activity.UserName.Expression;
            model.UserKey = activity.UserKey.Expression;
            model.Subject = activity.Subject.Expression;
            model.ContactId = activity.ContactId.Expression;
            model.InvoiceStatus = activity.InvoiceStatus.Expression;
            model.AssignedUserId = activity.AssignedUserId.Expression;
            model.ShipStreet = activity.ShipStreet.Expression;
            model.ShipCity = activity.ShipCity.Expression;
            model.ShipState = activity.ShipState.Expression;
            model.ShipCode = activity.ShipCode.Expression;
            model.DiscountAmount = activity.DiscountAmount.Expression;
            model.TransportCost = activity.TransportCost.Expression;
            model.ExProperties = activity.ExProperties;
            // These five are plain strings on the activity, so no conversion is needed in either
            // direction.
            model.InvoiceItemCount = activity.InvoiceItemCount;
            model.InvoiceItemFormat = activity.InvoiceItemFormat;
            model.ProductFewDetailsInfo = activity.ProductFewDetailsInfo;
            model.ProductCodeDetailsInfo = activity.ProductCodeDetailsInfo;
            model.ProductPriceDetailsInfo = activity.ProductPriceDetailsInfo;
            // Output is copied as text here and rewrapped as a WorkflowExpression in
            // UpdateActivity. It keeps the prefix used for the Id and Number result entries.
            model.Output = activity.Output.Expression;
        }

        /// <summary>
        /// Each expression setting is replaced with a new WorkflowExpression built from the posted
        /// string, rather than the existing one being changed.
        /// </summary>
        protected override void UpdateActivity(CreateInvoiceInValtaTorTaskViewModel model, CreateInvoiceInValtaTorTask activity)
        {
            activity.HostAddress = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.HostAddress);
            activity.UserName = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.UserName);
            activity.UserKey = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.UserKey);
            activity.Subject = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.Subject);
            activity.ContactId = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.ContactId);
            activity.InvoiceStatus = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.InvoiceStatus);
            activity.AssignedUserId = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.AssignedUserId);
            activity.ShipStreet = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.ShipStreet);
            activity.ShipCity = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.ShipCity);
            activity.ShipState = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.ShipState);
            activity.ShipCode = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.ShipCode);
            activity.DiscountAmount = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.DiscountAmount);
            activity.TransportCost = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.TransportCost);
            // The posted dictionary is assigned as is; its keys and values are not checked here.
            activity.ExProperties = model.ExProperties;
            activity.InvoiceItemCount = model.InvoiceItemCount;
            activity.InvoiceItemFormat = model.InvoiceItemFormat;
            activity.ProductFewDetailsInfo = model.ProductFewDetailsInfo;
            activity.ProductCodeDetailsInfo = model.ProductCodeDetailsInfo;
            activity.ProductPriceDetailsInfo = model.ProductPriceDetailsInfo;
            activity.Output = new OrchardCore.Workflows.Models.WorkflowExpression<string>(model.Output);
        }
    }
}
