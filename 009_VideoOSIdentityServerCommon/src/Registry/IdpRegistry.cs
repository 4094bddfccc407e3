/*
 * Reports whether external identity providers are enabled by reading one machine-wide registry
 * value, which counts as false when absent.
 */
using Microsoft.Win32;

using System;
using System.Globalization;

namespace VideoOS.IdentityServer.Common.Registry
{
    public static class IdpRegistry
    {
        private const string RegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Calbevia\IDP";

        private const string IsExternalIDPSupportedString = "IsExternalIDPSupported";

        private const int DefaultFalseValue = 0;

        /// <summary>
        /// Any nonzero number reads as true. A missing key makes GetValue return null, so the ??
        /// falls back to 0, which reads as false.
        /// </summary>
        public static bool IsExternalIDPSupported => Convert.ToBoolean(Microsoft.Win32.Registry.GetValue(RegKey, IsExternalIDPSupportedString, DefaultFalseValue) ?? DefaultFalseValue, CultureInfo.InvariantCulture);
    }
}
