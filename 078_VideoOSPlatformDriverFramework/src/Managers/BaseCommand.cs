namespace VideoOS.Platform.DriverFramework.Managers
{
    /// <summary>
    /// This class must be overridden by all driver implementions. It progides a way to present 
    /// driver command directly to a driver's clients.
    /// </summary>
    public abstract class BaseCommand
    {
        /// <summary>
        /// Execution of a command on a device.
        /// </summary>
        public abstract string Execute(string deviceId, string parameter);
    }
}
