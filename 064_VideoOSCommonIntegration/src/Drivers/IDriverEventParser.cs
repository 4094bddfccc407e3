using System;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Parses the event data that a device sends (over TCP or SMTP) into event XML and finds the
    /// source of the event. All methods may be called on several threads at once.
    /// </summary>
    public interface IDriverEventParser : IDisposable
    {
        /// <summary>Opens the parser; false when it cannot be opened.</summary>
        bool Open();

        void Close();

        bool IsOpen { get; }

        /// <summary>Parses the event data into the event result XML.</summary>
        bool ParseData(byte[] data, out string eventResultXml);

        /// <summary>
        /// Splits an event result into the event XML fragment, the continue action ("true", "false"
        /// or "save") and the path to save to.
        /// </summary>
        bool ParseEventResult(string eventResultXml, out string eventXmlFragment, out string continueAction, out string savePath);

        /// <summary>Reads the source type, source id and event id of an event XML fragment.</summary>
        bool ParseEventXmlFragmentInformation(string eventXmlFragment, out string sourceType, out string sourceId, out string eventId);
    }

    /// <summary>
    /// Creates the event parsers of a driver; the recorder creates it from the assembly and class
    /// that the driver's definition names.
    /// </summary>
    public interface IDriverEventParserFactory
    {
        IDriverEventParser CreateInstance();
    }
}
