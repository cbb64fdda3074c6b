/*
 * Registers the update-CRM-object extended-property workflow task and its editor display driver
 * with Orchard Core, and runs only when the named feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.CrmObject.UpdatExtendedProperty
{
    [Feature("Summary.ValtaTor.UpdateCrmObjectExtendedPropertyTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<UpdateCrmObjectExtendedPropertyTask, UpdateCrmObjectExtendedPropertyTaskDisplay>();
        }
    }
}
