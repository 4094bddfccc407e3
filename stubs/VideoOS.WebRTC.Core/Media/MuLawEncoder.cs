// Stand-in for the WebRTC stack that VideoOS.WebRTC (239) names (VideoOS.WebRTC.Core.*), which
// stands in no part and no registry serves. G.711 mu-law encoding of 16-bit linear PCM samples.
namespace VideoOS.WebRTC.Core.Media
{
    public static class MuLawEncoder
    {
        private const int Bias = 0x84;
        private const int Clip = 32635;

        /// <summary>Encodes one signed 16-bit sample as a G.711 mu-law byte.</summary>
        public static byte LinearToMuLawSample(short sample)
        {
            int value = sample;
            int sign = (value >> 8) & 0x80;
            if (sign != 0)
            {
                value = -value;
            }
            if (value > Clip)
            {
                value = Clip;
            }
            value += Bias;

            // The segment is the position of the highest set bit above bit 7.
            int exponent = 7;
            for (int mask = 0x4000; (value & mask) == 0 && exponent > 0; mask >>= 1)
            {
                exponent--;
            }
            int mantissa = (value >> (exponent + 3)) & 0x0F;
            return (byte)~(sign | (exponent << 4) | mantissa);
        }
    }
}
