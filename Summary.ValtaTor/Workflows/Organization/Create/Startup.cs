/*
 * Registers the create-organization workflow task and its display driver when the named Orchard
 * Core feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Organization.Create
{
    [Feature("Summary.ValtaTor.CreateOrganizationTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CreateOrganizationTask, CreateOrganizationTaskDisplay>();
        }
    }
}
