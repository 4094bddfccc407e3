using System;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Data serialization object for StickerSize.
    /// </summary>
    /// <remarks>We need to keep class only because it is used in legacy interfaces.</remarks>
    [Serializable]
    [Obsolete("We need to keep class only because it is used in legacy interfaces.", false)]
    public class StickerSizeDto
    {
        /// <summary>
        /// Device Id data member.- 
        /// </summary>
        public Guid DeviceId
        {
            get;
            set;
        }

        /// <summary>
        /// Size data member. -
        /// </summary>
        public long Size
        {
            get;
            set;
        }

        /// <summary>
        /// Create StickerSize from StickerInfoDto.
        /// </summary>
        /// <param name="stickerInfoDto">StickerSizeDto, data transfer object.</param>
        /// <returns>StickerSize</returns>
        public static StickerSize CreateStickerSize(StickerSizeDto stickerInfoDto)
        {
            // Only the DTO is checked for null; DeviceId and Size are passed through unchanged,
            // including Guid.Empty and negative sizes.
            if (stickerInfoDto == null)
            {
                throw new ArgumentNullException(nameof(stickerInfoDto));
            }

            return new StickerSize(stickerInfoDto.DeviceId, stickerInfoDto.Size);
        }

        /// <summary>
        /// Create a StickerSizeDto from a StickerSize.
        /// </summary>
        /// <param name="stickerInfo">StickerSize.</param>
        /// <returns>StickerSizeDto.</returns>
        public static StickerSizeDto CreateStickerSizeDto(StickerSize stickerInfo)
        {
            if (stickerInfo == null)
            {
                throw new ArgumentNullException(nameof(stickerInfo));
            }

            return new StickerSizeDto
            {
                DeviceId = stickerInfo.DeviceId,
                Size = stickerInfo.Size
            };
        }
    }
}
