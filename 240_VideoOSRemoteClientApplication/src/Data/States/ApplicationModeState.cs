/*
 * Stores which application mode the client is in and persists it as one "applicationMode"
 * attribute. Two fields are kept: the current mode, which defaults to LiveMode, and a mode that is
 * written instead whenever the application controller reports offline. That offline default is
 * BrowseMode, or SetupMode for a new offline project. Deserialize loads both fields from the
 * attribute. LoadOfflineDefaults copies the controller's current mode into the state, but turns
 * LiveMode into BrowseMode.
 */
using System;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class ApplicationModeState : StateBase
    {
        /// <summary>
        /// The setter marks the state dirty only on a real change, so assigning the same mode twice
        /// does not trigger a save.
        /// </summary>
        public ApplicationController.ApplicationModeType ApplicationMode
        {
            get { return _applicationMode; }
            set
            {
                if (_applicationMode != value)
                {
                    _applicationMode = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Written instead of the current mode while offline; a successful Deserialize overwrites
        /// it with the loaded mode.
        /// </summary>
        private ApplicationController.ApplicationModeType _defaultOfflineApplicationMode = ApplicationController.ApplicationModeType.BrowseMode;
        private ApplicationController.ApplicationModeType _applicationMode = ApplicationController.ApplicationModeType.LiveMode;

        public ApplicationModeState() : base(StateTypes.ApplicationMode)
        { }

        /// <summary>
        /// Passing true makes SetupMode the mode written while offline; passing false keeps
        /// BrowseMode, the same as the parameterless constructor.
        /// </summary>
        public ApplicationModeState(bool newOfflineProject) : base(StateTypes.ApplicationMode)
        {
            if (newOfflineProject)
                _defaultOfflineApplicationMode = ApplicationController.ApplicationModeType.SetupMode;
        }

        internal override SerializedType SerializedType { get { return SerializedType.ServerGeneral; } }

        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            // While offline the current mode is not written at all, so any mode change made
            // offline is not persisted by this state.
            if (Application.ControllerManager.ApplicationController.IsOffline)
                writer.WriteAttributeString("applicationMode", _defaultOfflineApplicationMode.ToString());
            else
                writer.WriteAttributeString("applicationMode", _applicationMode.ToString());
        }

        public override void Deserialize(XmlNode xmlNode)
        {
            try
            {
                // A missing attribute throws on the null indexer result, and an unknown mode name
                // makes Enum.Parse throw; the catch below handles both. The field is set directly,
                // so loading never sets IsDirty.
                _applicationMode = (ApplicationController.ApplicationModeType)Enum.Parse(typeof(ApplicationController.ApplicationModeType), xmlNode.Attributes["applicationMode"].InnerText);
                // Copying the loaded mode into the offline default means a later offline save
                // writes back exactly what was loaded.
                _defaultOfflineApplicationMode = _applicationMode;
            }
            catch (Exception)
            {
                // On failure only the current mode is reset; the offline default keeps whatever
                // value it had before.
                _applicationMode = ApplicationController.ApplicationModeType.LiveMode;
            }
        }

        internal override void LoadOfflineDefaults()
        {
            // For example, if the controller is in LiveMode the state becomes BrowseMode; if it is
            // in BrowseMode or SetupMode, that mode is copied as is.
            if (Application.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                _applicationMode = ApplicationController.ApplicationModeType.BrowseMode;
            else
                _applicationMode = Application.ControllerManager.ApplicationController.ApplicationMode;
        }

        public override object Clone()
        {
            // A shallow copy is enough here because both fields are enum values.
            return MemberwiseClone();
        }
    }
}
