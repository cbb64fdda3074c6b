/*
 * Registers CheckProductIsExistTask with its display driver as a workflow activity, and only when
 * the Summary.ValtaTor.CheckProductIsExistTask feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;

using static OrchardCore.Workflows.Helpers.ServiceCollectionExtensions;

namespace Summary.ValtaTor.Workflows.Product.IsExist
{
    [Feature("Summary.ValtaTor.CheckProductIsExistTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CheckProductIsExistTask, CheckProductIsExistTaskDisplay>();
        }
    }
}
