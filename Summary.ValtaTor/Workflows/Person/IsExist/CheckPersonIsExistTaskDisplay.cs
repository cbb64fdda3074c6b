/*
 * Copies CheckPersonIsExistTask's Key and Value expression text into the editor form and back,
 * wrapping each posted string in a new expression. The task later uses that text directly, without
 * evaluating it.
 */
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Person.IsExist
{
    public class CheckPersonIsExistTaskDisplay : ActivityDisplayDriver<CheckPersonIsExistTask, CheckPersonIsExistTaskViewModel>
    {
        protected override void EditActivity(CheckPersonIsExistTask activity, CheckPersonIsExistTaskViewModel model)
        {
            model.Key = activity.Key.Expression;
            model.Value = activity.Value.Expression;
        }

        protected override void UpdateActivity(CheckPersonIsExistTaskViewModel model, CheckPersonIsExistTask activity)
        {
            activity.Key = new WorkflowExpression<string>(model.Key);
            activity.Value = new WorkflowExpression<string>(model.Value);
        }
    }
}
