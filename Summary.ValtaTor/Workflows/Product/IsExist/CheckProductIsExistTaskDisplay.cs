/*
 * Moves CheckProductIsExistTask's single Filter expression between the activity and its editor.
 * EditActivity copies out the expression text, and UpdateActivity stores posted text as a new,
 * unevaluated expression.
 */
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Product.IsExist
{
    public class CheckProductIsExistTaskDisplay : ActivityDisplayDriver<CheckProductIsExistTask, CheckProductIsExistTaskViewModel>
    {
        protected override void EditActivity(CheckProductIsExistTask activity, CheckProductIsExistTaskViewModel model)
        {
            model.Filter = activity.Filter.Expression;
        }

        protected override void UpdateActivity(CheckProductIsExistTaskViewModel model, CheckProductIsExistTask activity)
        {
            activity.Filter = new WorkflowExpression<string>(model.Filter);
        }
    }
}
