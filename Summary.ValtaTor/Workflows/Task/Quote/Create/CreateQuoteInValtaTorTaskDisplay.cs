/*
 * Maps the create-quote task's settings to and from its editor view model. EditActivity copies the
 * raw text of each expression into the form fields, and UpdateActivity builds new workflow
 * expressions from the posted text. The nine expression properties map one to one, and
 * ExProperties is handed across as the same dictionary.
 */
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Task.Quote.Create
{
    public class CreateQuoteInValtaTorTaskDisplay : ActivityDisplayDriver<CreateQuoteInValtaTorTask, CreateQuoteInValtaTorTaskViewModel>
    {
        /// <summary>
        /// The editor shows the templates exactly as stored, not their evaluated values.
        /// </summary>
        protected override void EditActivity(CreateQuoteInValtaTorTask activity, CreateQuoteInValtaTorTaskViewModel model)
        {
            model.HostAddress = activity.HostAddress.Expression;
            model.UserName = activity.UserName.Expression;
            model.UserKey = activity.UserKey.Expression;
            model.Subject = activity.Subject.Expression;
            model.AccountId = activity.AccountId.Expression;
            model.QuoteStage = activity.QuoteStage.Expression;
            model.AssignedUserId = activity.AssignedUserId.Expression;
            model.ShipStreet = activity.ShipStreet.Expression;
            model.BillStreet = activity.BillStreet.Expression;
            model.ExProperties = activity.ExProperties;
        }

        /// <summary>
        /// Every setting is replaced with a new expression built from the posted text. A property
        /// missing from the form is therefore saved with that missing value rather than keeping its
        /// old one.
        /// </summary>
        protected override void UpdateActivity(CreateQuoteInValtaTorTaskViewModel model, CreateQuoteInValtaTorTask activity)
        {
            activity.HostAddress = new WorkflowExpression<string>(model.HostAddress);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.UserKey = new WorkflowExpression<string>(model.UserKey);
            activity.Subject = new WorkflowExpression<string>(model.Subject);
            activity.AccountId = new WorkflowExpression<string>(model.AccountId);
            activity.QuoteStage = new WorkflowExpression<string>(model.QuoteStage);
            activity.AssignedUserId = new WorkflowExpression<string>(model.AssignedUserId);
            activity.ShipStreet = new WorkflowExpression<string>(model.ShipStreet);
            activity.BillStreet = new WorkflowExpression<string>(model.BillStreet);
            activity.ExProperties = model.ExProperties;
        }
    }
}
