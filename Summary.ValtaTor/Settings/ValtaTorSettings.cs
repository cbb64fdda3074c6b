/*
 * Holds the CRM connection settings, fills them into the options system from the site settings,
 * and lets authorized users edit them in the site settings admin. The options configuration copies
 * the stored section into each options instance it configures. The display driver shows and saves
 * that section under the "ValtaTor" group and reloads the tenant's shell after a save.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;
using OrchardCore.DisplayManagement.Entities;
using OrchardCore.DisplayManagement.Handlers;
using OrchardCore.DisplayManagement.Views;
using OrchardCore.Entities;
using OrchardCore.Environment.Shell;
using OrchardCore.Settings;
using System.Threading.Tasks;

namespace Summary.ValtaTor.Settings
{
    /// <summary>
    /// Stored as a section of the site settings and also bound as options; all four values are
    /// plain strings.
    /// </summary>
    public class ValtaTorSettings
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string UserKey { get; set; }

        public string HostAddress { get; set; }
    }

    public class ValtaTorSettingsConfiguration : IConfigureOptions<ValtaTorSettings>
    {
        private readonly ISiteService _site;

        public ValtaTorSettingsConfiguration(ISiteService site)
        {
            _site = site;
        }

        public void Configure(ValtaTorSettings options)
        {
            // Blocks on the async site lookup because Configure is synchronous; As reads the
            // section stored under this type.
            var settings = _site.GetSiteSettingsAsync().GetAwaiter().GetResult()
                .As<ValtaTorSettings>();

            options.UserName = settings.UserName;
            options.Password = settings.Password;
            options.UserKey = settings.UserKey;
            options.HostAddress = settings.HostAddress;
        }
    }

    public class ValtaTorSettingsDisplayDriver : SectionDisplayDriver<ISite, ValtaTorSettings>
    {
        private readonly IShellHost _host;
        private readonly ShellSettings _shell;
        private readonly IHttpContextAccessor _httpAccessor;
        private readonly IAuthorizationService _authorize;

        public ValtaTorSettingsDisplayDriver(
            IShellHost host,
            ShellSettings shell,
            IHttpContextAccessor httpAccessor,
            IAuthorizationService authorize)
        {
            _host = host;
            _shell = shell;
            _httpAccessor = httpAccessor;
            _authorize = authorize;
        }

        /// <summary>
        /// Returns no editor for users without ValtaTorSettingsPermission, or when there is no
        /// HTTP context.
        /// </summary>
        public async override Task<IDisplayResult> EditAsync(ValtaTorSettings settings, BuildEditorContext context)
        {
            var user = _httpAccessor.HttpContext?.User;
            if (user == null || !await _authorize.AuthorizeAsync(user, Permissions.ValtaTorSettingsPermission))
            {
                return null;
            }


            // Copies the stored values into the editor shape, placed at Content:5 and shown only
            // when the ValtaTor settings group is displayed.
            return Initialize<ValtaTorSettings>("ValtaTorSettings_Edit", model =>
            {
                model.UserName = settings.UserName;
                model.Password = settings.Password;
                model.UserKey = settings.UserKey;
                model.HostAddress = settings.HostAddress;
            }).Location("Content:5").OnGroup("ValtaTor");
        }

        public async override Task<IDisplayResult> UpdateAsync(ValtaTorSettings settings, BuildEditorContext context)
        {
            var user = _httpAccessor.HttpContext?.User;
            // Same permission check as EditAsync, so unauthorized posts change nothing.
            if (user == null || !await _authorize.AuthorizeAsync(user, Permissions.ValtaTorSettingsPermission))
            {
                return null;
            }

            // Only a post for the "ValtaTor" settings group updates these settings; other groups
            // just redisplay the editor.
            if (context.GroupId == "ValtaTor")
            {
                await context.Updater.TryUpdateModelAsync(settings, Prefix);

                // Reloading the tenant's shell makes its services, including options configured
                // from site settings, get built again with the saved values.
                await _host.ReloadShellContextAsync(_shell);
            }

            // The editor is rebuilt from the possibly updated settings, which repeats the
            // permission check.
            return await EditAsync(settings, context);
        }
    }
}
