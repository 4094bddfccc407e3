using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Calbevia.AxWrapper.ImageServer
{
    /// <summary>
    /// Status report from the server: a timestamp plus status items keyed by their id.
    /// </summary>
    [DataContract(Name = "livepackage")]
    public class LivePackage
        : IXmlSerializable, IExtensibleDataObject
    {
        private const string CLASS_LOGPREFIX = "[ImageServer.LivePackage] ";

        public LivePackage()
        {
            this.StatusItems = new Dictionary<int, StatusItem>();
        }

        #region Public Properties

        [DataMember(Name = "statustime")]
        public long StatusTime { get; set; }

        [DataMember(Name = "statusitems")]
        public IDictionary<int, StatusItem> StatusItems { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public Methods And Operators

        /// <summary>
        /// Parses count bytes starting at index; the buffer is wrapped read-only and isn't copied.
        /// </summary>
        public static LivePackage CreateFromXml(byte[] buffer, int index, int count)
        {
            if (Log.Verbose) { Log.WriteLine("[ImageServer.LivePackage] CreateFromXml: Reading XML data..."); }

            // NOTE: This method creates a new XML reader and throws it away when the work is done.
            // Any uncaught exception could be very bad.
            var settings = Defaults.BuildCorporateXmlReaderSettings();
            using (var stream = new MemoryStream(buffer, index, count, false))
            {
                using (var reader = XmlReader.Create(stream, settings))
                {
                    var package = new LivePackage();
                    package.ReadXml(reader);
                    return package;
                }
            }
        }

        /// <summary>This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the XmlSchemaProviderAttribute to the class.</summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Expects the layout livepackage > status > (statustime, statusitem...), and skips any
            // other child of status.
            reader.ReadStartElement("livepackage");

            // Status.
            reader.ReadStartElement("status");
            {
                // Ensure we have a dictionary to fill.
                if (this.StatusItems == null)
                {
                    // A caller may have set StatusItems to null, so it is recreated before
                    // filling.
                    this.StatusItems = new Dictionary<int, StatusItem>();
                }

                var statusDepth = reader.Depth;
                // The loop keeps going while the reader is inside status; each case has to move
                // the reader forward, or the loop never ends.
                while (reader.Depth >= statusDepth)
                {
                    switch (reader.LocalName)
                    {
                        case "statustime":
                            this.StatusTime = Int64.Parse(reader.ReadElementString());
                            break;
                        case "statusitem":
                            var statusItem = XmlHelper.ReadXml<StatusItem>(reader);
                            // When an id repeats, the later item replaces the earlier one.
                            this.StatusItems[statusItem.Id] = statusItem;
                            break;
                        default:
                            reader.Skip();
                            break;
                    }
                }
            }
            // Closes status, and the next call closes livepackage.
            reader.ReadEndElement();

            // Read past the end of this element.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("livepackage");

            writer.WriteStartElement("status");
            {
                writer.WriteElementString("statustime", this.StatusTime.ToString());
                this.WriteStatusItems(writer);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        private void WriteStatusItems(XmlWriter writer)
        {
            // A null dictionary writes a status element that holds only statustime.
            if (this.StatusItems == null) { return; }

            foreach (var item in this.StatusItems.Values)
            {
                item.WriteXml(writer);
            }
        }

        #endregion
    }
}
