using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using CrmServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using OrchardCore.Environment.Shell;
using OrchardCore.Workflows.Models;
using Xunit;

namespace Summary.ValtaTor.Tests
{
    /// <summary>
    /// The CRM stand-in on a free loopback port, and the module with all its features enabled,
    /// its CRM settings saved through its settings editor by an administrator.
    /// </summary>
    public class CrmFixture : IAsyncLifetime
    {
        public const string UserName = "admin";
        public const string Password = "se&cret+1";
        public const string UserKey = "key#1&2";

        private WebApplication _crm;

        public string Address { get; private set; }

        public CrmStore Store { get; private set; }

        public ShellHost Host { get; private set; }

        public async Task InitializeAsync()
        {
            _crm = CrmServerHost.Create(new[] { "--urls", "http://127.0.0.1:0", "--user", UserName, "--password", Password, "--key", UserKey });
            await _crm.StartAsync();
            Address = _crm.Urls.First();
            Store = _crm.Services.GetRequiredService<CrmStore>();

            Host = await HostWithSettingsAsync(new { HostAddress = Address, UserName, Password, UserKey });
        }

        /// <summary>
        /// The module with all its features, its CRM settings saved by an administrator.
        /// </summary>
        public static async Task<ShellHost> HostWithSettingsAsync(object settings)
        {
            var host = new ShellHost(typeof(Startup).Assembly);
            SignIn(host, "Administrator");
            await host.UpdateSiteSettingsAsync(JObject.FromObject(settings), "ValtaTor");
            return host;
        }

        public async Task DisposeAsync()
        {
            await _crm.DisposeAsync();
        }

        /// <summary>
        /// Makes the current request's user one in the given role.
        /// </summary>
        public static void SignIn(ShellHost host, string role)
        {
            host.Services.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext
            {
                User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, "user"), new Claim(ClaimTypes.Role, role) }, "Test"))
            };
        }

        /// <summary>
        /// Saves the task's fields through its editor and runs it on the workflow; returns its
        /// outcome.
        /// </summary>
        public Task<string> RunAsync(WorkflowExecutionContext workflow, string task, object fields)
        {
            return RunAsync(Host, workflow, task, fields);
        }

        public static async Task<string> RunAsync(ShellHost host, WorkflowExecutionContext workflow, string task, object fields)
        {
            var result = await host.RunActivityAsync(task, JObject.FromObject(fields), workflow);
            return Assert.Single(result.Outcomes);
        }

        public static WorkflowExecutionContext Workflow(object input = null)
        {
            var workflow = new WorkflowExecutionContext();
            foreach (var property in JObject.FromObject(input ?? new object()).Properties())
            {
                workflow.Input[property.Name] = property.Value.ToObject<object>();
            }

            return workflow;
        }

        /// <summary>
        /// A field of a record in the CRM as text.
        /// </summary>
        public string Field(string id, string field)
        {
            return CrmStore.TextOf(Store.Retrieve(id)?[field]);
        }
    }

    [CollectionDefinition(nameof(CrmCollection))]
    public class CrmCollection : ICollectionFixture<CrmFixture>
    {
    }
}
