// Stand-in for OrchardCore (not served by the package registry): workflow activities, their
// context, expressions, editors and registration, written from this module's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Html;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using OrchardCore.DisplayManagement.Handlers;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;

namespace OrchardCore.Workflows.Abstractions.Models
{
    /// <summary>
    /// The outcomes that an activity ended with.
    /// </summary>
    public class ActivityExecutionResult
    {
        public ActivityExecutionResult(IEnumerable<string> outcomes)
        {
            Outcomes = outcomes.ToList();
        }

        public IList<string> Outcomes { get; }
    }
}

namespace OrchardCore.Workflows.Models
{
    /// <summary>
    /// The state that the activities of one workflow run share; Input carries values between them.
    /// </summary>
    public class WorkflowExecutionContext
    {
        public IDictionary<string, object> Input { get; } = new Dictionary<string, object>();
    }

    /// <summary>
    /// The activity being run.
    /// </summary>
    public class ActivityContext
    {
    }

    /// <summary>
    /// A possible outcome of an activity.
    /// </summary>
    public class Outcome
    {
        public Outcome(LocalizedString displayName)
        {
            Name = displayName.Name;
            DisplayName = displayName;
        }

        public string Name { get; }

        public LocalizedString DisplayName { get; }
    }

    /// <summary>
    /// Expression text stored with an activity and evaluated when it runs.
    /// </summary>
    public class WorkflowExpression<T>
    {
        public WorkflowExpression()
        {
        }

        public WorkflowExpression(string expression)
        {
            Expression = expression;
        }

        public string Expression { get; set; }
    }
}

namespace OrchardCore.Workflows.Services
{
    public interface IWorkflowExpressionEvaluator
    {
        Task<T> EvaluateAsync<T>(WorkflowExpression<T> expression, WorkflowExecutionContext workflowContext);
    }

    /// <summary>
    /// Evaluates an expression as its plain text; this host has no template language, and the
    /// module's expressions are all text.
    /// </summary>
    public class PlainExpressionEvaluator : IWorkflowExpressionEvaluator
    {
        public Task<T> EvaluateAsync<T>(WorkflowExpression<T> expression, WorkflowExecutionContext workflowContext)
        {
            return Task.FromResult((T)(object)expression?.Expression);
        }
    }
}

namespace OrchardCore.Workflows.Activities
{
    public interface IActivity
    {
        string Name { get; }

        LocalizedString DisplayText { get; }

        LocalizedString Category { get; }

        IDictionary<string, object> Properties { get; }

        IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext);

        Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext);
    }

    /// <summary>
    /// An activity whose settings are kept by property name.
    /// </summary>
    public abstract class Activity : IActivity
    {
        public abstract string Name { get; }

        public abstract LocalizedString DisplayText { get; }

        public abstract LocalizedString Category { get; }

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public abstract IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext);

        public abstract Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext);

        protected T GetProperty<T>(Func<T> defaultValue = null, [CallerMemberName] string name = null)
        {
            return Properties.TryGetValue(name, out var value) && value is T typed
                ? typed
                : defaultValue == null ? default : defaultValue();
        }

        protected void SetProperty(object value, [CallerMemberName] string name = null)
        {
            Properties[name] = value;
        }

        protected IEnumerable<Outcome> Outcomes(params LocalizedString[] names)
        {
            return names.Select(n => new Outcome(n));
        }

        protected ActivityExecutionResult Outcomes(params string[] names)
        {
            return new ActivityExecutionResult(names);
        }
    }

    /// <summary>
    /// An activity that does a piece of work when the workflow reaches it.
    /// </summary>
    public abstract class TaskActivity : Activity
    {
    }
}

namespace OrchardCore.Workflows.ViewModels
{
    /// <summary>
    /// The model of an activity's thumbnail and design views.
    /// </summary>
    public class ActivityViewModel<TActivity> where TActivity : IActivity
    {
        public TActivity Activity { get; set; }
    }
}

namespace OrchardCore.Workflows.Display
{
    /// <summary>
    /// Copies an activity's settings to its editor's model and back.
    /// </summary>
    public abstract class ActivityDisplayDriver<TActivity, TEditViewModel> : DisplayDriverBase, IDisplayDriver<IActivity>
        where TActivity : IActivity
        where TEditViewModel : class, new()
    {
        protected ActivityDisplayDriver()
        {
            Prefix = typeof(TActivity).Name;
        }

        protected virtual void EditActivity(TActivity activity, TEditViewModel model)
        {
        }

        protected virtual void UpdateActivity(TEditViewModel model, TActivity activity)
        {
        }

        public Task<IDisplayResult> BuildEditorAsync(IActivity activity, BuildEditorContext context)
        {
            return Task.FromResult<IDisplayResult>(activity is TActivity typed
                ? Initialize<TEditViewModel>(typeof(TActivity).Name + "_Fields_Edit", model => EditActivity(typed, model))
                : null);
        }

        /// <summary>
        /// Saves the posted fields into the activity when they bind and validate.
        /// </summary>
        public async Task<IDisplayResult> UpdateEditorAsync(IActivity activity, BuildEditorContext context)
        {
            if (activity is not TActivity typed)
            {
                return null;
            }

            var model = new TEditViewModel();
            if (await context.Updater.TryUpdateModelAsync(model, Prefix))
            {
                UpdateActivity(model, typed);
            }

            return await BuildEditorAsync(activity, context);
        }
    }
}

namespace OrchardCore.Workflows.Helpers
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers an activity with the driver of its editor.
        /// </summary>
        public static IServiceCollection AddActivity<TActivity, TDriver>(this IServiceCollection services)
            where TActivity : class, IActivity
            where TDriver : class, IDisplayDriver<IActivity>
        {
            services.AddTransient<TActivity>();
            services.AddTransient<IActivity, TActivity>();
            services.AddScoped<IDisplayDriver<IActivity>, TDriver>();
            return services;
        }
    }

    public static class ActivityExtensions
    {
        /// <summary>
        /// The title given to the activity in the designer, or the default title.
        /// </summary>
        public static IHtmlContent GetTitleOrDefault(this IActivity activity, Func<IHtmlContent> defaultTitle)
        {
            return activity.Properties.TryGetValue("Title", out var title) && !string.IsNullOrWhiteSpace(title as string)
                ? new HtmlString(System.Net.WebUtility.HtmlEncode((string)title))
                : defaultTitle();
        }
    }
}
