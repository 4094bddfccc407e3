/*
 * Holds one patrol step, a preset key plus a wait time, and moves it to and from XML. LoadXml
 * reads the PresetKey and WaitTime children of a given node, ToXml writes the same two elements
 * inside a StartPosition element, and Validate rejects a negative wait time, which neither of the
 * other methods checks.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace VideoOS.Management.Common
{
    internal class PatrollingPosition
    {
        /// <summary>
        /// Created up front so Preset is never null and LoadXml can set its Key directly.
        /// </summary>
        private PatrollingPreset _preset = new PatrollingPreset();
        private TimeSpan _waitTime;

        public PatrollingPreset Preset
        {
            get
            {
                return _preset;
            }
        }

        public TimeSpan WaitTime
        {
            get
            {
                return _waitTime;
            }
            set
            {
                _waitTime = value;
            }
        }

        internal void LoadXml(XmlNode positionNode)
        {
            _preset.Key = positionNode.SelectSingleNode("PresetKey").InnerText;
            // WaitTime is whole milliseconds, so "1500" becomes 1.5 seconds. A missing element
            // makes SelectSingleNode return null, so InnerText throws.
            _waitTime = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(positionNode.SelectSingleNode("WaitTime").InnerText, (IFormatProvider)CultureInfo.InvariantCulture));
        }

        internal string ToXml()
        {
            StringBuilder outString = new StringBuilder();
            
            XmlTextWriter writer = new XmlTextWriter((TextWriter)new StringWriter(outString, (IFormatProvider)CultureInfo.InvariantCulture));
            writer.WriteStartElement("StartPosition");
            writer.WriteElementString("PresetKey", _preset.Key);
            // TotalMilliseconds is a double, so it is truncated to whole milliseconds that
            // LoadXml's Convert.ToInt32 can read back.
            writer.WriteElementString("WaitTime", ((long)_waitTime.TotalMilliseconds).ToString((IFormatProvider)CultureInfo.InvariantCulture));
            writer.WriteEndElement();
            writer.Close();

            return outString.ToString();
        }

        internal void Validate()
        {
            if (_waitTime < TimeSpan.Zero)
            {
                throw new FormatException("Wait time can't be less than zero");
            }
        }
    }
}
