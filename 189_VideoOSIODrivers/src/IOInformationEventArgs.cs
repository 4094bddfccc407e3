using System;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Event arguments for I/O information event.
    /// </summary>
    public class IOInformationEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor that takes an XML string as a parameter.
        /// </summary>
        /// <param name="eventXml">XML string</param>
        public IOInformationEventArgs(string eventXml)
        {
            // The XML is stored exactly as given and is not parsed or checked.
            EventXml = eventXml;
        }
        /// <summary>
        /// XML string passed into constructor
        /// </summary>
        public string EventXml { get; private set; }
    }
}
