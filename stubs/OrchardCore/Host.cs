// Stand-in for OrchardCore (not served by the package registry): the host's part that runs the
// module. It enables the module's declared features with their dependencies, runs their Startups
// into one service collection beside what OrchardCore provides there, rebuilds that shell on
// reload, saves editors through their display drivers and runs workflow activities. Written from
// this module's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using OrchardCore.Data;
using OrchardCore.DisplayManagement.Handlers;
using OrchardCore.DisplayManagement.ModelBinding;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Modules;
using OrchardCore.Security.Permissions;
using OrchardCore.Settings;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;

namespace OrchardCore.Environment.Shell
{
    /// <summary>
    /// One tenant of one module: its enabled features and the services that their Startups
    /// registered. The site settings outlive a reload.
    /// </summary>
    public class ShellHost : IShellHost
    {
        private readonly Assembly _module;
        private readonly HashSet<string> _enabled;
        private readonly ISiteService _siteService = new SiteService();

        /// <summary>
        /// Enables all the features that the module's manifest declares.
        /// </summary>
        public ShellHost(Assembly module)
        {
            _module = module;
            // The features' dependencies are either declared here too or, like
            // OrchardCore.Workflows, provided by this host itself.
            _enabled = module.GetCustomAttributes<FeatureAttribute>().Select(f => f.Id).ToHashSet();
            Build();
        }

        public ShellSettings Settings { get; } = new ShellSettings();

        public IServiceProvider Services { get; private set; }

        public Task ReloadShellContextAsync(ShellSettings settings)
        {
            Build();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Saves an editor: each display driver of the model binds the posted values.
        /// </summary>
        public async Task<IList<IDisplayResult>> UpdateEditorAsync<TModel>(TModel model, JObject values, string groupId = "")
        {
            using var scope = Services.CreateScope();
            return await UpdateEditorAsync(scope.ServiceProvider, model, values, groupId);
        }

        /// <summary>
        /// Saves the site settings' editor and stores the settings.
        /// </summary>
        public async Task<IList<IDisplayResult>> UpdateSiteSettingsAsync(JObject values, string groupId)
        {
            var site = await _siteService.GetSiteSettingsAsync();
            var results = await UpdateEditorAsync(site, values, groupId);
            await _siteService.UpdateSiteSettingsAsync(site);
            return results;
        }

        /// <summary>
        /// Creates the activity registered under the name, saves its fields through its editor and
        /// runs it on the workflow.
        /// </summary>
        public async Task<ActivityExecutionResult> RunActivityAsync(string name, JObject fields, WorkflowExecutionContext workflowContext)
        {
            using var scope = Services.CreateScope();
            var activity = scope.ServiceProvider.GetServices<IActivity>().SingleOrDefault(a => a.Name == name)
                ?? throw new ArgumentException($"No activity is registered under the name '{name}'.", nameof(name));
            await UpdateEditorAsync(scope.ServiceProvider, activity, fields, "");
            return await activity.ExecuteAsync(workflowContext, new ActivityContext());
        }

        private static async Task<IList<IDisplayResult>> UpdateEditorAsync<TModel>(IServiceProvider services, TModel model, JObject values, string groupId)
        {
            var context = new BuildEditorContext(new JsonModelUpdater(values), groupId);
            var results = new List<IDisplayResult>();
            foreach (var driver in services.GetServices<IDisplayDriver<TModel>>())
            {
                results.Add(await driver.UpdateEditorAsync(model, context));
            }

            return results;
        }

        private void Build()
        {
            var services = new ServiceCollection();
            services.AddLogging(logging => logging.AddSimpleConsole().SetMinimumLevel(LogLevel.Warning));
            services.AddLocalization();
            services.AddOptions();
            services.AddHttpContextAccessor();
            services.AddAuthorizationCore();
            services.AddScoped<IAuthorizationHandler, PermissionHandler>();
            services.AddSingleton(_siteService);
            services.AddSingleton<IShellHost>(this);
            services.AddSingleton(Settings);
            services.AddSingleton<IWorkflowExpressionEvaluator, PlainExpressionEvaluator>();
            services.AddSingleton<IDbConnectionAccessor, NoDbConnectionAccessor>();

            var moduleId = _module.GetCustomAttribute<ModuleAttribute>()?.Id;
            foreach (var type in _module.GetTypes().Where(t => typeof(StartupBase).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var feature = type.GetCustomAttribute<FeatureAttribute>()?.Id ?? moduleId;
                if (_enabled.Contains(feature))
                {
                    ((StartupBase)Activator.CreateInstance(type)).ConfigureServices(services);
                }
            }

            Services = services.BuildServiceProvider();
        }
    }
}
