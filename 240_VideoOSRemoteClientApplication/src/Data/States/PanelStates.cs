/*
 * Persists one show-panel flag as a showPanel attribute on an element the caller has already
 * opened. Offline, the written value depends on whether a project file is loaded, not on the flag.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class PanelStates : StateBase
    {
        private bool _showPanel;
        private const string _showPanelName = "showPanel";

        public bool ShowPanel
        {
            get { return _showPanel; }
            set
            {
                if (_showPanel != value)
                {
                    _showPanel = value;
                    IsDirty = true;
                }
            }
        }

		public PanelStates() : base(StateTypes.PanelStates)
        {
        }

        internal override SerializedType SerializedType => SerializedType.ServerGeneral;

		/// <summary>
		/// Offline, writes True when no project file is loaded and False when one is, whatever
		/// ShowPanel holds; online, writes the current flag.
		/// </summary>
		public override void Serialize(System.Xml.XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            if (Application.ControllerManager.ApplicationController.IsOffline)
            {
                if (!Application.ControllerManager.ApplicationController.OfflineManager.IsProjectFileLoaded)
                {
                    writer.WriteAttributeString(_showPanelName, true.ToString());
                }
                else
                {
                    writer.WriteAttributeString(_showPanelName, false.ToString());
                }
            }
            else
            {
                writer.WriteAttributeString(_showPanelName, _showPanel.ToString());
            }

        }

        /// <summary>
        /// A missing or unparseable attribute leaves the flag false; IsDirty is not touched.
        /// </summary>
        public override void Deserialize(System.Xml.XmlNode xmlNode)
        {
            if (xmlNode.Attributes[_showPanelName] == null || !bool.TryParse(xmlNode.Attributes[_showPanelName].InnerText, out _showPanel))
            {
                _showPanel = false;
            }
        }

        internal override void LoadOfflineDefaults()
        {
        }

        public override object Clone()
        {
            return (MemberwiseClone());
        }
    }
}
