/*
 * Registers the person-existence check and its display driver when the
 * Summary.ValtaTor.CheckPersonIsExistTask feature is enabled, making it available in workflow
 * editors.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Person.IsExist
{
    [Feature("Summary.ValtaTor.CheckPersonIsExistTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CheckPersonIsExistTask, CheckPersonIsExistTaskDisplay>();
        }
    }
}
