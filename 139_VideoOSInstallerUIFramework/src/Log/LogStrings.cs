/*
 * Holds fixed English log message templates about starting a service; {0} takes the service name,
 * or the details in the last one, and {1} takes failure details.
 */
using VideoOS.Installer.UI.Framework.Properties;


namespace VideoOS.Installer.UI.Framework.Log
{
    internal static class LogStrings
    {
        public const string IisService_Running = "The service {0} is running.";
        public const string IisService_StartCalled = "Start of the service {0} requested.";
        public const string IisService_CantStart = "The service {0} cannot start. Details: {1}.";
        public const string IisService_CantStartTimeOut = "The service {0} cannot start. Timed out.";
        public const string IisService_ErrorOccured = "Could not start the service. Details: {0}.";
    }
}
