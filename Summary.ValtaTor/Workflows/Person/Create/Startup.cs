/*
 * Registers the create-person activity with its display driver when the
 * Summary.ValtaTor.CreatePersonTask feature is enabled, so the workflow engine and editor can find
 * both.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Person.Create
{
    [Feature("Summary.ValtaTor.CreatePersonTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CreatePersonInValtaTorTask, CreatePersonInValtaTorTaskDisplay>();
        }
    }
}
