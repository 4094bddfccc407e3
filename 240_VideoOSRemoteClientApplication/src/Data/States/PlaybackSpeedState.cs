using System;
using System.Xml;
using System.Globalization;

namespace VideoOS.RemoteClient.Application.Data.States
{
    /// <summary>
    /// State holding the current speed of in playback mode.
    /// </summary>
    /// <seealso cref="VideoOS.RemoteClient.Application.Data.States.StateBase" />
    public class PlaybackSpeedState : StateBase
    {
        #region Private fields
        /// <summary>
        /// A speed of 1 is the fallback when the stored value cannot be read.
        /// </summary>
        private const double DefaultSpeed = 1;
        #endregion

        #region MemberProperties

        /// <summary>
        /// The server optimized playback speed
        /// </summary>
        public double Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                // Compared with exact double equality; any change at all, however small, marks the
                // state dirty.
                if (_speed != value)
                {
                    _speed = value;
                    IsDirty = true;
                }
            }
        }
        private double _speed = DefaultSpeed;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PlaybackSpeedState" /> class.
        /// </summary>
        public PlaybackSpeedState()
           : base(StateTypes.PlaybackSpeedState)
        { }

        internal override SerializedType SerializedType
        {
            get { return SerializedType.ServerGeneral; }
        }

        /// <summary>
        /// Serializes the specified data.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="includePropertiesNotPersistedBetweenSessions">if set to <c>true</c> include properties that will not be persisted between sessions.</param>
        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            // Written with the invariant culture, so 0.5 is always stored as "0.5" and not "0,5",
            // whatever the user's locale.
            writer.WriteAttributeString("speed", Convert.ToString(_speed, CultureInfo.InvariantCulture));
        }

        public override void Deserialize(XmlNode xmlNode)
        {
            try
            {
                // A missing attribute or unparsable text falls back to the default speed. NaN,
                // infinity or negative values that do parse are kept as they are.
                _speed = Convert.ToDouble(xmlNode.Attributes["speed"].InnerText, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                _speed = DefaultSpeed;
            }
        }

        internal override void LoadOfflineDefaults() { }

        /// <summary>
        /// Create a deep copy of the object.
        /// </summary>
        /// <returns>A clone of the object.</returns>
        public override object Clone()
        {
            return MemberwiseClone();
        }
    }
}
