/*
 * Registers the module's HTTP client, CRM services, admin menu, permissions and settings plumbing
 * for the Summary.ValtaTor feature.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using OrchardCore.Workflows;
using Summary.ValtaTor.Services;
using Summary.ValtaTor.Settings;
using OrchardCore.DisplayManagement.Handlers;
using OrchardCore.Modules;
using OrchardCore.Navigation;
using OrchardCore.Security.Permissions;
using OrchardCore.Settings;

namespace Summary.ValtaTor
{
    [Feature("Summary.ValtaTor")]
    public class Startup : StartupBase
    {
        /// <summary>
        /// Each service is scoped, so one instance is shared within one DI scope, and workflow
        /// tasks receive the implementations through constructor injection.
        /// </summary>
        public override void ConfigureServices(IServiceCollection services)
        {
            
            //Services
            services.AddScoped<HttpRequestClient>();
            services.AddScoped<ICashflowService, CashflowService>();
            services.AddScoped<IFormService,FormService>();
            services.AddScoped<IPotentialsService, PotentialsService>();
            services.AddScoped<IInvoiceService, InvoiceService>();
            services.AddScoped<IQuoteService, QuoteService>();
            services.AddScoped<IPersonService, PersonService>();
            // AdminMenu and Permissions are registered under Orchard's interfaces, so the
            // framework picks them up alongside the providers of other modules.
            services.AddScoped<INavigationProvider, AdminMenu>();
            services.AddScoped<IProductService, ProductService>();
            services.AddScoped<IPermissionProvider, Permissions>();
            services.AddScoped<ICrmObjectService, CrmObjectService>();
            services.AddScoped<IValtaTorClient, ValtaTorClient>();
            services.AddScoped<IOrganizationService, OrganizationService>();


            // Adds the ValtaTor editor to the site settings screen that the admin menu entry
            // opens.
            services.AddScoped<IDisplayDriver<ISite>, ValtaTorSettingsDisplayDriver>();
            // Binds ValtaTorSettings from the stored site settings when the options are
            // requested.
            services.AddTransient<IConfigureOptions<ValtaTorSettings>, ValtaTorSettingsConfiguration>();
        }
    }
}
