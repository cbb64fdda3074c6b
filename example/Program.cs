using System;
using System.IO;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OrchardCore.Environment.Shell;
using OrchardCore.Workflows.Models;

namespace Summary.ValtaTor.Example
{
    /// <summary>
    /// Does the host's part for one sample file: enables the module, saves the CRM settings
    /// through the module's settings editor as an administrator, then saves each step's fields
    /// through its task's editor and runs it on one workflow, printing each outcome and the
    /// workflow input at the end.
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            var sample = JObject.Parse(File.ReadAllText(args.Length > 0 ? args[0] : "example/sample.json"));
            var host = new ShellHost(typeof(Startup).Assembly);

            host.Services.GetRequiredService<IHttpContextAccessor>().HttpContext = new DefaultHttpContext
            {
                User = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, "admin"), new Claim(ClaimTypes.Role, "Administrator") }, "Example"))
            };
            await host.UpdateSiteSettingsAsync((JObject)sample["settings"], "ValtaTor");

            var workflow = new WorkflowExecutionContext();
            foreach (var input in (JObject)sample["input"] ?? new JObject())
            {
                workflow.Input[input.Key] = input.Value.ToObject<object>();
            }

            foreach (JObject step in (JArray)sample["steps"])
            {
                var task = (string)step["task"];
                try
                {
                    var result = await host.RunActivityAsync(task, (JObject)step["fields"], workflow);
                    Console.WriteLine($"{task}: {string.Join(", ", result.Outcomes)}");
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"{task}: faulted: {ex.GetType().Name}: {ex.Message}");
                }
            }

            Console.WriteLine("Workflow input:");
            Console.WriteLine(JsonConvert.SerializeObject(workflow.Input, Formatting.Indented));
            return 0;
        }
    }
}
