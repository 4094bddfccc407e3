using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// The names of the message items.
    /// </summary>
    public static class MessageItemNames
    {
        /// <summary>
        /// The configID
        /// </summary>
        public const string ConfigID = "ConfigID";

        /// <summary>
        /// The configChange
        /// </summary>
        public const string ConfigChange = "ConfigChange";

        /// <summary>
        /// The deviceID
        /// </summary>
        public const string DeviceID = "DeviceID";

        /// <summary>
        /// Type of the device.
        /// </summary>
        public const string DeviceType = "DeviceType";

        /// <summary>
        /// The start time used to filter out alarms
        /// </summary>
        public const string StartTime = "StartTime";

        /// <summary>
        /// The end time used to filter out alarms
        /// </summary>
        public const string EndTime = "EndTime";

        /// <summary>
        /// The ID of the parent view group or matrix camera.
        /// </summary>
        public const string ParentGroupID = "ParentGroupID";

        /// <summary>
        /// The alarm retrieval task ID.
        /// </summary>
        public const string RetrievalTaskID = "RetrievalTaskID";

        /// <summary>
        /// The videoWallID
        /// </summary>
        public const string VideoWallID = "VideoWallID";

        /// <summary>
        /// The viewGroupID
        /// </summary>
        public const string ViewGroupID = "ViewGroupID";

        /// <summary>
        /// The viewID
        /// </summary>
        public const string ViewID = "ViewID";


    }
}
