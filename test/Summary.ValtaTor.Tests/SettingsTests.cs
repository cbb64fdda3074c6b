/*
 * Checks the site settings for the CRM connection. It confirms that an administrator can save them
 * through the settings editor and that the services then use them. It also confirms that a user
 * without the permission, or a save under another group, leaves them unset, and that the admin
 * menu offers the page. The first two tests start from a fresh ShellHost with empty settings,
 * while the menu test uses the shared fixture's host.
 */
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Environment.Shell;
using OrchardCore.Navigation;
using Summary.ValtaTor.Services;
using Summary.ValtaTor.Settings;
using Xunit;

namespace Summary.ValtaTor.Tests
{
    [Collection(nameof(CrmCollection))]
    public class SettingsTests
    {
        private readonly CrmFixture _crm;

        public SettingsTests(CrmFixture crm)
        {
            _crm = crm;
        }

        private JObject Values()
        {
            // These are the four connection values the settings editor binds, aimed at the shared
            // CRM.
            return JObject.FromObject(new { HostAddress = _crm.Address, CrmFixture.UserName, CrmFixture.Password, CrmFixture.UserKey });
        }

        private static ValtaTorSettings Settings(ShellHost host)
        {
            using var scope = host.Services.CreateScope();
            // The settings are read as bound options from a new scope, after whatever save came
            // before.
            return scope.ServiceProvider.GetRequiredService<IOptions<ValtaTorSettings>>().Value;
        }

        [Fact]
        public async Task SavedByAnAdministratorTheSettingsReachTheCrmThroughTheServices()
        {
            var host = new ShellHost(typeof(Startup).Assembly);
            CrmFixture.SignIn(host, "Administrator");

            // The group id matches the driver's group, so the editor saves.
            var results = await host.UpdateSiteSettingsAsync(Values(), "ValtaTor");

            // The single result is the settings editor shape, whose model carries the saved
            // address.
            var editor = Assert.IsType<ShapeResult>(Assert.Single(results));
            Assert.Equal("ValtaTorSettings_Edit", editor.ShapeType);
            Assert.Equal("ValtaTor", editor.GroupId);
            Assert.Equal(_crm.Address, ((ValtaTorSettings)editor.Model).HostAddress);
            _crm.Store.Create("Accounts", new System.Text.Json.Nodes.JsonObject { ["accountname"] = "Settings Co" });
            using var scope = host.Services.CreateScope();
            // The search finds the new account, which shows the services now reach the CRM at the
            // saved address.
            Assert.True(await scope.ServiceProvider.GetRequiredService<IOrganizationService>().IsExistAsync("accountname", "Settings Co"));
        }

        [Fact]
        public async Task TheEditorIsRefusedWithoutThePermissionAndSavesOnlyForItsGroup()
        {
            var host = new ShellHost(typeof(Startup).Assembly);
            CrmFixture.SignIn(host, "Editor");
            // A signed-in Editor gets a null result and nothing is saved.
            Assert.Null(Assert.Single(await host.UpdateSiteSettingsAsync(Values(), "ValtaTor")));
            Assert.Null(Settings(host).HostAddress);

            CrmFixture.SignIn(host, "Administrator");
            // An administrator saving under General gets a result, but HostAddress stays null
            // because the driver saves only for its own group.
            Assert.NotNull(Assert.Single(await host.UpdateSiteSettingsAsync(Values(), "General")));
            Assert.Null(Settings(host).HostAddress);
        }

        [Fact]
        public async Task TheAdminMenuOffersThePageUnderConfigurationSettingsWithThePermission()
        {
            using var scope = _crm.Host.Services.CreateScope();
            var provider = scope.ServiceProvider.GetServices<INavigationProvider>().OfType<AdminMenu>().Single();

            var other = new NavigationBuilder();
            // A menu other than admin gets no entries.
            await provider.BuildNavigationAsync("main", other);
            Assert.Empty(other.Build());

            var builder = new NavigationBuilder();
            await provider.BuildNavigationAsync("admin", builder);
            // The admin menu has one Configuration entry holding one Settings entry with one page;
            // that page is positioned and routed by the group id, requires the settings
            // permission, and is local navigation.
            var configuration = Assert.Single(builder.Build());
            Assert.Equal("Configuration", configuration.Text.Name);
            var settings = Assert.Single(configuration.Items);
            Assert.Equal("Settings", settings.Text.Name);
            var page = Assert.Single(settings.Items);
            Assert.Equal("ValtaTor", page.Position);
            Assert.Same(Permissions.ValtaTorSettingsPermission, Assert.Single(page.Permissions));
            Assert.Equal("ValtaTor", JObject.FromObject(page.RouteValues)["groupId"]);
            Assert.True(page.LocalNav);
        }
    }
}
