/*
 * Copies the raw text of the Field, Value and Key expressions into the editor form, and wraps each
 * posted string back into a new WorkflowExpression on save, with no validation.
 */
namespace Summary.ValtaTor.Workflows.Organization.ExtractCrmId
{
    using OrchardCore.Workflows.Display;
    using OrchardCore.Workflows.Models;

    public class ExtractOrganizationCrmIdTaskDisplay : ActivityDisplayDriver<ExtractOrganizationCrmIdTask, ExtractOrganizationCrmIdTaskViewModel>
    {
        protected override void EditActivity(ExtractOrganizationCrmIdTask activity, ExtractOrganizationCrmIdTaskViewModel model)
        {
            model.Field = activity.Field.Expression;
            model.Value = activity.Value.Expression;
            model.Key = activity.Key.Expression;
        }

        protected override void UpdateActivity(ExtractOrganizationCrmIdTaskViewModel model, ExtractOrganizationCrmIdTask activity)
        {
            activity.Field = new WorkflowExpression<string>(model.Field);
            activity.Value = new WorkflowExpression<string>(model.Value);
            activity.Key = new WorkflowExpression<string>(model.Key);
        }
    }
}
