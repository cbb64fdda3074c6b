/*
 * Updates an existing ValtaTor invoice from a workflow with one IInvoiceService.UpdateAsync call.
 * It first resolves the connection details, the invoice Id, the header fields and the extra
 * fields. Unlike the create task, each WorkflowExpression property is first evaluated with
 * IWorkflowExpressionEvaluator, and the result is then passed to GetInputOrDefault. ExProperties
 * values skip evaluation and go straight to GetInputOrDefault. No line items are sent and nothing
 * is written back to workflow input.
 */
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using Summary.ValtaTor.Models.Workflows.Invoice.Update;
using Summary.ValtaTor.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Workflows.Task.Invoice.Update
{
    /// <summary>
    /// Workflow task that updates an existing invoice in ValtaTor. It ends with the "Done" outcome
    /// if the service call returns, and "Failed" if it throws.
    /// </summary>
    public class UpdateInvoiceInValtaTorTask : TaskActivity
    {
        //Resources
        private readonly IStringLocalizer T;

        //Logger
        private readonly ILogger<UpdateInvoiceInValtaTorTask> _logger;

        //Expression
        private readonly IWorkflowExpressionEvaluator _evaluator;

        //Services
        private readonly IInvoiceService _invoice;

        /// <summary>
        /// Dependencies come from dependency injection. The evaluator resolves the expression
        /// properties at run time.
        /// </summary>
        public UpdateInvoiceInValtaTorTask(
             IStringLocalizer<UpdateInvoiceInValtaTorTask> t,
             ILogger<UpdateInvoiceInValtaTorTask> logger,
                        IWorkflowExpressionEvaluator evaluator,
             IInvoiceService invoice
                            )
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _invoice = invoice;
        }

        /// <summary>
        /// Workflow definitions refer to the activity by this name, which follows the class name
        /// through nameof.
        /// </summary>
        public override string Name
        {
            get { return nameof(UpdateInvoiceInValtaTorTask); }
        }

        public override LocalizedString DisplayText => T["بروزرسانی فاکتور"];

        /// <summary>
        /// Places the task in the same ValtaTor category as the other invoice tasks.
        /// </summary>
        public override LocalizedString Category => T["ValtaTor"];

        #region TaskInput

        /// <summary>
        /// Its Expression is evaluated in ExecuteAsync, and the result is used as the name passed
        /// to GetInputOrDefault. The other expression properties below are handled the same way.
        /// </summary>
        public WorkflowExpression<string> HostAddress
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> UserName
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> UserKey
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Identifies the invoice to update and is sent as Id in the request.
        /// </summary>
        public WorkflowExpression<string> Id
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Subject
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ContactId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> InvoiceStatus
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> AssignedUserId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ShipStreet
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ShipCity
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ShipState
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ShipCode
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Keys are field names forwarded unchanged. Values are input names resolved with
        /// GetInputOrDefault only, without the evaluator.
        /// </summary>
        public Dictionary<string, string> ExProperties
        {
            get => GetProperty(() => new Dictionary<string, string>());
            set => SetProperty(value);
        }

        #endregion

        /// <summary>
        /// Both outcomes are declared for the designer. ExecuteAsync returns them by the names
        /// "Done" and "Failed".
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Failed"]);
        }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {

            // Each value takes two steps: EvaluateAsync turns the expression into a string, and
            // that string is then passed to GetInputOrDefault. The evaluations run one after
            // another, each awaited before the next starts.
            string hostAddress = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(HostAddress, workflowContext));
            string userName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(UserName, workflowContext));
            string userKey = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(UserKey, workflowContext));
            string id = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(Id, workflowContext));
            string subject = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(Subject, workflowContext));
            string contactId = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(ContactId, workflowContext));
            string invoiceStatus = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(InvoiceStatus, workflowContext));
            string assignedUserId = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(AssignedUserId, workflowContext));
            string shipStreet = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(ShipStreet, workflowContext));
            string shipCity = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(ShipCity, workflowContext));
            string shipState = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(ShipState, workflowContext));
            string shipCode = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync<string>(ShipCode, workflowContext));

            // Built as Dictionary<string, string>, unlike the object-valued dictionary in the
            // create task. The source dictionary's unique keys keep Add from throwing.
            var exProperties = new Dictionary<string, string>();
            foreach (var item in ExProperties)
            {
                exProperties.Add(item.Key, workflowContext.GetInputOrDefault(item.Value));
            }

            // Only the update call is guarded. Evaluation and lookups above run outside the try,
            // so an exception there leaves ExecuteAsync rather than producing Failed.
            try
            {
                // The call's result is not inspected: returning without an exception is what
                // counts as success.
                await _invoice.UpdateAsync(
                    new UpdateInvoiceRequestInfo
                    {
                        HostAddress = hostAddress,
                        UserName = userName,
                        UserKey = userKey,
                        Id = id,
                        Subject = subject,
                        Contact_Id = contactId,
                        InvoiceStatus = invoiceStatus,
                        Assigned_User_Id = assignedUserId,
                        Ship_Street = shipStreet,
                        Ship_City = shipCity,
                        Ship_State = shipState,
                        Ship_Code = shipCode,
                        ExProperties = exProperties
                    });
                return Outcomes("Done");
            }
            catch (Exception e)
            {
                // The exception is logged with its own message as the log text, and execution
                // falls through to the Failed outcome.
                _logger.LogError(e, e.Message);
            }

            // Reached only after an exception was caught.
            return Outcomes("Failed");
        }
    }
}
