/*
 * Moves CreateProductTask's settings between the stored activity and its editor model.
 * EditActivity copies the source text of all seven expressions into the model. UpdateActivity
 * wraps each posted string in a new WorkflowExpression, so expressions are saved as raw text and
 * evaluated only when the task runs. Model Name and Code map to ProductName and ProductCode, and
 * the other five share their property names.
 */
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Product.Create
{
    public class CreateProductTaskDisplay : ActivityDisplayDriver<CreateProductTask, CreateProductTaskViewModel>
    {
        protected override void EditActivity(CreateProductTask activity, CreateProductTaskViewModel model)
        {
            model.Name = activity.ProductName.Expression;
            model.Code = activity.ProductCode.Expression;
            model.UnitType = activity.UnitType.Expression;
            model.BasePrice = activity.BasePrice.Expression;
            model.IsActive = activity.IsActive.Expression;
            model.Stock = activity.Stock.Expression;
            model.Description = activity.Description.Expression;
        }

        protected override void UpdateActivity(CreateProductTaskViewModel model, CreateProductTask activity)
        {
            activity.ProductName = new WorkflowExpression<string>(model.Name);
            activity.ProductCode = new WorkflowExpression<string>(model.Code);
            activity.UnitType = new WorkflowExpression<string>(model.UnitType);
            activity.BasePrice = new WorkflowExpression<string>(model.BasePrice);
            activity.IsActive = new WorkflowExpression<string>(model.IsActive);
            activity.Stock = new WorkflowExpression<string>(model.Stock);
            activity.Description = new WorkflowExpression<string>(model.Description);
        }
    }
}
