/*
 * Defines the request objects that carry the identifiers and error state for video wall
 * operations. RequestObject holds a request name, a request type and any error that is recorded
 * later. Its subclasses add the wall, monitor, preset, layout, view or position data that one
 * operation needs, and each subclass fixes its own request name and type in its constructor.
 * PackErrorInfo turns the stored exception into event arguments tagged with a server id, and
 * SetMonitorStateObject overrides it to add the monitor.
 */
using VideoOS.RemoteClient.Data.EventArgs;

namespace VideoOS.Shared.ServerAPI.CommandService.VMO
{
    using RequestType = VideoOS.Common.CommandApi.RequestType;
    // Superclass for the general request objects.
    internal class RequestObject
    {
        /// <summary>
        /// Only the exception and the error message can change after construction; the request name
        /// and type are set once by the constructor and then exposed read-only.
        /// </summary>
        private System.Exception _exception;
        private string _errorMessage;
        private string _requestName;
        private RequestType _requestType;

        // Note that null is okay
        internal System.Exception Exception
        {
            get => _exception;
            set => _exception = value;
        }

        // Note that null is okay
        internal string ErrorMessage
        {
            get => _errorMessage;
            set => _errorMessage = value;
        }

        /// <summary>
        /// Either a non-empty message or any exception counts as an error. A message of "" with a
        /// null exception gives false, and a null message with an exception set gives true.
        /// </summary>
        internal bool HasError => ((_errorMessage != null) && (_errorMessage.Length > 0)) || (_exception != null);

        internal string RequestName => _requestName;

        internal RequestType RequestType => _requestType;

        internal RequestObject(string requestName, RequestType requestType)
        {
            _requestName = requestName;
            _requestType = requestType;
        }

        /// <summary>
        /// Builds the event arguments from Exception, the given server id and RequestName;
        /// ErrorMessage is not passed on. Subclasses can override this to return a richer args
        /// type.
        /// </summary>
        internal virtual VideoOS.RemoteClient.Data.EventArgs.ErrorOccuredEventArgs PackErrorInfo(System.Guid serverId)
        {
            return new VideoOS.RemoteClient.Data.EventArgs.ErrorOccuredEventArgs(Exception, serverId, RequestName);
        }
    }

    /// <summary>
    /// Shared base for requests aimed at one monitor on one video wall; each subclass supplies its
    /// own request name and type.
    /// </summary>
    internal class MonitorRequestObject : RequestObject
    {
        private System.Guid _videoWallId;
        private System.Guid _monitorId;

        internal System.Guid VideoWallId => _videoWallId;

        internal System.Guid MonitorId => _monitorId;

        internal MonitorRequestObject(string requestName, System.Guid videoWallId, System.Guid monitorId, RequestType requestType) :
            base(requestName, requestType)
        {
            _videoWallId = videoWallId;
            _monitorId = monitorId;
        }
    }

    /// <summary>
    /// Targets a whole wall rather than a monitor, so it derives straight from RequestObject and
    /// has no MonitorId.
    /// </summary>
    internal class ActivatePresetRequestObject : RequestObject
    {
        private System.Guid _videoWallId;
        private System.Guid _presetId;

        internal System.Guid VideoWallId => _videoWallId;

        internal System.Guid PresetId => _presetId;

        internal ActivatePresetRequestObject(System.Guid videoWallId, System.Guid presetId) :
            base("ActivatePreset", RequestType.Command)
        {
            _videoWallId = videoWallId;
            _presetId = presetId;
        }
    }

    internal class ChangeViewLayoutRequestObject : MonitorRequestObject
    {
        private System.Guid _layoutId;

        internal System.Guid LayoutId => _layoutId;

        internal ChangeViewLayoutRequestObject(System.Guid videoWallId, System.Guid monitorId, System.Guid layoutId) :
            base("ChangeViewLayout", videoWallId, monitorId, RequestType.Command)
        {
            _layoutId = layoutId;
        }
    }

    internal class ClearViewItemRequestObject : MonitorRequestObject
    {
        /// <summary>
        /// The position is stored as given; no range check is made here.
        /// </summary>
        private int _position;

        internal int Position => _position;

        internal ClearViewItemRequestObject(System.Guid videoWallId, System.Guid monitorId, int position) :
            base("ClearViewItem", videoWallId, monitorId, RequestType.Command)
        {
            _position = position;
        }
    }

    internal class ClearViewRequestObject : MonitorRequestObject
    {
        internal ClearViewRequestObject(System.Guid videoWallId, System.Guid monitorId) :
            base("ClearView", videoWallId, monitorId, RequestType.Command)
        {
        }
    }

    /// <summary>
    /// Unlike the other monitor requests here, it is sent with RequestType.LoadSave rather than
    /// Command.
    /// </summary>
    internal class SetMonitorStateObject : MonitorRequestObject
    {
        /// <summary>
        /// Kept as an XML string and handed back unchanged through State.
        /// </summary>
        private string _xmlState;

        internal string State => _xmlState;

        internal SetMonitorStateObject(System.Guid videoWallId, System.Guid monitorId, string xmlState) :
            base("SetMonitorState", videoWallId, monitorId, RequestType.LoadSave)
        {
            _xmlState = xmlState;
        }

        /// <summary>
        /// Returns the smart-wall args type through the base return type, so callers can read which
        /// monitor failed from MonitorId.
        /// </summary>
        internal override VideoOS.RemoteClient.Data.EventArgs.ErrorOccuredEventArgs PackErrorInfo(System.Guid serverId)
        {
            ErrorOccuredSmartWallEventArgs eventargs = new ErrorOccuredSmartWallEventArgs(Exception, serverId, RequestName);
            eventargs.MonitorId = MonitorId;
            return eventargs;
        }
    }

    internal class SetViewRequestObject : MonitorRequestObject
    {
        private System.Guid _viewId;

        internal System.Guid ViewId => _viewId;

        internal SetViewRequestObject(System.Guid videoWallId, System.Guid monitorId, System.Guid viewId) :
            base("SetView", videoWallId, monitorId, RequestType.Command)
        {
            _viewId = viewId;
        }
    }

    internal class SetViewItemOnMonitorRequestObject : MonitorRequestObject
    {
        private int _position;
        private string _viewItemXml;

        internal int Position => _position;

        internal string ViewItemXml => _viewItemXml;

        /// <summary>
        /// The XML comes before the position here, which is the reverse of the field order, so
        /// check argument order at call sites.
        /// </summary>
        internal SetViewItemOnMonitorRequestObject(System.Guid videoWallId, System.Guid monitorId, string viewItemXml, int position) :
            base("SetViewItemOnMonitor", videoWallId, monitorId, RequestType.Command)
        {
            _position = position;
            _viewItemXml = viewItemXml;
        }
    }
}
