/*
 * When the UpdateproductTask feature is enabled, registers the product update activity with the
 * workflow engine, together with its editor display driver.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Task.Product.Update
{
    [Feature("Summary.ValtaTor.UpdateproductTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<UpdateProductInValtaTorTask, UpdateProductInValtaTorTaskDisplay>();
        }
    }
}
