/*
 * Registers ExtractQuoteDetailsTask with its display driver as a workflow activity, and only when
 * the Summary.ValtaTor.ExtractQuoteDetailsTask feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;

using static OrchardCore.Workflows.Helpers.ServiceCollectionExtensions;

namespace Summary.ValtaTor.Workflows.Quote.ExtractDetails
{
    [Feature("Summary.ValtaTor.ExtractQuoteDetailsTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<ExtractQuoteDetailsTask, ExtractQuoteDetailsTaskDisplay>();
        }
    }
}
