/*
 * Registers the create-potential workflow activity and its editor display driver, so they are
 * available only when the Summary.ValtaTor.CreatePotentialsTask feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Task.Potentials.Create
{
    [Feature("Summary.ValtaTor.CreatePotentialsTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CreatePotentialsInValtaTorTask, CreatePotentialsInValtaTorTaskDisplay>();
        }
    }
}
