/*
 * Display driver for the create-potential task. It copies settings between the stored activity and
 * its editor view model: expression text goes out in EditActivity, and wrapped expressions come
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

namespace Summary.ValtaTor.Workflows.Task.Potentials.Create
{
    public class CreatePotentialsInValtaTorTaskDisplay
        : ActivityDisplayDriver<CreatePotentialsInValtaTorTask,
            CreatePotentialsInValtaTorTaskViewModel>
    {
        /// <summary>
        /// Shows the raw expression text, so the user sees again exactly what they saved, including
        /// any template syntax.
        /// </summary>
        protected override void EditActivity(
            CreatePotentialsInValtaTorTask activity,
            CreatePotentialsInValtaTorTaskViewModel model)
        {
            model.HostAddress = activity.HostAddress.Expression;
            model.UserName = activity.UserName.Expression;
            model.UserKey = activity.UserKey.Expression;
            model.PotentialName = activity.PotentialName.Expression;
            model.ClosingDate = activity.ClosingDate.Expression;
            model.SalesStage = activity.SalesStage.Expression;
            model.AssignedUserId = activity.AssignedUserId.Expression;
            model.ExProperties = activity.ExProperties;
        }

        /// <summary>
        /// Each posted string becomes a new WorkflowExpression that the task evaluates at run time.
        /// </summary>
        protected override void UpdateActivity(
            CreatePotentialsInValtaTorTaskViewModel model,
            CreatePotentialsInValtaTorTask activity)
        {
            activity.HostAddress = new WorkflowExpression<string>(model.HostAddress);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.UserKey = new WorkflowExpression<string>(model.UserKey);
            activity.PotentialName = new WorkflowExpression<string>(model.PotentialName);
            activity.ClosingDate = new WorkflowExpression<string>(model.ClosingDate);
            activity.SalesStage = new WorkflowExpression<string>(model.SalesStage);
            activity.AssignedUserId = new WorkflowExpression<string>(model.AssignedUserId);
            // ExProperties is stored as a plain dictionary and is not wrapped. A field added to
            // the task needs matching lines here and in EditActivity, or its edits are dropped on
            // save.
            activity.ExProperties = model.ExProperties;
        }
    }
}
