/*
 * Registers the form creation workflow activity with its display driver, only when the named
 * feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Task.Form.Create
{
    [Feature("Summary.ValtaTor.CreateFormTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CreateFormInValtaTorTask, CreateFormInValtaTorTaskDisplay>();
        }
    }
}
