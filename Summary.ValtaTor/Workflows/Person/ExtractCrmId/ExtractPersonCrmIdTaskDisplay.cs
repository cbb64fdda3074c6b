/*
 * Maps the three expressions of ExtractPersonCrmIdTask to and from plain strings for the editor
 * form. EditActivity shows the raw expression text, and UpdateActivity wraps each posted string in
 * a new expression. Key's text becomes the input key the task writes to.
 */
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Person.ExtractCrmId
{
    public class ExtractPersonCrmIdTaskDisplay : ActivityDisplayDriver<ExtractPersonCrmIdTask, ExtractPersonCrmIdTaskViewModel>
    {
        protected override void EditActivity(ExtractPersonCrmIdTask activity, ExtractPersonCrmIdTaskViewModel model)
        {
            model.Field = activity.Field.Expression;
            model.Value = activity.Value.Expression;
            model.Key = activity.Key.Expression;
        }

        protected override void UpdateActivity(ExtractPersonCrmIdTaskViewModel model, ExtractPersonCrmIdTask activity)
        {
            activity.Field = new WorkflowExpression<string>(model.Field);
            activity.Value = new WorkflowExpression<string>(model.Value);
            activity.Key = new WorkflowExpression<string>(model.Key);
        }
    }
}
