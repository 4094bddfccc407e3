using System;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Request for updates in server status or alarm list since last update.
    /// </summary>
    [Serializable]    
    public class StatusContentRequest
    {
        /// <summary>
        /// Only changes after this tick value are requested.
        /// </summary>
        public long since;
        public string activeCameraId;
        public string activeHostId;
        public string[] currMapId;

        public StatusContentRequest(long since, string cameraId, string hostId, string[] currMapId)
        {
            this.since = since;
            activeCameraId = cameraId;
            activeHostId = hostId;
            this.currMapId = currMapId;
        }
    }
}
