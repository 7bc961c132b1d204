// Stand-in for the host's plug-in API (Resto.Front.Api): only what the plug-in uses.
using System;

namespace Resto.Front.Api.Attributes
{
    /// <summary>
    /// The licence module the host checks before it creates the plug-in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}

namespace Resto.Front.Api.Attributes.JetBrains
{
    public sealed class NotNullAttribute : Attribute
    {
    }
}
