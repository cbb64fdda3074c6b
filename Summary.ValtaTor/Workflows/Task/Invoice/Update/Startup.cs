/*
 * Registers the invoice-update workflow activity together with its editor display driver, active
 * only when the Summary.ValtaTor.UpdateInvocieTask feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Task.Invoice.Update
{
    [Feature("Summary.ValtaTor.UpdateInvocieTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<UpdateInvoiceInValtaTorTask, UpdateInvoiceInValtaTorTaskDisplay>();
        }
    }
}
