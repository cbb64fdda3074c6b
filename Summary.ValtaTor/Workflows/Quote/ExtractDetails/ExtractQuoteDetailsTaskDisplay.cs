/*
 * Moves ExtractQuoteDetailsTask's QuoteId and Prefix between the activity and its editor model.
 * EditActivity copies out each expression's source text, and UpdateActivity wraps the posted
 * strings in new expressions that are evaluated only at run time.
 */
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Quote.ExtractDetails
{
    public class ExtractQuoteDetailsTaskDisplay : ActivityDisplayDriver<ExtractQuoteDetailsTask, ExtractQuoteDetailsTaskViewModel>
    {
        protected override void EditActivity(ExtractQuoteDetailsTask activity, ExtractQuoteDetailsTaskViewModel model)
        {
            model.QuoteId = activity.QuoteId.Expression;
            model.Prefix = activity.Prefix.Expression;
        }

        protected override void UpdateActivity(ExtractQuoteDetailsTaskViewModel model, ExtractQuoteDetailsTask activity)
        {
            activity.QuoteId = new WorkflowExpression<string>(model.QuoteId);
            activity.Prefix = new WorkflowExpression<string>(model.Prefix);
        }
    }
}
