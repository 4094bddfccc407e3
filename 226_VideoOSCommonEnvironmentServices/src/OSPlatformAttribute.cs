/*
 * Base attribute that records a platform name; its private protected constructor limits subclasses
 * to this assembly.
 */
using System;

namespace VideoOS.Common.EnvironmentServices
{
    internal abstract class OSPlatformAttribute : Attribute
    {
        private protected OSPlatformAttribute(string platformName)
        {
            PlatformName = platformName;
        }

        public string PlatformName { get; }
    }
}
