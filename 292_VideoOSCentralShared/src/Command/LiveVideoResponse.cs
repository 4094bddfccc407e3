using System;
using VideoOS.Central.Shared.Alarm;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Response to an Alarm Event video Request
    /// </summary>
    [Serializable]
    public class LiveVideoResponse
    {
        /// <summary>
        /// <c>true</c> if user required live video, otherwise a forward or backward request was requested
        /// </summary>
        public bool live;

        /// <summary>
        /// List of image server involved in the Alarm Event
        /// </summary>
        public ImageServerInfo[] imageServerInfoList;

        /// <summary>
        /// timestamp for this response
        /// </summary>
        public long ticks;

        /// <summary>
        /// Id/insance for the window - since we support multiple instances of an Alarm List window each one needs an Id, to be used with <see cref="ServerRequest.idString"/>
        /// </summary>
        public string windowId;

        /// <summary>
        /// The AlarmInfo associated with this video response.
        /// </summary>
        public AlarmInfo alarmInfo;

        /// <summary>
        /// Image quality and frame rate come from the alarm definition's settings.
        /// </summary>
        public int imageQuality;

        public int frameRate;

        public LiveVideoResponse(ImageServerInfo[] imageServerInfoList, bool live, long ticks, string windowId, AlarmInfo alarmInfo, int imageQuality, int frameRate)
        {
            this.live = live;
            this.imageServerInfoList = imageServerInfoList;
            this.ticks = ticks;
            this.windowId = windowId;
            this.alarmInfo = alarmInfo;
            this.imageQuality = imageQuality;
            this.frameRate = frameRate;
        }
    }
}
