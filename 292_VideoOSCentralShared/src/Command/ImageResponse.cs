using System;
using System.Collections;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Response to a ServerRequest for an image, if invalid image contains null
    /// </summary>
    [Serializable]
    public class ImageResponse
    {
        /// <summary>
        /// AlarmId for the ImageResponse
        /// </summary>
        public long alarmId;

        /// <summary>
        /// The image
        /// </summary>
        public byte[] image;

        /// <summary>
        /// List of properties on the image
        /// </summary>
        public ArrayList headers;

        /// <summary>
        /// Why no image could be provided; null when there was no error.
        /// </summary>
        public string errorText;

        /// <summary>
        /// A null image means no valid image could be provided for the alarm.
        /// </summary>
        public ImageResponse(long alarmId, byte[] image, ArrayList headers)
        {
            this.alarmId = alarmId;
            this.image = image;
            this.headers = headers;
        }
    }
}
