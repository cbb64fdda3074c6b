/*
 * Registers the invoice-creation task together with its display driver as a workflow activity,
 * active only while the Summary.ValtaTor.CreateInvoiceTask feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Task.Invoice.Create
{
    [Feature("Summary.ValtaTor.CreateInvoiceTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CreateInvoiceInValtaTorTask, CreateInvoiceInValtaTorTaskDisplay>();
        }
    }
}
