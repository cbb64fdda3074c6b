// Stand-in for OrchardCore (not served by the package registry): permissions and the check that
// grants a permission through the roles' stereotypes, written from this module's calls.
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using OrchardCore.Security.Permissions;

namespace OrchardCore.Security.Permissions
{
    /// <summary>
    /// A named right; Name is the key that roles are granted by.
    /// </summary>
    public class Permission
    {
        public Permission(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; }

        public string Description { get; }
    }

    /// <summary>
    /// The permissions that a role of this name has by default.
    /// </summary>
    public class PermissionStereotype
    {
        public string Name { get; set; }

        public IEnumerable<Permission> Permissions { get; set; }
    }

    /// <summary>
    /// Declares a module's permissions and the roles that have them by default.
    /// </summary>
    public interface IPermissionProvider
    {
        Task<IEnumerable<Permission>> GetPermissionsAsync();

        IEnumerable<PermissionStereotype> GetDefaultStereotypes();
    }

    /// <summary>
    /// The requirement that the permission check is made of.
    /// </summary>
    public class PermissionRequirement : Microsoft.AspNetCore.Authorization.IAuthorizationRequirement
    {
        public PermissionRequirement(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; }
    }

    /// <summary>
    /// Grants a permission to a user one of whose roles has it in a stereotype of the registered
    /// permission providers.
    /// </summary>
    public class PermissionHandler : Microsoft.AspNetCore.Authorization.AuthorizationHandler<PermissionRequirement>
    {
        private readonly IEnumerable<IPermissionProvider> _providers;

        public PermissionHandler(IEnumerable<IPermissionProvider> providers)
        {
            _providers = providers;
        }

        protected override Task HandleRequirementAsync(Microsoft.AspNetCore.Authorization.AuthorizationHandlerContext context, PermissionRequirement requirement)
        {
            var granted = _providers
                .SelectMany(p => p.GetDefaultStereotypes())
                .Where(s => context.User.IsInRole(s.Name))
                .SelectMany(s => s.Permissions ?? Enumerable.Empty<Permission>())
                .Any(p => p.Name == requirement.Permission.Name);

            if (granted)
            {
                context.Succeed(requirement);
            }

            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.AspNetCore.Authorization
{
    /// <summary>
    /// Checks a permission for a user.
    /// </summary>
    public static class PermissionAuthorizationExtensions
    {
        public static async Task<bool> AuthorizeAsync(this IAuthorizationService service, ClaimsPrincipal user, Permission permission)
        {
            var result = await service.AuthorizeAsync(user, null, new[] { new PermissionRequirement(permission) });
            return result.Succeeded;
        }
    }
}
