/*
 * Moves the settings of a CreatePersonInValtaTorTask between the stored activity and the form
 * model used by the workflow editor. EditActivity fills the model from the activity when the
 * editor opens, giving each field the raw text of its expression rather than an evaluated value.
 * UpdateActivity runs after the form posts and rebuilds every expression from the submitted
 * strings. The two methods have to stay in step: a field added to only one of them is not carried
 * through an edit.
 */
using OrchardCore.Modules;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Helpers;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Person.Create
{
    public class CreatePersonInValtaTorTaskDisplay : ActivityDisplayDriver<CreatePersonInValtaTorTask, CreatePersonInValtaTorTaskViewModel>
    {
        protected override void EditActivity(CreatePersonInValtaTorTask activity, CreatePersonInValtaTorTaskViewModel model)
        {
            // Only the expression text is read here and nothing is evaluated, so templates stay in
            // the form exactly as the user typed them.
            model.ResponseKey = activity.ResponseKey.Expression;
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
            model.ExProperties = activity.ExProperties;
        }

        protected override void UpdateActivity(CreatePersonInValtaTorTaskViewModel model, CreatePersonInValtaTorTask activity)
        {
            activity.ResponseKey = new WorkflowExpression<string>(model.ResponseKey);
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
            // A form that posts no extra properties leaves the model dictionary null, so an empty
            // dictionary is stored instead.
            activity.ExProperties = model.ExProperties ?? new();
        }
    }
}
