using System.Diagnostics;

namespace VideoOS.IO.Drivers.Utility
{
    /// <summary>
    /// This interface describes a service that is able to restart a specified process.
    /// </summary>
    public interface IProcessStarterService
    {
        /// <summary>
        /// Starts the process and maintains the state of that process until a successfull communication has occured. Once the process is alive and communication has succeded the process handle is returned.
        /// </summary>
        /// <returns>A <see cref="Process"/> object representing the started process.</returns>
        Process Start();
    }
}
