namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Interface to be implemented by the DevicePack. It needs to be implemented to allow new
    /// plugin drivers to query the installed version.
    /// </summary>
    public interface IDevicePackInfo
    {
        /// <summary>
        /// Returns the installed version, if no driver was installed at the time it should return a version with all zero's. If the 
        /// information for some reason can't be found it should return the version in the file version.
        /// </summary>
        /// <returns>Device Pack version.</returns>
        string InstalledVersion();
    }
}
