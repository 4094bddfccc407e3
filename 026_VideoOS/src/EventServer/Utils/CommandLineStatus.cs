using System.ServiceProcess;

namespace VideoOS.EventServer.Utils
{
    /// <summary>
    /// Status on input
    /// </summary>
    public enum CommandLineStatus
    {
        /// <summary>
        /// All input were empty, nothing found for the possible keys.
        /// </summary>
        Empty,

        /// <summary>
        /// Register as service
        /// </summary>
        Register,

        /// <summary>
        /// Unregister as service
        /// </summary>
        UnRegister,

        /// <summary>
        /// Unknown input, but there are input
        /// </summary>
        Other
    }
}
