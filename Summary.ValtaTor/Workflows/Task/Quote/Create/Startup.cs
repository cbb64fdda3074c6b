/*
 * When the CreateQuoteTask feature is enabled, registers the create-quote activity and its display
 * driver so the task appears in the workflow editor.
 */
using Summary.ValtaTor.Workflows.Task.Quote.Create;
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.ValtaTor.Workflows.Task.Quote.Create
{
    [Feature("Summary.ValtaTor.CreateQuoteTask")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CreateQuoteInValtaTorTask, CreateQuoteInValtaTorTaskDisplay>();
        }
    }
}
