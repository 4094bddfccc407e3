/*
 * Wraps a device security info object and exposes its permission flags, such as live view,
 * browsing, export, bookmark and retention rights, as read-only properties. Each property reads
 * straight through to that object on every access, and subclasses supply it through the
 * constructor.
 */
#pragma warning disable CS1591

using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{
    internal abstract class DeviceSecurity<TI, TC> : IDeviceSecurity where TI:IDeviceSecurityInfo where TC:TI,new()
    {
        /// <summary>
        /// Every flag property reads this field, so it must be non-null before any of them is used.
        /// </summary>
        protected TI _deviceSecurityInfo;

        public bool Live => _deviceSecurityInfo.Live;
        public bool Browse => _deviceSecurityInfo.Browse;
        public bool GetSequences => _deviceSecurityInfo.GetSequences;
        public bool ExportDatabase => _deviceSecurityInfo.ExportDatabase;
        public bool BookmarkAdd => _deviceSecurityInfo.BookmarkAdd;
        public bool BookmarkDelete => _deviceSecurityInfo.BookmarkDelete;
        public bool BookmarkEdit => _deviceSecurityInfo.BookmarkEdit;
        public bool BookmarkView => _deviceSecurityInfo.BookmarkView;
        public bool RetentionCreate => _deviceSecurityInfo.RetentionCreate;
        public bool RetentionRemove => _deviceSecurityInfo.RetentionRemove;
        public bool RetentionView => _deviceSecurityInfo.RetentionView;
        public bool StartRecording => _deviceSecurityInfo.StartRecording;
        public bool RetrieveEdgeRecordings => _deviceSecurityInfo.RetrieveEdgeRecordings;

        internal DeviceSecurity(TI deviceSecurityInfo)
        {
            _deviceSecurityInfo = deviceSecurityInfo;
        }
    }
}
