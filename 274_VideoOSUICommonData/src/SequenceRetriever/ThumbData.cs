using System;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// A thumbnail of a camera at a requested time: the image found (JPEG data and its time) or
    /// the reason none was found.
    /// </summary>
    public class ThumbData
    {
        public enum ErrorFlagEnum
        {
            NoError = 0,
            NoData,
            ConnectionClosed,
            ErrorConnecting,
            ErrorLoading
        }

        /// <summary>
        /// A request not filled in yet: no image and no error.
        /// </summary>
        public ThumbData(Guid cameraId, DateTime requestTime)
        {
            CameraId = cameraId;
            RequestTime = requestTime;
        }

        public ThumbData(Guid cameraId, DateTime requestTime, DateTime imageTime, byte[] imageData, ErrorFlagEnum errorFlag)
            : this(cameraId, requestTime)
        {
            ImageTime = imageTime;
            ImageData = imageData;
            ErrorFlag = errorFlag;
        }

        public Guid CameraId { get; private set; }

        public DateTime RequestTime { get; private set; }

        public DateTime ImageTime { get; set; }

        public byte[] ImageData { get; set; }

        public ErrorFlagEnum ErrorFlag { get; set; }

        /// <summary>
        /// A copy whose flag and times can be changed without changing this one; the image data
        /// is shared.
        /// </summary>
        public ThumbData Clone()
        {
            return (ThumbData)MemberwiseClone();
        }
    }
}
