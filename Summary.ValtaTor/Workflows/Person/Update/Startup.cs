/*
 * Registers UpdatePersonTask with its display driver as a workflow activity, and only when the
 * Summary.ValtaTor.UpdatePersonTask feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using static OrchardCore.Workflows.Helpers.ServiceCollectionExtensions;

namespace Summary.ValtaTor.Workflows.Person.Update
{
    [Feature("Summary.ValtaTor.UpdatePersonTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<UpdatePersonTask, UpdatePersonTaskDisplay>();
        }
    }
}
