/*
 * Declares the single permission that guards the module's settings and grants it by default to the
 * Administrator role.
 */
using OrchardCore.Security.Permissions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Summary.ValtaTor
{
    public class Permissions : IPermissionProvider
    {

        public Task<IEnumerable<Permission>> GetPermissionsAsync()
        {
            return Task.FromResult(new[]
            {
                ValtaTorSettingsPermission
            }.AsEnumerable());
        }

        /// <summary>
        /// The Administrator role receives the permission without being assigned it by hand.
        /// </summary>
        public IEnumerable<PermissionStereotype> GetDefaultStereotypes()
        {
            return new[]
            {
                new PermissionStereotype
                {
                    Name = "Administrator",
                    Permissions = new[]
                    {
                        ValtaTorSettingsPermission
                    }
                }
            };
        }

        /// <summary>
        /// It is static, so AdminMenu can reference it on the menu item without an instance; the
        /// first argument is the name that identifies the permission.
        /// </summary>
        public static readonly Permission ValtaTorSettingsPermission = new Permission("ValtaTorSettingsPermission", "ValtaTor Permissions");
    }
}
