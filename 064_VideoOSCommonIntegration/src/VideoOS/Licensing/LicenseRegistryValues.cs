/*
 * Exposes the name of the registry value holding the license code as a shared constant.
 */
namespace VideoOS.Licensing
{
    public static class LicenseRegistryValues
    {
        /// <summary>
        /// Callers compile this const string into their own code, so changing it means rebuilding
        /// them.
        /// </summary>
        public const string SLCValueName = "SLC";
    }
}
