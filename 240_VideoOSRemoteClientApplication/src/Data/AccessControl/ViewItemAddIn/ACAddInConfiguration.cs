using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.ViewItemAddIn
{
    /// <summary>
    /// Class that handles serialization/deserialization for the Access Control specific view item add in configurations.
    /// </summary>
    class ACAddInConfiguration
    {
        /// <summary>
        /// Event source connected to an access control door
        /// </summary>
        public Guid DoorId { get; set; }

        /// <summary>
        /// List event sources
        /// </summary>
        public List<Guid> SourceIds { get; set; }

        /// <summary>
        /// List of event categories to filter on
        /// </summary>
        public List<Guid> EventCategoryIds { get; set; }

        /// <summary>
        /// List of event types to filter on
        /// </summary>
        public List<Guid> EventTypeIds { get; set; }

        /// <summary>
        /// List of request types to filter on
        /// </summary>
        public List<Guid> CommandTypeIds { get; set; }

        /// <summary>
        /// Reverse event list order, true - newest events first, false - oldest events first, default value is false
        /// </summary>
        public bool ReverseListOrder { get; set; }

        /// <summary>
        /// Access Control View Item AddIn configuration constructor
        /// </summary>
        public ACAddInConfiguration()
        {
            // A null list makes Serialize omit its attribute, while an empty list is written as an
            // empty attribute. EventTypeIds therefore round-trips as an empty list.
            DoorId = Guid.Empty;
            SourceIds = null;
            EventCategoryIds = null;
            EventTypeIds = new List<Guid>();
            CommandTypeIds = null;
            ReverseListOrder = false;
        }

        /// <summary>
        /// Access Control View Item AddIn configuration constructor that initializes the constructor from the serialized string
        /// </summary>
        /// <param name="serializedString">Serialized configuration</param>
        public ACAddInConfiguration(string serializedString)
        {
            // This constructor does not run the default one. Any attribute missing from the XML
            // leaves its property at the type default: Guid.Empty, null lists and false.
            // EventTypeIds then ends up null, not empty.
            XmlDocument configurationXmlDoc = new XmlDocument();
            // Turns off resolving of external resources such as DTDs referenced by the input.
            configurationXmlDoc.XmlResolver = null;
            // Malformed XML throws an XmlException and no object is created.
            configurationXmlDoc.LoadXml(serializedString);

            XmlAttribute attribute = configurationXmlDoc.DocumentElement.Attributes["DoorId"];
            if (attribute != null)
            {
                // A value that is not a GUID throws a FormatException.
                DoorId = Guid.Parse(attribute.InnerText);
            }

            attribute = configurationXmlDoc.DocumentElement.Attributes["SourceIds"];
            if (attribute != null)
            {
                SourceIds = new List<Guid>();
                // RemoveEmptyEntries makes "" produce an empty list and ignores stray separators.
                // "a;;b;" yields two entries.
                string[] guidStringArray = attribute.InnerText.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string guidString in guidStringArray)
                {
                    SourceIds.Add(Guid.Parse(guidString));
                }
            }

            attribute = configurationXmlDoc.DocumentElement.Attributes["EventCategoryIds"];
            if (attribute != null)
            {
                EventCategoryIds = new List<Guid>();
                string[] guidStringArray = attribute.InnerText.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string guidString in guidStringArray)
                {
                    EventCategoryIds.Add(Guid.Parse(guidString));
                }
            }

            attribute = configurationXmlDoc.DocumentElement.Attributes["EventTypeIds"];
            if (attribute != null)
            {
                EventTypeIds = new List<Guid>();
                string[] guidStringArray = attribute.InnerText.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string guidString in guidStringArray)
                {
                    EventTypeIds.Add(Guid.Parse(guidString));
                }
            }

            attribute = configurationXmlDoc.DocumentElement.Attributes["CommandTypeIds"];
            if (attribute != null)
            {
                CommandTypeIds = new List<Guid>();
                string[] guidStringArray = attribute.InnerText.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string guidString in guidStringArray)
                {
                    CommandTypeIds.Add(Guid.Parse(guidString));
                }
            }

            attribute = configurationXmlDoc.DocumentElement.Attributes["ReverseListOrder"];
            if (attribute != null)
            {
                // bool.Parse ignores case, so it reads the "True"/"False" text written by
                // bool.ToString.
                ReverseListOrder = bool.Parse(attribute.InnerText);
            }
        }

        /// <summary>
        /// Serialize Access Control View Item AddIn configuration
        /// </summary>
        /// <returns>Serialized configuration string</returns>
        public string Serialize()
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new XmlTextWriter(stream, Encoding.UTF8))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("configuration");

                    // DoorId is always written, even when it is Guid.Empty, so a reload restores
                    // it explicitly.
                    writer.WriteAttributeString("DoorId", DoorId.ToString());
                    // Join relies on Guid.ToString, which gives the hyphenated form that
                    // Guid.Parse reads back.
                    if (SourceIds != null) writer.WriteAttributeString("SourceIds", string.Join(";", SourceIds));
                    if (EventCategoryIds != null) writer.WriteAttributeString("EventCategoryIds", string.Join(";", EventCategoryIds));
                    if (EventTypeIds != null) writer.WriteAttributeString("EventTypeIds", string.Join(";", EventTypeIds));
                    if (CommandTypeIds != null) writer.WriteAttributeString("CommandTypeIds", string.Join(";", CommandTypeIds));
                    writer.WriteAttributeString("ReverseListOrder", ReverseListOrder.ToString());

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // Flush pushes the buffered output into the stream before it is rewound and
                    // read.
                    writer.Flush();

                    // The writer produced UTF-8 bytes. Loading them back into an XmlDocument gives
                    // the caller the whole document as a string through OuterXml.
                    stream.Position = 0;
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.Load(stream);

                    return xmlDocument.OuterXml;
                }
            }
        }
    }
}
