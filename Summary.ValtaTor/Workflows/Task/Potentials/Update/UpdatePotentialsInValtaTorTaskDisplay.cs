/*
 * Display driver for the update-potential task. It moves settings between the stored activity and
 * the editor view model: expression text out in EditActivity, and new WorkflowExpression wrappers
 * back in UpdateActivity.
 */
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;

namespace Summary.ValtaTor.Workflows.Task.Potentials.Update
{
    public class UpdatePotentialsInValtaTorTaskDisplay
        : ActivityDisplayDriver<UpdatePotentialsInValtaTorTask,
            UpdatePotentialsInValtaTorTaskViewModel>
    {
        /// <summary>
        /// Fills the form with the saved expression text, not evaluated values, so any template
        /// syntax stays editable.
        /// </summary>
        protected override void EditActivity(
            UpdatePotentialsInValtaTorTask activity,
            UpdatePotentialsInValtaTorTaskViewModel model)
        {
            model.HostAddress = activity.HostAddress.Expression;
            model.UserName = activity.UserName.Expression;
            model.UserKey = activity.UserKey.Expression;
            model.Id = activity.Id.Expression;
            model.PotentialName = activity.PotentialName.Expression;
            model.ClosingDate = activity.ClosingDate.Expression;
            model.SalesStage = activity.SalesStage.Expression;
            model.AssignedUserId = activity.AssignedUserId.Expression;
            model.ExProperties = activity.ExProperties;
        }

        /// <summary>
        /// Runs after the posted form binds. Each string is wrapped in a new WorkflowExpression,
        /// which the task evaluates when it runs.
        /// </summary>
        protected override void UpdateActivity(
            UpdatePotentialsInValtaTorTaskViewModel model,
            UpdatePotentialsInValtaTorTask activity)
        {
            activity.HostAddress = new WorkflowExpression<string>(model.HostAddress);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.UserKey = new WorkflowExpression<string>(model.UserKey);
            activity.Id = new WorkflowExpression<string>(model.Id);
            activity.PotentialName = new WorkflowExpression<string>(model.PotentialName);
            activity.ClosingDate = new WorkflowExpression<string>(model.ClosingDate);
            activity.SalesStage = new WorkflowExpression<string>(model.SalesStage);
            activity.AssignedUserId = new WorkflowExpression<string>(model.AssignedUserId);
            // ExProperties is stored as a dictionary and not wrapped. A field added to the task
            // needs lines here and in EditActivity, or its edits are lost on save.
            activity.ExProperties = model.ExProperties;
        }
    }
}
