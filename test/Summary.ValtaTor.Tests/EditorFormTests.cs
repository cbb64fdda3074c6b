/*
 * Checks that the person-update task editor and the site settings editor each post back what they
 * show. Each half builds the editor shape from its display driver and renders the Razor view
 * through AspNetCoreForm under the driver's prefix. It then posts that form back through
 * UpdateEditorAsync and compares the shown and saved models as JSON. The host is signed in as
 * Administrator first, because the settings test later in this document shows that a
 * non-administrator gets no settings editor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using OrchardCore.DisplayManagement.Handlers;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Settings;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using Summary.ValtaTor.Settings;
using Summary.ValtaTor.Workflows.Person.Update;
using Xunit;

namespace Summary.ValtaTor.Tests
{
    [Collection(nameof(CrmCollection))]
    public class EditorFormTests
    {
        private readonly CrmFixture _crm;

        public EditorFormTests(CrmFixture crm)
        {
            _crm = crm;
        }

        [Fact]
        public async Task EditorsPostBackWhatTheyShowThroughAspNetCoreModelBinding()
        {
            // The host gets full connection settings aimed at the shared fixture's CRM, so every
            // service the drivers resolve is configured.
            var host = await CrmFixture.HostWithSettingsAsync(new { HostAddress = _crm.Address, CrmFixture.UserName, CrmFixture.Password, CrmFixture.UserKey });
            CrmFixture.SignIn(host, "Administrator");
            using var scope = host.Services.CreateScope();

            var task = scope.ServiceProvider.GetRequiredService<UpdatePersonTask>();
            // A workflow expression and one extra property give the editor non-default values, so
            // a field dropped in the round trip changes the JSON.
            task.LastName = new WorkflowExpression<string>("Last");
            task.ExProperties = new Dictionary<string, string> { ["department"] = "Dept" };
            var taskDriver = scope.ServiceProvider.GetServices<IDisplayDriver<IActivity>>().OfType<UpdatePersonTaskDisplay>().Single();
            // A BuildEditorContext with no form only displays the editor; the cast fails the test
            // if the driver returns anything but one ShapeResult.
            var taskShown = (ShapeResult)await taskDriver.BuildEditorAsync(task, new BuildEditorContext(null));
            // The view is rendered under the driver's Prefix so the input names match what
            // UpdateEditorAsync binds.
            var taskForm = await AspNetCoreForm.RenderAsync("/Views/Items/UpdatePersonTask.Fields.Edit.cshtml", taskShown.Model, taskDriver.Prefix);
            var taskSaved = (ShapeResult)await taskDriver.UpdateEditorAsync(task, new BuildEditorContext(taskForm));
            // Comparing serialized text checks every property without the models needing value
            // equality.
            Assert.Equal(JsonConvert.SerializeObject(taskShown.Model), JsonConvert.SerializeObject(taskSaved.Model));

            var site = await scope.ServiceProvider.GetRequiredService<ISiteService>().GetSiteSettingsAsync();
            var settingsDriver = scope.ServiceProvider.GetServices<IDisplayDriver<ISite>>().OfType<ValtaTorSettingsDisplayDriver>().Single();
            // "ValtaTor" is passed both times because the settings driver builds and saves only
            // for its own group, as the "General" save in SettingsTests shows.
            var settingsShown = (ShapeResult)await settingsDriver.BuildEditorAsync(site, new BuildEditorContext(null, "ValtaTor"));
            var settingsForm = await AspNetCoreForm.RenderAsync("/Views/ValtaTorSettings.Edit.cshtml", settingsShown.Model, settingsDriver.Prefix);
            var settingsSaved = (ShapeResult)await settingsDriver.UpdateEditorAsync(site, new BuildEditorContext(settingsForm, "ValtaTor"));
            Assert.Equal(JsonConvert.SerializeObject(settingsShown.Model), JsonConvert.SerializeObject(settingsSaved.Model));
        }
    }
}
