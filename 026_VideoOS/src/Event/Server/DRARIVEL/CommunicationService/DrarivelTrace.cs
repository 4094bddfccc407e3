/*
 * MgsCom forwards a caller-supplied source label and text unchanged to the EnvironmentManager log,
 * passing false as the first argument just as the service's routine status messages do.
 */
using VideoOS.Platform;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService
{
    /// <summary>
    /// Class contains static methods for writing trace information to the Event Server log,
    /// </summary>
    internal static class DrarivelTrace
    {
        /// <summary>
        /// Add log entry to the event server log with the specified class.
        /// </summary>
        /// <param name="where">Class information to be specified in the log.</param>
        /// <param name="text">Text to add to the log.</param>
        internal static void MgsCom(string where, string text)
        {
            EnvironmentManager.Instance.Log(false, where, text);
        }
    }
}
