using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Internal use only.
    /// </summary>
    [Obsolete("We need to keep class only because it is used in legacy interfaces.")]
    [Serializable]
    public class StickerSize
    {
        /// <summary>
        /// Id of device for which this sticker belongs.
        /// </summary>
        public Guid DeviceId { get; set; }
        /// <summary>
        /// Last known/current size of sticker, in pixels (example: 768).
        /// </summary>
        public long Size { get; set; }
        /// <summary>
        /// Constructs a new instance, "Size" is initialized to 0. 
        /// </summary>
        /// <param name="deviceId">Id of device for which this sticker belongs.</param>
        public StickerSize(Guid deviceId)
        {
            DeviceId = deviceId;
            Size = 0;
        }

        /// <summary>
        /// Constructs a new instance. 
        /// </summary>
        /// <param name="deviceId">Id of device for which this sticker belongs.</param>
        /// <param name="size">Size of sticker, in pixels.</param>
        public StickerSize(Guid deviceId, long size)
        {
            DeviceId = deviceId;
            Size = size;
        }
    }
}
