/*
 * Copies the raw Key and Value expression text into the editor form, and wraps the posted strings
 * back into new WorkflowExpressions on save, with no validation.
 */
namespace Summary.ValtaTor.Workflows.Organization.IsExist
{
    using OrchardCore.Workflows.Display;
    using OrchardCore.Workflows.Models;

    public class CheckOrganizationIsExistTaskDisplay : ActivityDisplayDriver<CheckOrganizationIsExistTask, CheckOrganizationIsExistTaskViewModel>
    {
        protected override void EditActivity(CheckOrganizationIsExistTask activity, CheckOrganizationIsExistTaskViewModel model)
        {
            model.Key = activity.Key.Expression;
            model.Value = activity.Value.Expression;
        }

        protected override void UpdateActivity(CheckOrganizationIsExistTaskViewModel model, CheckOrganizationIsExistTask activity)
        {
            activity.Key = new WorkflowExpression<string>(model.Key);
            activity.Value = new WorkflowExpression<string>(model.Value);
        }
    }
}
