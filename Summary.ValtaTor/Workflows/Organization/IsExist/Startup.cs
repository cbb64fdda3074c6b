/*
 * Registers the organization-exists check task and its display driver when the named Orchard Core
 * feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Organization.IsExist
{
    [Feature("Summary.ValtaTor.CheckOrganizationIsExistTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CheckOrganizationIsExistTask, CheckOrganizationIsExistTaskDisplay>();
        }
    }
}
