using System;
using System.Linq;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser
{
    /// <summary>
    /// Reads what a muxed segment holds into its fragment info: timescale, length of the init
    /// part (the boxes before the first moof), fragments, samples and their summed duration.
    /// </summary>
    public static class Fmp4FragmentInfoParser
    {
        public static void Do(byte[] content, Fmp4FragmentInfo fmp4FragmentInfo)
        {
            var fragments = Fmp4Fragments.Read(content);
            fmp4FragmentInfo.Timescale = fragments.Timescale;
            fmp4FragmentInfo.InitSegmentLength = fragments.TopBoxes.FirstOrDefault(b => b.Type == "moof")?.SourceOffset ?? content.Length;
            fmp4FragmentInfo.FragmentsCount = fragments.FragmentsCount;
            fmp4FragmentInfo.SamplesCount = fragments.Samples.Count;
            var units = fragments.Samples.Sum(s => (long)s.Duration);
            fmp4FragmentInfo.MediaDuration = fragments.Timescale == 0
                ? TimeSpan.Zero
                : TimeSpan.FromTicks(units * TimeSpan.TicksPerSecond / fragments.Timescale);
        }
    }
}
