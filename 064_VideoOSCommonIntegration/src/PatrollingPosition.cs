/*
 * Describes one patrol stop as a preset key plus a wait time, and converts it to and from a small
 * XML fragment.
 */
using System;
using System.Text;
using System.Xml;
using System.Globalization;
using System.IO;

namespace VideoOS.Common.Integration
{
    public class PatrollingPreset
    {
        #region private fields
        private string _key;
        #endregion

        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
    }

    public class PatrollingPosition
    {
        /// <summary>
        /// Created together with the position and exposed read-only, so Preset is never null and
        /// only its Key changes.
        /// </summary>
        private PatrollingPreset _preset = new PatrollingPreset();
        private TimeSpan _waitTime;

        public PatrollingPreset Preset
        {
            get { return _preset; }
        }

        public TimeSpan WaitTime
        {
            get { return _waitTime; }
            set { _waitTime = value; }
        }

        #region internal methods
        internal void LoadXml(XmlNode positionNode)
        {
            // The PresetKey and WaitTime children are required; if either is missing, the
            // InnerText access throws NullReferenceException.
            Preset.Key = positionNode.SelectSingleNode("PresetKey").InnerText; 
            // WaitTime is read as whole milliseconds, so text 1500 gives 1.5 seconds. Non-numeric
            // text throws FormatException, and values outside the int range throw
            // OverflowException.
            _waitTime = new System.TimeSpan(0,0,0,0, System.Convert.ToInt32(positionNode.SelectSingleNode("WaitTime").InnerText, CultureInfo.InvariantCulture));
        }

        internal string ToXml()
        {
            StringBuilder sb = new StringBuilder();
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));

            // WriteStartDocument is not called, so the result is a fragment with no XML
            // declaration. Its element is named StartPosition, while LoadXml accepts any node that
            // has these children.
            writer.WriteStartElement("StartPosition");
            writer.WriteElementString("PresetKey", Preset.Key);
            // Truncated to whole milliseconds, so Convert.ToInt32 in LoadXml can read it back.
            writer.WriteElementString("WaitTime", ((long)_waitTime.TotalMilliseconds).ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
            // Close flushes the writer into the builder before the builder is read.
            writer.Close();

            return sb.ToString();
        }
        #endregion
    }
}
