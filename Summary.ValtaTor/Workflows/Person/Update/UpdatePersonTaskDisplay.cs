/*
 * Bridges UpdatePersonTask and the editor form. EditActivity copies each expression's raw text and
 * the extra-property dictionary into UpdatePersonTaskViewModel, so the form shows what was
 * configured. UpdateActivity runs when the form posts and wraps every submitted string in a new
 * WorkflowExpression, replacing the previous ones. A field submitted blank becomes an expression
 * with blank text, which UpdatePersonTask later sends as null for the fields it checks. Any field
 * added to the task or the view model needs a line in both methods here.
 */
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;
using Summary.ValtaTor.Workflows.Person.Create;

namespace Summary.ValtaTor.Workflows.Person.Update
{
    public class UpdatePersonTaskDisplay : ActivityDisplayDriver<UpdatePersonTask, UpdatePersonTaskViewModel>
    {
        protected override void EditActivity(UpdatePersonTask activity, UpdatePersonTaskViewModel model)
        {
            model.Key = activity.Key.Expression;
            model.FirstName = activity.FirstName.Expression;
            model.LastName = activity.LastName.Expression;
            model.Mobile = activity.Mobile.Expression;
            model.Phone = activity.Phone.Expression;
            model.Fax = activity.Fax.Expression;
            model.Email = activity.Email.Expression;
            model.MailingStreet = activity.MailingStreet.Expression;
            model.MailingCity = activity.MailingCity.Expression;
            model.MailingState = activity.MailingState.Expression;
            model.MailingZip = activity.MailingZip.Expression;
            model.MailingCountry = activity.MailingCountry.Expression;
            model.MailingPoBox = activity.MailingPoBox.Expression;
            model.Description = activity.Description.Expression;
            // The extra properties are plain strings, not expressions, so they pass across without
            // wrapping.
            model.ExProperties = activity.ExProperties;
        }

        protected override void UpdateActivity(UpdatePersonTaskViewModel model, UpdatePersonTask activity)
        {
            activity.Key = new WorkflowExpression<string>(model.Key);
            activity.FirstName = new WorkflowExpression<string>(model.FirstName);
            activity.LastName = new WorkflowExpression<string>(model.LastName);
            activity.Mobile = new WorkflowExpression<string>(model.Mobile);
            activity.Phone = new WorkflowExpression<string>(model.Phone);
            activity.Fax = new WorkflowExpression<string>(model.Fax);
            activity.Email = new WorkflowExpression<string>(model.Email);
            activity.MailingStreet = new WorkflowExpression<string>(model.MailingStreet);
            activity.MailingCity = new WorkflowExpression<string>(model.MailingCity);
            activity.MailingState = new WorkflowExpression<string>(model.MailingState);
            activity.MailingZip = new WorkflowExpression<string>(model.MailingZip);
            activity.MailingCountry = new WorkflowExpression<string>(model.MailingCountry);
            activity.MailingPoBox = new WorkflowExpression<string>(model.MailingPoBox);
            activity.Description = new WorkflowExpression<string>(model.Description);
            // A form that posts no extra properties leaves the model value null. Storing an empty
            // dictionary instead keeps the task's loop over ExProperties working.
            activity.ExProperties = model.ExProperties ?? new();
        }
    }
}
