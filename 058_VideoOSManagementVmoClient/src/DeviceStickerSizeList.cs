using System;
using System.Collections.ObjectModel;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A collection of device stickers with their size.
    /// </summary>
    public class DeviceStickerSizeCollection : Collection<DeviceStickerSize>
    {
        /// <summary>
        /// A null range throws before anything is added. Items are added one at a time in order,
        /// and duplicates are kept.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<DeviceStickerSize> range)
        {
            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }
            foreach (var item in range)
            {
                Add(item);
            }
        }
    }

    /// <summary>
    /// Information about a device sticker.
    /// </summary>
    public class DeviceStickerSize
    {
        /// <summary>
        /// The device Id for the sticker
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// The size of the sticker
        /// </summary>
        public long Size { get; private set; }

        /// <summary>
        /// Both values are stored as given; no range check is made on size.
        /// </summary>
        public DeviceStickerSize(Guid deviceId, long size)
        {
            DeviceId = deviceId;
            Size = size;
        }
    }
}
