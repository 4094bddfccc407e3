/*
 * Chooses the overlap corrector that matches the configured AudioCorrection mode, either for live
 * content chunks or for data lists. Truncate gives the variants that drop the overlapping start of
 * the incoming audio, and CrossFade gives the blending variants. Off, null settings or any other
 * value give the pass-through Null variants, so neither method returns null.
 */
using VideoOS.Mobile.AudioSource.Pcm;
using VideoOS.Platform.Util;
// ReSharper disable RedundantCaseLabel
// ReSharper disable SwitchStatementHandlesSomeKnownEnumValuesWithDefault

namespace VideoOS.Mobile.AudioSource
{
    public static class StreamSourceSettingsHelper
    {
        public static IOverlappingPcmContentCorrector CreatePcmContentCorrector(IStreamSourceSettings streamSourceSettings, PcmSourceSettings pcmSettings)
        {
            // A null settings object makes the switch value null, which falls through to default.
            switch (streamSourceSettings?.AudioCorrection)
            {
                case AudioCorrection.Off:
                default:
                    break; // no corrector
                case AudioCorrection.Truncate:
                    return new OverlappingPcmContentCorrectorPrevious(pcmSettings);
                case AudioCorrection.CrossFade:
                    return new OverlappingPcmContentCorrectorCrossfade(pcmSettings);
            }

            return new OverlappingPcmContentCorrectorNull(pcmSettings); // default
        }

        public static IOverlappingPcmDataListCorrector CreatePcmDataListCorrector(IStreamSourceSettings streamSourceSettings)
        {
            switch (streamSourceSettings?.AudioCorrection)
            {
                case AudioCorrection.Off:
                default:
                    break; // no corrector
                case AudioCorrection.Truncate:
                    return new OverlappingPcmDataListCorrectorPrevious();
                case AudioCorrection.CrossFade:
                    return new OverlappingPcmDataListCorrectorCrossfade();
            }

            return new OverlappingPcmDataListCorrectorNull(); // default
        }
    }
}
