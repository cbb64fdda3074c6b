/*
 * Registers the extract-organization-id workflow task and its display driver when the named
 * Orchard Core feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Organization.ExtractCrmId
{
    [Feature("Summary.ValtaTor.ExtractOrganizationCrmIdTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<ExtractOrganizationCrmIdTask, ExtractOrganizationCrmIdTaskDisplay>();
        }
    }
}
