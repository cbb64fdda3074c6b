/*
 * Registers the update-potential workflow activity and its editor display driver, so they are
 * available only when the Summary.ValtaTor.UpdatePotentialsTask feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Task.Potentials.Update
{
    [Feature("Summary.ValtaTor.UpdatePotentialsTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<UpdatePotentialsInValtaTorTask, UpdatePotentialsInValtaTorTaskDisplay>();
        }
    }
}
