using System;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Request for detail about a particular Alarm events video
    /// </summary>
    [Serializable]
    public class LiveVideoRequest
    {
        /// <summary>
        /// Id for the occuring event, to be used with <see cref="ServerRequest.obj"/>
        /// </summary>
        public string deviceId;

        /// <summary>
        /// If live video should be sent or if image indeces should be adjusted.
        /// </summary>
        public bool live;

        /// <summary>
        /// Alarm id for the occuring event, to be used with <see cref="ServerRequest.idLong"/>
        /// </summary>
        public long alarmId;

        /// <summary>
        /// Id/insance for the window - since we support multiple instances of an Alarm List window each one needs an Id, to be used with <see cref="ServerRequest.idString"/>
        /// </summary>
        public string windowId;

        /// <summary>
        /// When live is false, the request adjusts image indices instead of starting live video.
        /// </summary>
        public LiveVideoRequest(string deviceId, bool live, long alarmId, string windowId)
        {
            this.deviceId = deviceId;
            this.live = live;
            this.alarmId = alarmId;
            this.windowId = windowId;
        }
    }
}
