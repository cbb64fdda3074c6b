/*
 * Display driver that moves an invoice-update task's settings between the stored activity and the
 * editor view model. EditActivity fills the form from the saved expressions, and UpdateActivity
 * writes posted form values back into the activity. The two methods must list the same fields for
 * every setting to round-trip through the editor.
 */
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;

namespace Summary.ValtaTor.Workflows.Task.Invoice.Update
{
    public class UpdateInvoiceInValtaTorTaskDisplay
        : ActivityDisplayDriver<UpdateInvoiceInValtaTorTask,
            UpdateInvoiceInValtaTorTaskViewModel>
    {
        /// <summary>
        /// Runs when the editor opens. Each field gets the raw expression text, not an evaluated
        /// result, so template syntax stays editable.
        /// </summary>
        protected override void EditActivity(
            UpdateInvoiceInValtaTorTask activity,
            UpdateInvoiceInValtaTorTaskViewModel model)
        {
            model.HostAddress = activity.HostAddress.Expression;
            model.UserName = activity.UserName.Expression;
            model.UserKey = activity.UserKey.Expression;
            model.Id = activity.Id.Expression;
            model.Subject = activity.Subject.Expression;
            model.ContactId = activity.ContactId.Expression;
            model.InvoiceStatus = activity.InvoiceStatus.Expression;
            model.AssignedUserId = activity.AssignedUserId.Expression;
            model.ShipStreet = activity.ShipStreet.Expression;
            model.ShipCity = activity.ShipCity.Expression;
            model.ShipState = activity.ShipState.Expression;
            model.ShipCode = activity.ShipCode.Expression;
            // ExProperties is handed over as a dictionary with its keys and values as stored, not
            // wrapped as expressions.
            model.ExProperties = activity.ExProperties;
        }

        /// <summary>
        /// Runs after the posted form binds to the model. Each string is wrapped in a fresh
        /// WorkflowExpression so that it is evaluated later, when the task runs.
        /// </summary>
        protected override void UpdateActivity(
            UpdateInvoiceInValtaTorTaskViewModel model,
            UpdateInvoiceInValtaTorTask activity)
        {
            activity.HostAddress = new WorkflowExpression<string>(model.HostAddress);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.UserKey = new WorkflowExpression<string>(model.UserKey);
            activity.Id = new WorkflowExpression<string>(model.Id);
            activity.Subject = new WorkflowExpression<string>(model.Subject);
            activity.ContactId = new WorkflowExpression<string>(model.ContactId);
            activity.InvoiceStatus = new WorkflowExpression<string>(model.InvoiceStatus);
            activity.AssignedUserId = new WorkflowExpression<string>(model.AssignedUserId);
            activity.ShipStreet = new WorkflowExpression<string>(model.ShipStreet);
            activity.ShipCity = new WorkflowExpression<string>(model.ShipCity);
            activity.ShipState = new WorkflowExpression<string>(model.ShipState);
            activity.ShipCode = new WorkflowExpression<string>(model.ShipCode);
            // A field added to the task needs a line here and in EditActivity, or its edits are
            // lost on save.
            activity.ExProperties = model.ExProperties;
        }
    }
}
