/*
 * Copies event data into binary header-extension records that callers pass by ref, so the records
 * are filled in place. Each overload casts the untyped events object to the one event-args type it
 * handles and returns true only when that cast succeeds; on null or any other type the record is
 * left untouched and false is returned.
 */
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Platform.Live;

namespace VideoOS.Mobile.VideoChannel
{
    public class BinaryFrameGeneratorExt
    {
        public static bool GenerateFromEvents(ref HeaderExtensionLiveEvents liveEvents, object events)
        {
            var added = false;
            if (events != null)
            {
                var liveEventArgs = events as LiveStatusEventArgs;
                if (liveEventArgs != null)
                {
                    // Both flag sets are stored as raw uints, so the changed and current status
                    // bits reach the header unchanged.
                    liveEvents.ChangedFlags = (uint)liveEventArgs.ChangedStatusFlags;
                    liveEvents.CurrentFlags = (uint)liveEventArgs.CurrentStatusFlags;
                    added = true;
                }
            }

            return added;
        }

        public static bool GenerateFromEvents(ref HeaderExtensionCarouselInfo carouselEvents, object events)
        {
            var added = false;
            if (events != null)
            {
                var liveEventArgs = events as Portable.VideoChannel.Params.CarouselInfoEventArgs;
                if (liveEventArgs != null)
                {
                    // The header size and version are fixed values; only the camera id comes from
                    // the event.
                    carouselEvents.HeaderSize = 24;
                    carouselEvents.Version = 0;
                    carouselEvents.ItemID = liveEventArgs.CameraId;
                    added = true;
                }
            }

            return added;
        }
    }
}
