// Stand-in for OrchardCore (not served by the package registry): the module and feature
// declarations and the Startup base class, written from this module's calls.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace OrchardCore.Modules
{
    /// <summary>
    /// Declares a feature on the assembly (the manifest), or names the feature that a Startup
    /// class belongs to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true)]
    public class FeatureAttribute : Attribute
    {
        public FeatureAttribute()
        {
        }

        public FeatureAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        public string[] Dependencies { get; set; } = Array.Empty<string>();
    }

    /// <summary>
    /// Declares the module itself; it is also the module's main feature.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ModuleAttribute : FeatureAttribute
    {
        public string Version { get; set; }
    }

    /// <summary>
    /// A feature's entry point: the host calls it when the feature is enabled.
    /// </summary>
    public abstract class StartupBase
    {
        public virtual void ConfigureServices(IServiceCollection services)
        {
        }
    }
}
