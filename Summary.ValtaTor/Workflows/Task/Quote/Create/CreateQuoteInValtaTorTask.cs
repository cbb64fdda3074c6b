/*
 * Workflow task that creates a quote in the CRM through IQuoteService. The connection settings,
 * the quote fields and the street addresses are stored as workflow expressions, edited by
 * CreateQuoteInValtaTorTaskDisplay. ExecuteAsync evaluates them all against the current workflow
 * context, builds one CreateQuoteRequestInfo and calls CreateAsync once. Success leads to the Done
 * outcome and an exception from the service leads to Failed, so a workflow can branch on the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Summary.ValtaTor;
using Summary.ValtaTor.Services;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;

namespace Summary.ValtaTor.Workflows.Task.Quote.Create
{
    public class CreateQuoteInValtaTorTask : TaskActivity
    {
        private readonly IStringLocalizer<CreateQuoteInValtaTorTask> T;
        private readonly ILogger<CreateQuoteInValtaTorTask> _logger;
        private readonly IWorkflowExpressionEvaluator _evaluator;
        private readonly IQuoteService _quote;

        public CreateQuoteInValtaTorTask(
            IStringLocalizer<CreateQuoteInValtaTorTask> t,
            ILogger<CreateQuoteInValtaTorTask> logger,
            IWorkflowExpressionEvaluator evaluator,
            IQuoteService quote)
        {
            T = t;
            _logger = logger;
            _evaluator = evaluator;
            _quote = quote;
        }

        /// <summary>
        /// nameof ties the activity name to the class name, and saved workflow definitions refer to
        /// the activity by that name.
        /// </summary>
        public override string Name => nameof(CreateQuoteInValtaTorTask);
        /// <summary>
        /// Display text and category are localized strings shown when the activity is listed in the
        /// workflow editor.
        /// </summary>
        public override LocalizedString DisplayText => T["ایجاد پیش فاکتور"];
        public override LocalizedString Category => T["ValtaTor"];

        /// <summary>
        /// Stored in the activity's properties under the property name. When nothing has been
        /// saved, the factory supplies an empty expression.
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

        public WorkflowExpression<string> Subject
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> QuoteStage
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> AccountId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Evaluated into Assigned_User_Id on the request. The names here differ from the request's
        /// underscore names, so ExecuteAsync maps them by hand.
        /// </summary>
        public WorkflowExpression<string> AssignedUserId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> BillStreet
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ShipStreet
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Extra CRM fields as plain key/value pairs. The values do not go through the expression
        /// evaluator, only through GetInputOrDefault.
        /// </summary>
        public Dictionary<string, string> ExProperties
        {
            get => GetProperty(() => new Dictionary<string, string>());
            set => SetProperty(value);
        }
        
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // The outcome names here and in ExecuteAsync must be identical strings for the
            // workflow's transitions to connect.
            return Outcomes(T["Done"], T["Failed"]);
        }

        public override async Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // Every expression is evaluated in turn before the try block, so a failure here
            // propagates instead of choosing Failed.
            var hostAddress = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(HostAddress, workflowContext));
            var userName = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(UserName, workflowContext));
            var userKey = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(UserKey, workflowContext));
            var subject = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(Subject, workflowContext));
            var accountId = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(AccountId, workflowContext));
            var quoteStage = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(QuoteStage, workflowContext));
            var assignedUserId = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(AssignedUserId, workflowContext));
            var shipStreet = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(ShipStreet, workflowContext));
            var billStreet = workflowContext.GetInputOrDefault(await _evaluator.EvaluateAsync(BillStreet, workflowContext));
            // The values are copied into a new dictionary, so the resolved values do not alter the
            // activity's stored ExProperties. The keys come from a dictionary, so Add never meets
            // a duplicate.
            Dictionary<string, string> exProperties = new Dictionary<string, string>();
            foreach (var item in ExProperties)
            {
                exProperties.Add(item.Key , workflowContext.GetInputOrDefault(item.Value));
            }
            
            try
            {
               
                // There is one create call per execution, and completion without an exception
                // counts as Done.
                await _quote.CreateAsync(new CreateQuoteRequestInfo()
                {
                    HostAddress = hostAddress,
                    UserName = userName,
                    UserKey = userKey,
                    Subject = subject,
                    AccountId = accountId,
                    QuoteStage = quoteStage,
                    Assigned_User_Id = assignedUserId,
                    Ship_Street = shipStreet,
                    Bill_Street = billStreet,
                    ExProperties = exProperties
                });

                return Outcomes("Done");
            }
            catch (Exception e)
            {
                // The exception is logged with its message, and the workflow continues along
                // Failed rather than halting.
                _logger.LogError(e, e.Message);
                return Outcomes("Failed");
            }
            
        }
    }
}
