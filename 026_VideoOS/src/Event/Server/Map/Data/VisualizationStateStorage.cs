/*
 * Holds a visualization string and its timestamp, and converts them to and from an XML fragment
 * and a VisualizationState. GetXML writes the string as CDATA inside <data> and the timestamp as
 * the long from DateTime.ToBinary inside <timestamp>. LoadXML reads both back, so the timestamp's
 * DateTimeKind survives a round trip. The factory creates either an empty instance or one copied
 * from a VisualizationState.
 */
using System;
using System.Globalization;
using System.Xml;
using VideoOS.Event.Server.WebService.Status;

namespace VideoOS.Event.Server.Map.Data
{
    public class VisualizationStateStorage : IVisualizationStateStorage
    {
        private string _visualization;

        private DateTime _timestamp;

        /// <summary>
        /// Set only by the copy constructor. After the parameterless constructor it stays null, and
        /// the number parsing and formatting then use the current culture.
        /// </summary>
        private CultureInfo _cultureInfo;

        public VisualizationStateStorage()
        {
            // A new empty storage is stamped with the local current time and has a null
            // visualization.
            _timestamp = DateTime.Now;
        }

        public VisualizationStateStorage(VisualizationState visualizationState)
        {
            _visualization = visualizationState.Visualization;
            _timestamp = visualizationState.Timestamp;
            _cultureInfo = new CultureInfo("en-US");
        }

        /// <summary>
        /// Replaces both values but keeps the culture chosen at construction.
        /// </summary>
        public virtual void Update(VisualizationState visualizationState)
        {
            _visualization = visualizationState.Visualization;
            _timestamp = visualizationState.Timestamp;
        }

        #region IVisualizationState Members

        public virtual string Visualization
        {
            get
            {
                return _visualization;
            }
            set
            {
                _visualization = value;
            }
        }

        public virtual System.DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
            }
        }

        /// <summary>
        /// Each field changes only when its child element exists and has content. A timestamp that
        /// fails to parse as a long leaves the previous value in place.
        /// </summary>
        public virtual void LoadXML(XmlNode node)
        {
            XmlElement element = node["data"];
            if (element != null && element.HasChildNodes)
            {
                _visualization = element.InnerText;
            }
            element = node["timestamp"];
            if (element != null && element.HasChildNodes &&
                long.TryParse(element.InnerText, NumberStyles.Any, _cultureInfo, out long tempTimestamp))
            {
                // FromBinary reverses the ToBinary encoding that GetXML writes, restoring the
                // DateTimeKind as well.
                _timestamp = System.DateTime.FromBinary(tempTimestamp);
            }
        }

        /// <summary>
        /// Produces
        /// &lt;rootName&gt;&lt;data&gt;…&lt;/data&gt;&lt;timestamp&gt;n&lt;/timestamp&gt;&lt;/rootName&gt;
        /// with no XML declaration. The data element is left out when the visualization is null.
        /// </summary>
        public virtual string GetXML(string rootName)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    writer.WriteStartElement(rootName);

                    if (_visualization != null)
                    {
                        writer.WriteStartElement("data");
                        writer.WriteCData(_visualization);
                        writer.WriteEndElement();
                    }
                    writer.WriteElementString("timestamp", _timestamp.ToBinary().ToString(_cultureInfo));
                    writer.WriteEndElement();
                    writer.Flush();
                    // The writer leaves the stream at its end, so it must be rewound before the
                    // reader can return the text.
                    stream.Seek(0, System.IO.SeekOrigin.Begin);
                    System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);
                    return reader.ReadToEnd();
                }
            }
        }

        public virtual VisualizationState ToVisualizationState()
        {
            return new VisualizationState(Visualization, Timestamp);
        }

        #endregion IVisualizationState Members
    }

    public class VisualizationStateStorageFactory : IVisualizationStateStorageFactory
    {
        #region IVisualizationStateStorageFactory Members

        /// <summary>
        /// Used where an empty storage is needed: null visualization, timestamp of now.
        /// </summary>
        public IVisualizationStateStorage NewObject()
        {
            return new VisualizationStateStorage();
        }

        public IVisualizationStateStorage CopyObject(VisualizationState visualizationState)
        {
            // Copies the state's visualization and timestamp and fixes the number culture to
            // en-US.
            return new VisualizationStateStorage(visualizationState);
        }

        #endregion IVisualizationStateStorageFactory Members
    }
}
