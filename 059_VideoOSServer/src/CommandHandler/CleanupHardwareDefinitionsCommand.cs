using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Internal command to cleanup hardwareDefinitions
    /// </summary>
    internal sealed class CleanupHardwareDefinitionsCommand : CommandBase
    {        
        /// <summary>
        /// Marker command with no payload; it only selects the cleanup handler.
        /// </summary>
        public CleanupHardwareDefinitionsCommand() 
        { 
        }
    }
}
