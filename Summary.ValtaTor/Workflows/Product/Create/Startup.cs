/*
 * Registers CreateProductTask with its display driver as a workflow activity, and only when the
 * Summary.ValtaTor.CreateProductTask feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;

using static OrchardCore.Workflows.Helpers.ServiceCollectionExtensions;

namespace Summary.ValtaTor.Workflows.Product.Create
{
    [Feature("Summary.ValtaTor.CreateProductTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CreateProductTask, CreateProductTaskDisplay>();
        }
    }
}
