using System;
using System.IO;
using System.Linq;

namespace VideoOS.Mobile.MP4Muxing.FMP4Parser
{
    /// <summary>
    /// Rewrites a fragmented MP4 for streaming: the closing random-access index (mfra), whose
    /// offsets only serve a whole file, is dropped; with joinFragments every moof/mdat pair
    /// becomes one moof (the first one's sequence number and decode time) and one mdat.
    /// </summary>
    public static class Fmp4Remuxer
    {
        public static byte[] Do(byte[] content, bool joinFragments)
        {
            var fragments = Fmp4Fragments.Read(content);
            var output = new MemoryStream();
            if (!joinFragments)
            {
                foreach (var box in fragments.TopBoxes.Where(b => b.Type != "mfra"))
                {
                    box.Write(output);
                }
                return output.ToArray();
            }

            foreach (var box in fragments.TopBoxes.Where(b => b.Type != "moof" && b.Type != "mdat" && b.Type != "mfra"))
            {
                box.Write(output);
            }
            if (fragments.FragmentsCount > 0)
            {
                var payloads = fragments.Samples.Select(s =>
                {
                    var data = new byte[s.Size];
                    Buffer.BlockCopy(content, s.DataOffset, data, 0, data.Length);
                    return data;
                }).ToList();
                Fmp4Fragments.WriteFragment(output, fragments.SequenceNumber, fragments.TrackId, fragments.BaseMediaDecodeTime, fragments.Samples, payloads);
            }
            return output.ToArray();
        }
    }
}
