/*
 * Moves ExtractProductIdTask's Key, Field and Value between the activity and its editor model.
 * EditActivity copies each expression's text out, and UpdateActivity wraps posted text in new
 * expressions. Key is stored the same way even though the task uses its text literally.
 */
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Product.ExtractId
{
    public class ExtractProductIdTaskDisplay : ActivityDisplayDriver<ExtractProductIdTask, ExtractProductIdTaskViewModel>
    {
        protected override void EditActivity(ExtractProductIdTask activity, ExtractProductIdTaskViewModel model)
        {
            model.Key = activity.Key.Expression;
            model.Field = activity.Field.Expression;
            model.Value = activity.Value.Expression;
        }

        protected override void UpdateActivity(ExtractProductIdTaskViewModel model, ExtractProductIdTask activity)
        {
            activity.Key = new WorkflowExpression<string>(model.Key);
            activity.Field = new WorkflowExpression<string>(model.Field);
            activity.Value = new WorkflowExpression<string>(model.Value);
        }
    }
}
