/*
 * Packages video wall operations as request objects. Each one carries a request name and a
 * RequestType that are fixed when it is built, plus the wall, monitor, preset, layout, view or XML
 * data its operation needs. The base class also holds error state (an exception, a message, or
 * both) that can be set after construction and is checked through HasError. PackErrorInfo turns
 * that state into event args tagged with a server id and the request name, and the monitor-state
 * request overrides it to add its monitor id.
 */
using System;

using VideoOS.RemoteClient.Data.EventArgs;

namespace VideoOS.Common.CommandApi
{
    internal class RequestObject
    {
        private Exception _exception = null;
        private string _errorMessage = null;

        internal Exception Exception
        {
            get
            {
                return _exception;
            }
            set
            {
                _exception = value;
            }
        }

        internal string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
            }
        }

        /// <summary>
        /// True when either part of the error state is set; an empty message alone counts as no
        /// error, so a request with ErrorMessage "" and no Exception reports false.
        /// </summary>
        internal bool HasError
        {
            get
            {
                return (!string.IsNullOrEmpty(_errorMessage) || _exception != null);
            }
        }


        private string _requestName;
        internal string RequestName
        {
            get
            {
                return _requestName;
            }
        }

        private RequestType _requestType;
        internal RequestType RequestType
        {
            get
            {
                return _requestType;
            }
        }

        internal RequestObject(string requestName, RequestType requestType)
        {
            _requestName = requestName;
            _requestType = requestType;
        }

        /// <summary>
        /// Only Exception is copied into the args, so a request whose error is just a message
        /// produces args with a null exception. The method is virtual so subclasses can return a
        /// richer event type.
        /// </summary>
        internal virtual ErrorOccuredEventArgs PackErrorInfo(Guid serverId)
        {
            return new ErrorOccuredEventArgs(Exception, serverId, RequestName);
        }
    }

    /// <summary>
    /// Base for requests aimed at one monitor of one video wall; each subclass supplies its own
    /// name and RequestType to the constructor.
    /// </summary>
    internal class MonitorRequestObject: RequestObject
    {
        private Guid _videoWallId;
        internal Guid VideoWallId
        {
            get
            {
                return _videoWallId;
            }
        }

        private Guid _monitorId;
        internal Guid MonitorId
        {
            get
            {
                return _monitorId;
            }
        }

        internal MonitorRequestObject(string requestName, Guid videoWallId, Guid monitorId, RequestType requestType) : base(requestName, requestType)
        {
            _videoWallId = videoWallId;
            _monitorId = monitorId;
        }
    }

    /// <summary>
    /// Targets a whole video wall rather than a single monitor, so it derives directly from
    /// RequestObject and has no MonitorId.
    /// </summary>
    internal class ActivatePresetRequestObject : RequestObject
    {
        private Guid _videoWallId;
        internal Guid VideoWallId
        {
            get
            {
                return _videoWallId;
            }
        }

        private Guid _presetId;
        internal Guid PresetId
        {
            get
            {
                return _presetId;
            }
        }

        /// <summary>
        /// The name and RequestType are fixed here, so callers supply only the two ids.
        /// </summary>
        internal ActivatePresetRequestObject(Guid videoWallId, Guid presetId) : base("ActivatePreset", RequestType.Command)
        {
            _videoWallId = videoWallId;
            _presetId = presetId;
        }
    }

    internal class ChangeViewLayoutRequestObject : MonitorRequestObject
    {
        private Guid _layoutId;
        internal Guid LayoutId
        {
            get
            {
                return _layoutId;
            }
        }

        internal ChangeViewLayoutRequestObject(Guid videoWallId, Guid monitorId, Guid layoutId) :
            base("ChangeViewLayout", videoWallId, monitorId, RequestType.Command)
        {
            _layoutId = layoutId;
        }
    }

    internal class ClearViewItemRequestObject : MonitorRequestObject
    {
        /// <summary>
        /// The slot index is stored exactly as given; nothing here checks its range.
        /// </summary>
        private int _position;
        internal int Position
        {
            get
            {
                return _position;
            }
        }

        internal ClearViewItemRequestObject(Guid videoWallId, Guid monitorId, int position) :
            base("ClearViewItem", videoWallId, monitorId, RequestType.Command)
        {
            _position = position;
        }
    }

    internal class ClearViewRequestObject: MonitorRequestObject
    {
        /// <summary>
        /// Needs no data beyond the wall and monitor ids.
        /// </summary>
        internal ClearViewRequestObject(Guid videoWallId, Guid monitorId):
            base("ClearView", videoWallId, monitorId, RequestType.Command)
        { }
    }

    internal class SetMonitorStateObject : MonitorRequestObject
    {
        private string _xmlState;
        internal string State
        {
            get
            {
                return _xmlState;
            }
        }

        /// <summary>
        /// Unlike the other monitor requests, this one is created with RequestType.LoadSave, and
        /// the state string is kept unparsed.
        /// </summary>
        internal SetMonitorStateObject(Guid videoWallId, Guid monitorId, string xmlState) : base("SetMonitorState", videoWallId, monitorId, RequestType.LoadSave)
        {
            _xmlState = xmlState;
        }

        /// <summary>
        /// Returns the smart-wall subtype through the base return type and sets MonitorId with an
        /// initializer, so a handler that checks the runtime type can tell which monitor failed.
        /// </summary>
        internal override ErrorOccuredEventArgs PackErrorInfo(Guid serverId)
        {
            return new ErrorOccuredSmartWallEventArgs(Exception, serverId, RequestName) { MonitorId = this.MonitorId };
        }
    }

    internal class SetViewRequestObject : MonitorRequestObject
    {
        private Guid _viewId;
        internal Guid ViewId
        {
            get
            {
                return _viewId;
            }
        }

        internal SetViewRequestObject(Guid videoWallId, Guid monitorId, Guid viewId) :
            base("SetView", videoWallId, monitorId, RequestType.Command)
        {
            _viewId = viewId;
        }
    }

    internal class SetViewItemOnMonitorRequestObject : MonitorRequestObject
    {
        private int _position;
        internal int Position
        {
            get
            {
                return _position;
            }
        }
        
        private string _viewItemXml;
        internal string ViewItemXml
        {
            get
            {
                return _viewItemXml;
            }
        }

        /// <summary>
        /// The XML comes before the position in the parameter list, which is the reverse of the
        /// order of the properties; callers must pass the arguments in this order.
        /// </summary>
        internal SetViewItemOnMonitorRequestObject(Guid videoWallId, Guid monitorId, string viewItemXml, int position) :
            base("SetViewItemOnMonitor", videoWallId, monitorId, RequestType.Command)
        {
            _position = position;
            _viewItemXml = viewItemXml;
        }
    }
}
