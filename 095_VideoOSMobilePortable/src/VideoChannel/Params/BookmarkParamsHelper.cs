/*
 * Flags marking which bookmark parameters are present, one bit each from 0 to 12.
 */
using System;
using VideoOS.Mobile.Portable.Utilities.Enums;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
{
	public static class BookmarkParamsHelper {
		[Flags]
        public enum ParamMask : uint {
            Nothing = 0,
            BookmarkId = 1 << 0,
            VideoId = 1 << 1,
            CameraId = 1 << 2,
            Name = 1 << 3,
            Description = 1 << 4,
            Time = 1 << 5,
            StartTime = 1 << 6,
            EndTime = 1 << 7,
            Count = 1 << 8,
            MyBookmarks = 1 << 9,
            SearchCameraIds = 1 << 10,
			Keyword = 1 << 11,
            Reference = 1 << 12,
            /// <summary>
            /// 0x1FFF has 13 set bits, 0 to 12, so All covers BookmarkId through Reference; a flag
            /// at bit 13 would fall outside it.
            /// </summary>
            All = 0x1FFF
        }
    }
}
