namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Information about the driver package
    /// </summary>
    public class DevicePackInfo : IDevicePackInfo
    {

        /// <summary>
        /// Get the version of this driver package
        /// </summary>
        public string InstalledVersion()
        {
            // Reads the 64-bit registry view and gives "Unknown" when the value is missing; a
            // value that is not a string gives null.
            return (Microsoft.Win32.RegistryEx.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\DeviceDrivers", "VersionC", "Unknown", false) as string);
        }
    }
}
