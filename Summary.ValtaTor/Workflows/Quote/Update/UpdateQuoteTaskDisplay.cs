/*
 * Moves the quote task's settings between the activity and its editor view model. EditActivity
 * fills the form from the stored values, and UpdateActivity writes the posted values back as a new
 * expression and a map.
 */
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;
using System.Collections.Generic;

namespace Summary.ValtaTor.Workflows.Quote.Update
{
    public class UpdateQuoteTaskDisplay : ActivityDisplayDriver<UpdateQuoteTask, UpdateQuoteTaskViewModel>
    {
        protected override void EditActivity(UpdateQuoteTask activity, UpdateQuoteTaskViewModel model)
        {
            model.QuoteId = activity.QuoteId.Expression;
            model.ExtendedValues = activity.ExtendedValues;
        }

        protected override void UpdateActivity(UpdateQuoteTaskViewModel model, UpdateQuoteTask activity)
        {
            activity.QuoteId = new WorkflowExpression<string>(model.QuoteId);
            // A missing map is stored as empty, so ExecuteAsync's loop never meets null from this
            // path.
            activity.ExtendedValues = model.ExtendedValues ?? new Dictionary<string, string>();
        }
    }
}
