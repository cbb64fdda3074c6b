/*
 * Registers the identifier-lookup activity and its display driver when the
 * Summary.ValtaTor.ExtractPersonCrmIdTask feature is enabled, so workflows can add and configure
 * it.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Person.ExtractCrmId
{
    [Feature("Summary.ValtaTor.ExtractPersonCrmIdTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<ExtractPersonCrmIdTask, ExtractPersonCrmIdTaskDisplay>();
        }
    }
}
