/*
 * Applies the same overlap and gap correction to whole lists of PcmAudioData, changing each item
 * in place and returning the same list. Items are handled in list order and compared with the end
 * time of the item before them. That end time carries over across calls until Reset clears it. The
 * byte-level work reuses the static ActualCorrector functions of the content correctors, and the
 * Null variant returns lists unchanged.
 */
using System;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.Pcm;

namespace VideoOS.Mobile.AudioSource.Pcm
{
    public interface IOverlappingPcmDataListCorrector
    {
        PcmAudioDataList Do(PcmAudioDataList pcmAudioDataList);
        void Reset();
    }

    public class OverlappingPcmDataListCorrector : IOverlappingPcmDataListCorrector
    {
        private DateTime _lastPacketEndTime;

        private readonly Func<byte[], int, IPcmSourceSettings, byte[]> _corrector;

        public OverlappingPcmDataListCorrector(Func<byte[], int, IPcmSourceSettings, byte[]> corrector)
        {
            Reset();
            _corrector = corrector;
        }

        public PcmAudioDataList Do(PcmAudioDataList pcmAudioDataList)
        {
            if (pcmAudioDataList != null)
            {
                foreach (var pcmAudioData in pcmAudioDataList.DataList)
                {
                    Do(pcmAudioData);
                }
            }

            return pcmAudioDataList;
        }

        public PcmAudioData Do(PcmAudioData pcmAudioData)
        {
            if (pcmAudioData != null)
            {
                if (_lastPacketEndTime != DateTime.MinValue)
                {
                    // Unlike the live content corrector, both an overlap and a gap are corrected
                    // only when under 2 s; an overlap of 3 s, for example, is left as it is.
                    if (Math.Abs((pcmAudioData.DateTime - _lastPacketEndTime).TotalSeconds) < 2)
                    {
                        if (_lastPacketEndTime > pcmAudioData.DateTime)
                        {
                            CallTheCorrector(_lastPacketEndTime, pcmAudioData, _corrector);
                        }
                        else if (_lastPacketEndTime < pcmAudioData.DateTime)
                        {
                            // Only the start time moves back to close the gap; the data is
                            // unchanged.
                            pcmAudioData.DateTime = _lastPacketEndTime;
                        }
                    }
                }

                // This is read after correction, so each item is compared with the previous item's
                // corrected end. An item that was left alone still becomes the new reference.
                _lastPacketEndTime = pcmAudioData.EndDateTime;
            }

            return pcmAudioData;
        }

        public static void CallTheCorrector(DateTime previousEndTime, PcmAudioData pcmAudioData, Func<byte[], int, IPcmSourceSettings, byte[]> corrector)
        {
            if (pcmAudioData == null || corrector == null)
            {
                return;
            }

            // The format used for the conversion comes from the item itself, not from the
            // corrector.
            var bytesToRemove = PcmHelper.MillisecondsToBytesCount((int)(previousEndTime - pcmAudioData.DateTime).TotalMilliseconds,
                                                                   (int)pcmAudioData.PcmSourceSettings.SamplingRate,
                                                                   (int)pcmAudioData.PcmSourceSettings.Channels,
                                                                   (int)pcmAudioData.PcmSourceSettings.BitsPerSample >> 3);
            pcmAudioData.Data = corrector(pcmAudioData.Data, bytesToRemove, pcmAudioData.PcmSourceSettings);
            pcmAudioData.DateTime = previousEndTime;
        }

        public void Reset()
        {
            // MinValue makes the next item start a fresh timeline with no correction.
            _lastPacketEndTime = DateTime.MinValue;
        }
    }

    public class OverlappingPcmDataListCorrectorPrevious : OverlappingPcmDataListCorrector
    {
        public OverlappingPcmDataListCorrectorPrevious() : base(OverlappingPcmContentCorrectorPrevious.ActualCorrector)
        {
        }
    }

    public class OverlappingPcmDataListCorrectorNext : OverlappingPcmDataListCorrector
    {
        public OverlappingPcmDataListCorrectorNext() : base(OverlappingPcmContentCorrectorNext.ActualCorrector)
        {
        }
    }

    public class OverlappingPcmDataListCorrectorCrossfade : OverlappingPcmDataListCorrector
    {
        public OverlappingPcmDataListCorrectorCrossfade() : base(OverlappingPcmContentCorrectorCrossfade.ActualCorrector)
        {
        }
    }

    public class OverlappingPcmDataListCorrectorNull : IOverlappingPcmDataListCorrector
    {
        public PcmAudioDataList Do(PcmAudioDataList pcmAudioDataList)
        {
            return pcmAudioDataList;
        }

        public void Reset()
        {
        }
    }
}
