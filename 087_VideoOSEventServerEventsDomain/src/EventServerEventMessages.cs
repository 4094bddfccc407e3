namespace VideoOS.EventServer.Events.Domain
{
    /// <summary>
    /// These texts are converter keys. Changing one here without the converter table makes
    /// ConvertToMessageId return Guid.Empty for it.
    /// </summary>
    public class EventServerEventMessages
    {
        /// <summary>
        /// External Event
        /// </summary>
        public const string ExternalEvent = "External Event"; //NOT_INTERNATIONALIZED

        /// <summary>
        /// Enabled
        /// </summary>
        public const string Enabled = "Enabled"; //NOT_INTERNATIONALIZED
        /// <summary>
        /// Disabled
        /// </summary>
        public const string Disabled = "Disabled"; //NOT_INTERNATIONALIZED

        /// <summary>
        /// Server Not Responding
        /// </summary>
        public const string ServerNotResponding = "Server Not Responding"; //NOT_INTERNATIONALIZED
        /// <summary>
        /// Server Responding
        /// </summary>
        public const string ServerResponding = "Server Responding"; //NOT_INTERNATIONALIZED
    }
}
