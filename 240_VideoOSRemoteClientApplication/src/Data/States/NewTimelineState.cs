using System;
using System.Windows.Threading;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System.Xml;
using System.Globalization;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.States
{
    /// <summary>
    /// State holding the display span of the scrubber.
    /// </summary>
    /// <seealso cref="VideoOS.RemoteClient.Application.Data.States.StateBase" />
    public class NewTimelineState : StateBase
    {
        #region Private fields

        [NotNull]
        private readonly IControllerManager _controllerManager;

        #endregion

        #region MemberProperties

        /// <summary>
        /// Gets or sets the span.
        /// </summary>
        /// <value>
        /// The span.
        /// </value>
        public TimeSpan Span
        {
            get
            {
                return _span;
            }
            set
            {
                // Only a real change marks the state dirty.
                if (_span != value)
                {
                    _span = value;
                    IsDirty = true;
                }
            }
        }
        /// <summary>
        /// Default span of two hours, used for a new state and whenever stored data cannot be read.
        /// </summary>
        private TimeSpan _span = TimeSpan.FromHours(2);

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="NewTimelineState"/> class.
        /// </summary>
        public NewTimelineState([NotNull] IControllerManager controllerManager)
           : base(StateTypes.NewTimelineState)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            _controllerManager = controllerManager;
        }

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
            // The span is stored as a tick count (1 tick = 100 ns), culture-independent; for
            // example two hours is written as 72000000000.
            writer.WriteAttributeString("span", Convert.ToString(_span.Ticks, CultureInfo.InvariantCulture));
        }

        public override void Deserialize(XmlNode xmlNode)
        {
            try
            {
                // Any missing, non-numeric or overflowing value makes the parse fail and falls
                // back to two hours. Negative tick counts are accepted as they stand.
                _span = new TimeSpan(Convert.ToInt64(xmlNode.Attributes["span"].InnerText, CultureInfo.InvariantCulture));
            }
            catch (Exception)
            {
                _span = TimeSpan.FromHours(2);
            }
        }

        internal override void LoadOfflineDefaults() { }

        /// <summary>
        /// Create a deep copy of the object.
        /// </summary>
        /// <returns>A clone of the object.</returns>
        public override object Clone()
        {
            // This shallow copy shares the same controller manager reference; the span is a value
            // type and is copied.
            return MemberwiseClone();
        }
    }
}
