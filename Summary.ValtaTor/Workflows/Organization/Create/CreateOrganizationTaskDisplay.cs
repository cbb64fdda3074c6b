/*
 * Moves data between the create-organization activity and its editor form. EditActivity copies
 * each stored expression's raw text into the view model, and UpdateActivity wraps each posted
 * string in a new WorkflowExpression and assigns it back. Both methods cover the same seventeen
 * fields, so adding a field to the activity needs a line in each method and a matching view model
 * property.
 */
namespace Summary.ValtaTor.Workflows.Organization.Create
{
    using OrchardCore.Workflows.Display;
    using OrchardCore.Workflows.Models;

    public class CreateOrganizationTaskDisplay : ActivityDisplayDriver<CreateOrganizationTask, CreateOrganizationTaskViewModel>
    {
        /// <summary>
        /// Only the unevaluated expression text is copied, so the editor shows exactly what was
        /// entered, not its result.
        /// </summary>
        protected override void EditActivity(CreateOrganizationTask activity, CreateOrganizationTaskViewModel model)
        {
            model.ResponseKey = activity.ResponseKey.Expression;
            model.AccountName = activity.AccountName.Expression;
            model.Phone = activity.Phone.Expression;
            model.WebSite = activity.WebSite.Expression;
            model.Fax = activity.Fax.Expression;
            model.TickerSymbol = activity.TickerSymbol.Expression;
            model.OtherPhone = activity.OtherPhone.Expression;
            model.Email1 = activity.Email1.Expression;
            model.Email2 = activity.Email2.Expression;
            model.BillStreet = activity.BillStreet.Expression;
            model.BillCity = activity.BillCity.Expression;
            model.BillState = activity.BillState.Expression;
            model.BillCode = activity.BillCode.Expression;
            model.BillCountry = activity.BillCountry.Expression;
            model.BillPoBox = activity.BillPoBox.Expression;
            model.Description = activity.Description.Expression;
            model.SICCode = activity.SICCode.Expression;
        }

        protected override void UpdateActivity(CreateOrganizationTaskViewModel model, CreateOrganizationTask activity)
        {
            // Each assignment goes through the activity's property setter, which replaces the
            // stored expression; whatever string the form posts, including an empty or null one,
            // is wrapped as is, with no validation.
            activity.ResponseKey = new WorkflowExpression<string>(model.ResponseKey);
            activity.AccountName = new WorkflowExpression<string>(model.AccountName);
            activity.SICCode = new WorkflowExpression<string>(model.SICCode);
            activity.Phone = new WorkflowExpression<string>(model.Phone);
            activity.WebSite = new WorkflowExpression<string>(model.WebSite);
            activity.Fax = new WorkflowExpression<string>(model.Fax);
            activity.TickerSymbol = new WorkflowExpression<string>(model.TickerSymbol);
            activity.OtherPhone = new WorkflowExpression<string>(model.OtherPhone);
            activity.Email1 = new WorkflowExpression<string>(model.Email1);
            activity.Email2 = new WorkflowExpression<string>(model.Email2);
            activity.BillStreet = new WorkflowExpression<string>(model.BillStreet);
            activity.BillCity = new WorkflowExpression<string>(model.BillCity);
            activity.BillState = new WorkflowExpression<string>(model.BillState);
            activity.BillCode = new WorkflowExpression<string>(model.BillCode);
            activity.BillCountry = new WorkflowExpression<string>(model.BillCountry);
            activity.BillPoBox = new WorkflowExpression<string>(model.BillPoBox);
            activity.Description = new WorkflowExpression<string>(model.Description);
        }
    }
}
