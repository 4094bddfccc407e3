#if NETFRAMEWORK
using System;

namespace VideoOS.Common.EnvironmentServices
{
    /// <summary>
    /// .NET Framework has no System.Runtime.Versioning.SupportedOSPlatformAttribute; on net48 this
    /// one carries the platform name of the same annotations. net8.0 uses the framework's own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct |
        AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Constructor | AttributeTargets.Method |
        AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event, AllowMultiple = true, Inherited = false)]
    internal sealed class SupportedOSPlatformAttribute : OSPlatformAttribute
    {
        public SupportedOSPlatformAttribute(string platformName) : base(platformName)
        {
        }
    }
}
#endif
