/*
 * Holds a visualization string and a timestamp and moves them between the VisualizationState DTO
 * and a small XML fragment. GetXML writes
 * <root><data><![CDATA[text]]></data><timestamp>n</timestamp></root>, where n is DateTime.ToBinary
 * as a decimal number. LoadXML reads that shape back. The factory creates either an empty instance
 * stamped with the current local time or a copy of a DTO.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.EventServer.Maps.Domain.Dto;

namespace VideoOS.EventServer.Maps.Domain.Status
{
    public class VisualizationStateStorage : IVisualizationStateStorage
    {
        private string _visualization;
        private DateTime _timestamp;
        /// <summary>
        /// This field is set only by the DTO constructor. After the parameterless constructor it
        /// stays null, and number parsing and formatting then fall back to the current thread
        /// culture.
        /// </summary>
        private CultureInfo _cultureInfo;

        public VisualizationStateStorage()
        {
            // A new instance has no visualization and is stamped with the local time at creation.
            _timestamp = DateTime.Now;
        }

        public VisualizationStateStorage(VisualizationState visualizationState)
        {
            _visualization = visualizationState.Visualization;
            _timestamp = visualizationState.Timestamp;
            // A fixed culture keeps the timestamp number's format independent of the server's
            // regional settings.
            _cultureInfo = new CultureInfo("en-US");
        }

        /// <summary>
        /// Update copies the values but leaves the culture as it is.
        /// </summary>
        public virtual void Update(VisualizationState visualizationState)
        {
            _visualization = visualizationState.Visualization;
            _timestamp = visualizationState.Timestamp;
        }

        public virtual string Visualization
        {
            get { return _visualization; }
            set { _visualization = value; }
        }

        public virtual DateTime Timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        /// <summary>
        /// A missing or empty data or timestamp element leaves that field unchanged, as does a
        /// timestamp that fails to parse; no exception is raised.
        /// </summary>
        public virtual void LoadXML(XmlNode node)
        {
            var dat = node["data"];
            if (dat != null && dat.HasChildNodes)
                _visualization = dat.InnerText;
            var ts = node["timestamp"];
            long b;
            if (ts != null && ts.HasChildNodes && long.TryParse(ts.InnerText, NumberStyles.Any, _cultureInfo, out b))
                _timestamp = DateTime.FromBinary(b);
        }

        public virtual string GetXML(string rootName)
        {
            using (var ms = new MemoryStream())
            {
                var xs = new XmlWriterSettings();
                xs.Encoding = Encoding.UTF8;
                xs.OmitXmlDeclaration = true;
                using (var xsw = XmlWriter.Create(ms, xs))
                {
                    xsw.WriteStartElement(rootName);
                    // A null visualization omits the data element entirely, so a later LoadXML of
                    // this output keeps its previous visualization.
                    if (_visualization != null)
                    {
                        xsw.WriteStartElement("data");
                        xsw.WriteCData(_visualization);
                        xsw.WriteEndElement();
                    }
                    xsw.WriteElementString("timestamp",_timestamp.ToBinary().ToString(_cultureInfo));
                    xsw.WriteEndElement();
                    // Flush pushes the buffered XML into the stream before it is rewound and read
                    // back as a string.
                    xsw.Flush();

                    ms.Seek(0, SeekOrigin.Begin);

                    var sr = new StreamReader(ms, Encoding.UTF8);
                    return sr.ReadToEnd();
                }
            }
        }

        public virtual VisualizationState ToVisualizationState()
        {
            return new VisualizationState(Visualization, Timestamp);
        }
    }

    /// <summary>
    /// NewObject gives an empty instance; CopyObject gives one filled from a DTO.
    /// </summary>
    public class VisualizationStateStorageFactory : IVisualizationStateStorageFactory
    {
        public IVisualizationStateStorage NewObject()
        {
            return new VisualizationStateStorage();
        }

        public IVisualizationStateStorage CopyObject(VisualizationState visualizationState)
        {
            return new VisualizationStateStorage(visualizationState);
        }
    }
}
