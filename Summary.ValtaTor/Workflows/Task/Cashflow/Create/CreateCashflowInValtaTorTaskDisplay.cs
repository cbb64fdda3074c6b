/*
 * Moves the cashflow task's settings between the activity and its editor view model. EditActivity
 * copies each stored expression's text into the form, and copies the PayType enum as it is.
 * UpdateActivity wraps each posted string in a new WorkflowExpression and copies PayType back.
 * Both methods list the same eighteen settings, so a new setting needs a line in each, plus
 * properties on the activity and the view model.
 */
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Workflows.Task.Cashflow.Create
{
    public class CreateCashflowInValtaTorTaskDisplay : ActivityDisplayDriver<CreateCashflowInValtaTorTask, CreateCashflowInValtaTorTaskViewModel>
    {
        protected override void EditActivity(CreateCashflowInValtaTorTask activity, CreateCashflowInValtaTorTaskViewModel model)
        {
            // HostAddress, UserName, UserKey and Password are set on properties that the view
            // model inherits from BaseViewModel.
            model.HostAddress = activity.HostAddress.Expression;
            model.UserName = activity.UserName.Expression;
            model.UserKey = activity.UserKey.Expression;
            model.Password = activity.Password.Expression;
            model.Subject = activity.Subject.Expression;
            model.PaymentDate = activity.PaymentDate.Expression;
            model.Amount = activity.Amount.Expression;
            model.PayType = activity.PayType;
            model.CashType = activity.CashType.Expression;
            model.AssignedUserId = activity.AssignedUserId.Expression;
            model.InvoiceId = activity.InvoiceId.Expression;
            model.Transaction = activity.Transaction.Expression;
            model.CurrencyType = activity.CurrencyType.Expression;
            model.Status = activity.Status.Expression;
            model.ContactId = activity.ContactId.Expression;
            model.Relation = activity.Relation.Expression;
            model.Source = activity.Source.Expression;
            // Output is edited as plain text, and the task uses it as a key prefix.
            model.Output = activity.Output.Expression;
        }

        protected override void UpdateActivity(CreateCashflowInValtaTorTaskViewModel model, CreateCashflowInValtaTorTask activity)
        {
            // Each posted string is wrapped as it is, even when empty or null; this method adds no
            // checks of its own.
            activity.HostAddress = new WorkflowExpression<string>(model.HostAddress);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.UserKey = new WorkflowExpression<string>(model.UserKey);
            activity.Password = new WorkflowExpression<string>(model.Password);
            activity.Subject = new WorkflowExpression<string>(model.Subject);
            activity.PaymentDate = new WorkflowExpression<string>(model.PaymentDate);
            activity.Amount = new WorkflowExpression<string>(model.Amount);
            // PayType is copied directly because it is stored as an enum, not as an expression.
            activity.PayType = model.PayType;
            activity.CashType = new WorkflowExpression<string>(model.CashType);
            activity.AssignedUserId = new WorkflowExpression<string>(model.AssignedUserId);
            activity.InvoiceId = new WorkflowExpression<string>(model.InvoiceId);
            activity.Transaction = new WorkflowExpression<string>(model.Transaction);
            activity.CurrencyType = new WorkflowExpression<string>(model.CurrencyType);
            activity.Status = new WorkflowExpression<string>(model.Status);
            activity.ContactId = new WorkflowExpression<string>(model.ContactId);
            activity.Relation = new WorkflowExpression<string>(model.Relation);
            activity.Source = new WorkflowExpression<string>(model.Source);
            activity.Output = new WorkflowExpression<string>(model.Output);
        }
    }
}
