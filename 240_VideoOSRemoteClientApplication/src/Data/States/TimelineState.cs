/*
 * Persists three timeline settings as attributes: whether the timeline is shown, its zoom level,
 * and whether the newest images are listed on top. Setters set IsDirty only on a real change.
 * Serialize writes invariant-culture strings. Deserialize reads each attribute in its own try
 * block and substitutes a fixed fallback when the attribute is missing or malformed. Deserialize
 * writes the fields directly, so loading never marks the state dirty.
 */
using System;
using System.Globalization;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class TimelineState : StateBase
    {
        /// <summary>
        /// The field defaults to false, but a failed load sets it to true.
        /// </summary>
        private bool _shown;
        public bool Shown
        {
            get { return _shown; }
            set
            {
                if (_shown != value)
                {
                    _shown = value;
                    IsDirty = true;
                }
            }
        }
        /// <summary>
        /// Defaults to 1, which is also the fallback on a failed load.
        /// </summary>
        private int _zoomLevel = 1;
        public int ZoomLevel
        {
            get { return _zoomLevel; }
            set
            {
                if (_zoomLevel != value)
                {
                    _zoomLevel = value;
                    IsDirty = true;
                }
            }
        }
        private bool _newestImagesOnTop;
        public bool NewestImagesOnTop
        {
            get { return _newestImagesOnTop; }
            set
            {
                if (_newestImagesOnTop != value)
                {
                    _newestImagesOnTop = value;
                    IsDirty = true;
                }
            }
        }

        public TimelineState() : base(StateTypes.TimelineState)
        { }

        internal override SerializedType SerializedType { get { return SerializedType.ServerGeneral; } }

        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            // Convert.ToString of a bool gives "True" or "False", and Convert.ToBoolean accepts
            // these when reading.
            writer.WriteAttributeString("shown", Convert.ToString(_shown, CultureInfo.InvariantCulture));
            writer.WriteAttributeString("zoomLevel", Convert.ToString(_zoomLevel, CultureInfo.InvariantCulture));
            writer.WriteAttributeString("newestImagesOnTop", Convert.ToString(_newestImagesOnTop, CultureInfo.InvariantCulture));
        }

        public override void Deserialize(XmlNode xmlNode)
        {
            try
            {
                // A missing attribute throws on the null indexer result, and text that is not a
                // bool throws FormatException. Either way the catch shows the timeline.
                _shown = Convert.ToBoolean(xmlNode.Attributes["shown"].InnerText, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                _shown = true;
            }

            try
            {
                // Non-numeric or overflowing text, for example "abc" or "99999999999", throws, and
                // the zoom falls back to 1.
                _zoomLevel = Convert.ToInt32(xmlNode.Attributes["zoomLevel"].InnerText, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                _zoomLevel = 1;
            }

            try
            {
                _newestImagesOnTop = Convert.ToBoolean(xmlNode.Attributes["newestImagesOnTop"].InnerText, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // A missing or malformed value leaves the newest images off the top.
                _newestImagesOnTop = false;
            }
        }

        /// <summary>
        /// The timeline settings are left unchanged for offline use.
        /// </summary>
        internal override void LoadOfflineDefaults()
        {
        }

        public override object Clone()
        {
            // A shallow copy is enough because all three fields are value types.
            return MemberwiseClone();
        }
    }
}
