// Stand-in for OrchardCore (not served by the package registry): site settings kept in memory,
// entities with typed sections, the shell and the database accessor, written from this module's
// calls.
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace OrchardCore.Entities
{
    /// <summary>
    /// An object that carries typed sections, stored by type name.
    /// </summary>
    public interface IEntity
    {
        JObject Properties { get; }
    }

    public static class EntityExtensions
    {
        /// <summary>
        /// The section stored under the type's name, or a new one when there is none.
        /// </summary>
        public static T As<T>(this IEntity entity) where T : new()
        {
            var section = entity.Properties[typeof(T).Name];
            return section == null ? new T() : section.ToObject<T>();
        }

        public static IEntity Put<T>(this IEntity entity, T section)
        {
            entity.Properties[typeof(T).Name] = JObject.FromObject(section);
            return entity;
        }
    }
}

namespace OrchardCore.Settings
{
    using OrchardCore.Entities;

    /// <summary>
    /// The site's settings.
    /// </summary>
    public interface ISite : IEntity
    {
    }

    public class SiteSettings : ISite
    {
        public JObject Properties { get; set; } = new JObject();
    }

    public interface ISiteService
    {
        Task<ISite> GetSiteSettingsAsync();

        Task UpdateSiteSettingsAsync(ISite site);
    }

    /// <summary>
    /// Keeps the site settings in memory; each read gets its own copy.
    /// </summary>
    public class SiteService : ISiteService
    {
        private JObject _properties = new JObject();

        public Task<ISite> GetSiteSettingsAsync()
        {
            return Task.FromResult<ISite>(new SiteSettings { Properties = (JObject)_properties.DeepClone() });
        }

        public Task UpdateSiteSettingsAsync(ISite site)
        {
            _properties = (JObject)site.Properties.DeepClone();
            return Task.CompletedTask;
        }
    }
}

namespace OrchardCore.Environment.Shell
{
    /// <summary>
    /// The tenant whose services a shell holds.
    /// </summary>
    public class ShellSettings
    {
    }

    public interface IShellHost
    {
        /// <summary>
        /// Builds the tenant's services anew, so that options read from settings are read again.
        /// </summary>
        Task ReloadShellContextAsync(ShellSettings settings);
    }
}

namespace OrchardCore.Data
{
    /// <summary>
    /// Opens connections to the tenant's database.
    /// </summary>
    public interface IDbConnectionAccessor
    {
    }

    /// <summary>
    /// This host runs with no database, so no connection can be opened.
    /// </summary>
    public class NoDbConnectionAccessor : IDbConnectionAccessor
    {
    }
}
