namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Interface used for processing raw driver events.
    /// </summary>
    public interface IEventDataProcessor
    {
        /// <summary>
        /// Process the raw event data.
        /// </summary>
        /// <param name="data">The raw event data buffer.</param>
        void ProcessEventData(byte[] data);
    }

}
