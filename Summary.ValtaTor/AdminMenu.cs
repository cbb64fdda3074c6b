/*
 * Adds one entry under Configuration > Settings in the admin menu. The entry opens the site
 * settings editor for the "ValtaTor" group and is shown only to users who hold the module's
 * settings permission.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using OrchardCore.Navigation;

namespace Summary.ValtaTor
{
    public class AdminMenu : INavigationProvider
    {
        private readonly IStringLocalizer<AdminMenu> T;
        public AdminMenu(IStringLocalizer<AdminMenu> t)
        {
            T = t;
        }

        public Task BuildNavigationAsync(string name, NavigationBuilder builder)
        {
            // Menus other than the admin menu are left untouched, and the name comparison ignores
            // case.
            if (!string.Equals(name, "admin", StringComparison.OrdinalIgnoreCase))
                return Task.CompletedTask;

            builder.Add(T["Configuration"], configuration => configuration.Add(T["Settings"], settings => settings.Add(T["پارس ویتایگر"], T["ValtaTor"], itemBuilder => itemBuilder.Action("Index", "Admin", new { area = "OrchardCore.Settings", groupId = "ValtaTor" })
                    .Permission(Permissions.ValtaTorSettingsPermission)
                    .LocalNav()
               )));

            return Task.CompletedTask;
        }
    }
}
