/*
 * Persists which workspace and workspace state the client shows, as two XML attributes. It keeps a
 * live pair and a separate offline-default pair: the setters change only the live pair and set
 * IsDirty, Serialize writes the offline pair when the application is offline and the live pair
 * otherwise, and Deserialize fills both pairs from the same attributes. Clone returns a shallow
 * copy.
 */
using System;
using System.Linq;
using System.Xml;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class WorkspaceModeState : StateBase
    {
        public static Guid ModeWorkspaceLiveId = new Guid("2F9BA3B9-0E26-4CA5-87A6-26D19495F92F");
        public static Guid ModeWorkspacePlaybackId = new Guid("9C6A0D9E-3E45-46D2-9F92-919314AF67CA");

        private Guid _workspaceId;
        private WorkSpaceState _workspaceState;
        /// <summary>
        /// Serialize writes these offline defaults in place of the live values whenever the
        /// application is offline.
        /// </summary>
        private Guid _defaultOfflineWorkspaceId = ModeWorkspacePlaybackId;
        private WorkSpaceState _defaultOfflineWorkspaceState = WorkSpaceState.Setup;


        public WorkspaceModeState()
            : base(StateTypes.WorkspaceModeState)
        {
        }

        /// <summary>
        /// For a new offline project the defaults open playback in Setup state; otherwise the id
        /// stays playback but the state becomes Normal.
        /// </summary>
        public WorkspaceModeState(bool newOfflineProject)
            : base(StateTypes.WorkspaceModeState)
        {
            if (newOfflineProject)
            {
                _defaultOfflineWorkspaceId = ModeWorkspacePlaybackId;
                _defaultOfflineWorkspaceState = WorkSpaceState.Setup;
            }
            else
            {
                _defaultOfflineWorkspaceState = WorkSpaceState.Normal;
            }
        }

        public Guid WorkspaceId
        {
            get
            {
                return _workspaceId;
            }

            set
            {
                if (_workspaceId != value)
                {
                    _workspaceId = value;
                    IsDirty = true;
                }
            }
        }

        public WorkSpaceState WorkspaceState
        {
            get
            {
                return _workspaceState;
            }

            set
            {
                if (_workspaceState != value)
                {
                    _workspaceState = value;
                    IsDirty = true;
                }
            }
        }

        internal override SerializedType SerializedType
        {
            get
            {
                return SerializedType.ServerGeneral;
            }
        }

        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            if (Application.ControllerManager.ApplicationController.IsOffline)
            {
                writer.WriteAttributeString("workspaceId", _defaultOfflineWorkspaceId.ToString());
                // Enum values are written by name via ToString, which is the form Deserialize
                // parses back with Enum.Parse.
                writer.WriteAttributeString("workspaceState", _defaultOfflineWorkspaceState.ToString());
            }
            else
            {
                writer.WriteAttributeString("workspaceId", _workspaceId.ToString());
                writer.WriteAttributeString("workspaceState", _workspaceState.ToString());
            }
        }

        public override void Deserialize(XmlNode xmlNode)
        {
            try
            {
                // A missing attribute makes InnerText throw, and a malformed value throws from the
                // Guid constructor or Enum.Parse; either way the catch falls back to the live
                // workspace in Normal state.
                _workspaceId = new Guid(xmlNode.Attributes["workspaceId"].InnerText);
                // The loaded values also become the offline defaults, so a later offline Serialize
                // writes back what was read.
                _defaultOfflineWorkspaceId = _workspaceId;
                _workspaceState = (WorkSpaceState)Enum.Parse(typeof(WorkSpaceState), xmlNode.Attributes["workspaceState"].InnerText);
                _defaultOfflineWorkspaceState = _workspaceState;
            }
            catch (Exception)
            {
                _workspaceId = ModeWorkspaceLiveId;
                _workspaceState = WorkSpaceState.Normal;
            }
        }

        internal override void LoadOfflineDefaults()
        {
            var mainWindowManager = Application.MainWindowManager;
            // A workroom is taken only when a main window manager exists and has at least one
            // workroom.
            var wr = mainWindowManager != null && mainWindowManager.WorkroomController.Workrooms.Any() ? mainWindowManager.WorkroomController.SelectedWorkroom : null;
            // The selected workroom's workspace is reused unless it is the WsViewId workspace or
            // is in Selection state; otherwise playback in Normal state is used.
            if (wr != null && wr.WorkSpaceItem.Id != WorkSpaceController.WsViewId && wr.WorkSpaceController.WorkSpaceState != WorkSpaceState.Selection)
            {
                _workspaceId = wr.WorkSpaceItem.Id;
                _workspaceState = wr.WorkSpaceController.WorkSpaceState;
            }
            else
            {
                _workspaceId = ModeWorkspacePlaybackId;
                _workspaceState = WorkSpaceState.Normal;
            }
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }
    }
}
