/*
 * Moves the update task's settings between the activity and its editor view model. EditActivity
 * fills the form with the raw expression text, and UpdateActivity wraps the posted text back into
 * workflow expressions. ExProperties passes through as the same dictionary reference in both
 * directions.
 */
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Task.Product.Update
{
    public class UpdateProductInValtaTorTaskDisplay : ActivityDisplayDriver<UpdateProductInValtaTorTask, UpdateProductInValtaTorTaskViewModel>
    {
        /// <summary>
        /// Only the Expression text is shown, so editors see the template as written rather than an
        /// evaluated value.
        /// </summary>
        protected override void EditActivity(UpdateProductInValtaTorTask activity, UpdateProductInValtaTorTaskViewModel model)
        {
            model.HostAddress = activity.HostAddress.Expression;
            model.UserName = activity.UserName.Expression;
            model.UserKey = activity.UserKey.Expression;
            model.Id = activity.Id.Expression;
            model.ProductName = activity.ProductName.Expression;
            model.AssignedUser = activity.AssignedUser.Expression;
            model.ExProperties = activity.ExProperties;
        }

        /// <summary>
        /// Every property is overwritten on save, so every editor field must be posted to keep its
        /// value.
        /// </summary>
        protected override void UpdateActivity(UpdateProductInValtaTorTaskViewModel model, UpdateProductInValtaTorTask activity)
        {
            activity.HostAddress = new WorkflowExpression<string>(model.HostAddress);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.UserKey = new WorkflowExpression<string>(model.UserKey);
            activity.Id = new WorkflowExpression<string>(model.Id);
            activity.ProductName = new WorkflowExpression<string>(model.ProductName);
            activity.AssignedUser = new WorkflowExpression<string>(model.AssignedUser);
            activity.ExProperties = model.ExProperties;
        }
    }
}
