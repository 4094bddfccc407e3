using System;

namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Interface used to parse event data to XML and to find the source of the event.
    /// *Note* All methods should be thread safe.
    /// </summary>
    public interface IDriverEventParser : IDisposable
    {
        /// <summary>
        /// Open the parser for use.
        /// </summary>
        /// <returns>true if the parser is opened successfully, otherwise false.</returns>
        bool Open();

        /// <summary>
        /// Close the parser.
        /// </summary>
        void Close();

        /// <summary>
        /// Is the parser opened.
        /// </summary>
        /// <returns>true if the parser is open otherwise false.</returns>
        bool IsOpen { get; }

        /// <summary>
        /// Parse the event buffer and return the XML representation.
        /// </summary>
        /// <remarks>
        /// *Warning* Should be thread safe - could be called on two different threads at the same time.
        /// </remarks>
        /// <param name="data">The event data to parse.</param>
        /// <param name="eventXml">The event as XML formatted string according to the vendor event.xsd file, XML returned if this method returns true.</param>
        /// <returns>true if the event was parsed successfully, otherwise false.</returns>
        bool ParseData(byte[] data, out string eventXml);

        /// <summary>
        /// Extract the parent device's source type and source id from the event.
        /// </summary>
        /// <remarks>
        /// *Warning* Should be thread safe - could be called on two different threads at the same time.
        /// </remarks>
        /// <param name="eventXml">The xml formatted event.</param>
        /// <param name="sourceType">The returned source type must be one of: C - camera, I - input, O - output, M - microphone, S - speaker. Or empty if sourceId is not found.</param>
        /// <param name="sourceId">The returned source id is the id of the source in the configuration or empty if no id is found.</param>
        /// <returns>true if the source information was returned, false otherwise</returns>
        bool ParseSourceInformation(string eventXml, out string sourceType, out string sourceId);
    }

}
