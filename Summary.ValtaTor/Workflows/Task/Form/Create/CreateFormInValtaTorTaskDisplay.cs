/*
 * Converts a form-creation task's settings between the stored activity and its editor view model,
 * in both directions. EditActivity copies the raw text of each WorkflowExpression into the model
 * for display. UpdateActivity wraps each posted string back into a new WorkflowExpression<string>.
 */
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Task.Form.Create
{
    public class CreateFormInValtaTorTaskDisplay : ActivityDisplayDriver<CreateFormInValtaTorTask, CreateFormInValtaTorTaskViewModel>
    {
        protected override void EditActivity(CreateFormInValtaTorTask activity, CreateFormInValtaTorTaskViewModel model)
        {
            model.HostAddress = activity.HostAddress.Expression;
            model.UserName = activity.UserName.Expression;
            model.UserKey = activity.UserKey.Expression;
            model.ElementType = activity.ElementType.Expression;
            model.Prefix = activity.Prefix.Expression;
            // ExProperties holds plain strings, not expressions, so the dictionary itself is
            // assigned in both directions instead of being converted.
            model.ExProperties = activity.ExProperties;
        }

        protected override void UpdateActivity(CreateFormInValtaTorTaskViewModel model, CreateFormInValtaTorTask activity)
        {
            activity.HostAddress = new WorkflowExpression<string>(model.HostAddress);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.UserKey = new WorkflowExpression<string>(model.UserKey);
            activity.ElementType = new WorkflowExpression<string>(model.ElementType);
            activity.Prefix = new WorkflowExpression<string>(model.Prefix);
            activity.ExProperties = model.ExProperties;
        }
    }
}
