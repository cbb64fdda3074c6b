/*
 * Registers ExtractProductIdTask with its display driver as a workflow activity, and only when the
 * Summary.ValtaTor.ExtractProductIdTask feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;

using static OrchardCore.Workflows.Helpers.ServiceCollectionExtensions;

namespace Summary.ValtaTor.Workflows.Product.ExtractId
{
    [Feature("Summary.ValtaTor.ExtractProductIdTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<ExtractProductIdTask, ExtractProductIdTaskDisplay>();
        }
    }
}
