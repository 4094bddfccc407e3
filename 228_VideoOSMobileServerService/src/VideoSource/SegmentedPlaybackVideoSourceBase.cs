/*
 * Playback base over RawVideoSource whose constructor always wraps the item in a new
 * RawSegmentedVideoWrapper, so derived sources read video through that wrapper; RawVideoSource
 * just exposes the base PlaybackVideoSource.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class SegmentedPlaybackVideoSourceBase : PlaybackVideoSourceBase<RawVideoSource>
    {
        protected RawVideoSource RawVideoSource => base.PlaybackVideoSource;

        public SegmentedPlaybackVideoSourceBase(Item item, DateTime startTime, PlaybackParamsHelper.SeekType seekType = PlaybackParamsHelper.SeekType.Any)
            : base(new RawSegmentedVideoWrapper(item), startTime, seekType)
        {
        }
    }
}
