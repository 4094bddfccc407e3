/*
 * Holds a position's four values and reads and writes them as XML in a way that does not depend on
 * the culture. GetXML writes each value only in an element whose name ends in 2, formatted with
 * en-US. LoadXML prefers those elements and falls back to the unsuffixed elements, parsed with the
 * current thread culture, only when a suffixed element is missing or empty. ToPosition and the
 * copying constructor convert to and from the Position data contract.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    public class PositionStorage : IPositionStorage
    {
        /// <summary>
        /// Fixed en-US culture, so the suffixed elements always use a period as decimal separator,
        /// whatever the machine's settings.
        /// </summary>
        private CultureInfo _cultureInfo;
        public PositionStorage()
        {
            _cultureInfo = new CultureInfo("en-US");
        }

        /// <summary>
        /// Copies the four values; the source must not be null.
        /// </summary>
        public PositionStorage(Position position) : this()
        {
            Latitude = position.Latitude;
            Longitude = position.Longitude;
            Altitude = position.Altitude;
            Angle = position.Angle;
        }

        public virtual double Latitude { get; set; }
        public virtual double Longitude { get; set; }
        public virtual double Altitude { get; set; }
        public virtual double Angle { get; set; }

        /// <summary>
        /// Each of the four values is handled the same way and independently of the others. A value
        /// stays unchanged when neither of its elements yields a number, so a new storage keeps 0
        /// for it.
        /// </summary>
        public virtual void LoadXML(System.Xml.XmlElement node)
        {
            // Example: latitude2 holding 55.5 gives 55.5. If only latitude is present with 55,5
            // and the current culture uses a comma decimal separator, it also gives 55.5, whereas
            // under en-US NumberStyles.Any would read that comma as a group separator and give
            // 555.
            XmlElement innerNode = node["latitude"];
            XmlElement innerNode2 = node["latitude2"]; // Same value, specified in en-US format
            double valueDouble;

            // The unsuffixed element is ignored whenever the suffixed one has content, even when
            // the suffixed text fails to parse; in that case the value is not changed.
            if (innerNode2 != null && innerNode2.HasChildNodes)
            {
                // Load in specific format
                if (Double.TryParse(innerNode2.InnerText, NumberStyles.Any, _cultureInfo, out valueDouble))
                    Latitude = valueDouble;
            }
            else
            {
                // Load in current user's culture format
                if (innerNode != null && innerNode.HasChildNodes && Double.TryParse(innerNode.InnerText, NumberStyles.Any, CultureInfo.CurrentCulture, out valueDouble))
                    Latitude = valueDouble;
            }

            // Longitude, and below it altitude and angle, follow the same precedence as latitude.
            innerNode = node["longitude"];
            innerNode2 = node["longitude2"]; // Same value, specified in en-US format

            if (innerNode2 != null && innerNode2.HasChildNodes)
            {
                // Load in specific format
                if (Double.TryParse(innerNode2.InnerText, NumberStyles.Any, _cultureInfo, out valueDouble))
                    Longitude = valueDouble;
            }
            else
            {
                // Load in current user's culture format
                if (innerNode != null && innerNode.HasChildNodes && Double.TryParse(innerNode.InnerText, NumberStyles.Any, CultureInfo.CurrentCulture, out valueDouble))
                    Longitude = valueDouble;
            }

            innerNode = node["altitude"];
            innerNode2 = node["altitude2"]; // Same value, specified in en-US format

            if (innerNode2 != null && innerNode2.HasChildNodes)
            {
                // Load in specific format
                if (Double.TryParse(innerNode2.InnerText, NumberStyles.Any, _cultureInfo, out valueDouble))
                    Altitude = valueDouble;
            }
            else
            {
                // Load in current user's culture format
                if (innerNode != null && innerNode.HasChildNodes && Double.TryParse(innerNode.InnerText, NumberStyles.Any, CultureInfo.CurrentCulture, out valueDouble))
                    Altitude = valueDouble;
            }

            innerNode = node["angle"];
            innerNode2 = node["angle2"]; // Same value, specified in en-US format

            if (innerNode2 != null && innerNode2.HasChildNodes)
            {
                // Load in specific format
                if (Double.TryParse(innerNode2.InnerText, NumberStyles.Any, _cultureInfo, out valueDouble))
                    Angle = valueDouble;
            }
            else
            {
                // Load in current user's culture format
                if (innerNode != null && innerNode.HasChildNodes && Double.TryParse(innerNode.InnerText, NumberStyles.Any, CultureInfo.CurrentCulture, out valueDouble))
                    Angle = valueDouble;
            }
        }

        /// <summary>
        /// For root name pos with latitude 55.5 and the other values 0, writes a pos element
        /// holding latitude2 55.5, longitude2 0, altitude2 0 and angle2 0. The unsuffixed elements
        /// are never written, so LoadXML reads this output through the suffixed branch.
        /// </summary>
        public virtual string GetXML(string rootName)
        {
            using (var ms = new MemoryStream())
            {
                var xmlWriterSettings = new XmlWriterSettings
                {
                    Encoding = Encoding.UTF8,
                    OmitXmlDeclaration = true
                };

                using (var xTextWriter = XmlWriter.Create(ms, xmlWriterSettings))
                {
                    xTextWriter.WriteStartElement(rootName);
                    {
                        // Save in specific format - easier to read raw
                        xTextWriter.WriteElementString("latitude2", Latitude.ToString(_cultureInfo));
                        xTextWriter.WriteElementString("longitude2", Longitude.ToString(_cultureInfo));
                        xTextWriter.WriteElementString("altitude2", Altitude.ToString(_cultureInfo));
                        xTextWriter.WriteElementString("angle2", Angle.ToString(_cultureInfo));
                    }
                    xTextWriter.WriteEndElement();

                    // Flush before rewinding so the stream holds the complete element when it is
                    // read back.
                    xTextWriter.Flush();

                    ms.Seek(0, SeekOrigin.Begin);
                    return (new StreamReader(ms, Encoding.UTF8).ReadToEnd());
                }
            }
        }

        /// <summary>
        /// Returns a new Position on each call, so changes to it do not reach this storage.
        /// </summary>
        public virtual Position ToPosition()
        {
            return new Position
                   {
                       Latitude = Latitude,
                       Longitude = Longitude,
                       Altitude = Altitude,
                       Angle = Angle
                   };
        }
    }
}
