using System;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Data.States
{
    /// <summary>
    /// State holding the last selected view.
    /// </summary>
    /// <seealso cref="VideoOS.RemoteClient.Application.Data.States.StateBase" />
    public class LastSelectedViewState : StateBase
    {
        #region MemberProperties

        /// <summary>
        /// Gets or sets the view id.
        /// </summary>
        /// <value>
        /// The view id.
        /// </value>
        public Guid ViewId
        {
            get
            {
                return _viewId;
            }
            set
            {
                // Assigning the same id leaves IsDirty untouched, so unchanged values do not
                // trigger a save.
                if (_viewId != value)
                {
                    _viewId = value;
                    IsDirty = true;
                }
            }
        }

        private Guid _viewId = Guid.Empty;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="LastSelectedViewState"/> class.
        /// </summary>
        public LastSelectedViewState()
           : base(StateTypes.LastSelectedViewState)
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
        public override void Serialize(System.Xml.XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            // Guid.ToString uses the "D" format, for example 00000000-0000-0000-0000-000000000000,
            // which the Guid constructor in Deserialize reads back.
            writer.WriteAttributeString("lastSelectedView", _viewId.ToString());
        }

        /// <summary>
        /// Deserializes the specified XML node.
        /// </summary>
        /// <param name="xmlNode">The XML node.</param>
        public override void Deserialize(XmlNode xmlNode)
        {
            try
            {
                // A missing attribute throws NullReferenceException and malformed text throws
                // FormatException; both reset the view to Guid.Empty. Deserialize sets the field
                // directly, so IsDirty is not changed.
                _viewId = new Guid(xmlNode.Attributes["lastSelectedView"].InnerText);
            }
            catch (Exception)
            {
                _viewId = Guid.Empty;
            }
        }

        internal override void LoadOfflineDefaults() { }

        /// <summary>
        /// Create a deep copy of the object.
        /// </summary>
        /// <returns>A clone of the object.</returns>
        public override object Clone()
        {
            // MemberwiseClone is enough because the only field is a Guid, which is a value type.
            return MemberwiseClone();
        }
    }
}
