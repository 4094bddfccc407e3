namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Defines methods responsible for parsing event data.
    /// </summary>
    public interface IEventDataProcessor
    {
        /// <summary>
        /// Processes the xml string containing the event data.
        /// </summary>
        void ProcessEventData(string eventXmlFragment);
    }
}
