using System;
using VideoOS.Platform.Live;

namespace VideoOS.Platform.Util.Pcm
{
    /// <summary>
    /// Tries to solve the problem with an iOS app where the serveral pack packets come in one group and are not properly timestamped/spaced.
    /// </summary>
    public class OverlappingPcmContentCorrector
    {
        private readonly PcmSourceSettings _pcmSourceSettings;
        private readonly Action<LiveSourcePcmContent, LiveSourcePcmContent, int, IPcmSourceSettings> _actualCorrector;
        private LiveSourcePcmContent _previous;

        /// <summary>
        /// Corrected event
        /// </summary>
        public Action<LiveSourcePcmContent> OnCorrectedPcmContent;

        public OverlappingPcmContentCorrector(PcmSourceSettings pcmSourceSettings, Action<LiveSourcePcmContent, LiveSourcePcmContent, int, IPcmSourceSettings> actualCorrector)
        {
            _pcmSourceSettings = pcmSourceSettings;
            _actualCorrector = actualCorrector;
        }

        /// <summary>
        /// PCM settings
        /// </summary>
        public IPcmSourceSettings PcmSourceSettings
        {
            get
            {
                return _pcmSourceSettings;
            }
        }

        /// <summary>
        /// Accepting incoming content and sends to corrected event
        /// </summary>
        /// <param name="pcmContent">Incoming pcm content</param>
        public void OnPcmContent(LiveSourcePcmContent pcmContent)
        {
            if (pcmContent == null)
            {
                return;
            }

            // Each block is held back until the next one arrives, because fixing an overlap can
            // change either block. The last block stays held until PopLast is called.
            if (_previous != null)
            {
                if (_previous.EndTime > pcmContent.BeginTime)
                {
                    // The overlap in milliseconds is turned into a byte count. For example, 10 ms
                    // at 8000 Hz, 1 channel and 16 bits is 160 bytes. Sub-millisecond overlap is
                    // truncated by the int cast.
                    _actualCorrector(_previous, pcmContent, PcmHelper.MillisecondsToBytesCount((int)(_previous.EndTime - pcmContent.BeginTime).TotalMilliseconds, (int)_pcmSourceSettings.SamplingRate, (int)_pcmSourceSettings.Channels, ((int)_pcmSourceSettings.BitsPerSample) >> 3), _pcmSourceSettings);
                }
                else if (_previous.EndTime < pcmContent.BeginTime)
                {
                    // When there is a gap, the next block is moved back so it starts where the
                    // previous one ends, and its length is kept.
                    AdjustNextSampleTime(_previous, pcmContent);
                }
                OnCorrectedPcmContent(_previous);
            }

            // The stored block may still be changed when the following block is corrected.
            _previous = pcmContent;
        }

        /// <summary>
        /// Fix time
        /// </summary>
        /// <param name="previous">Previous pcm in pause case</param>
        /// <param name="next">Next pcm in hold</param>
        public static void AdjustNextSampleTime(LiveSourcePcmContent previous, LiveSourcePcmContent next)
        {
            if (previous == null || next == null)
            {
                return;
            }

            // The duration is kept. For example, a block from 100–120 ms after a previous end of
            // 110 ms becomes 110–130 ms.
            var nextLength = next.EndTime - next.BeginTime;
            next.BeginTime = previous.EndTime;
            next.EndTime = next.BeginTime + nextLength;
        }

        /// <summary>
        /// Returns last element in the corrector (if it exists)
        /// </summary>
        /// <returns>Last pcm</returns>
        public LiveSourcePcmContent PopLast()
        {
            var result = _previous;
            _previous = null;
            return result;
        }
    }
}
