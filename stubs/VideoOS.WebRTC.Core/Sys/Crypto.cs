// Stand-in for the WebRTC stack that VideoOS.WebRTC (239) names (VideoOS.WebRTC.Core.*), which
// stands in no part and no registry serves. Random values for ICE credentials and SDP ids.
using System.Security.Cryptography;

namespace VideoOS.WebRTC.Core.Sys
{
    public static class Crypto
    {
        private const string IceChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

        /// <summary>A random string of ICE characters (RFC 8839 ice-char), for ufrag and password.</summary>
        public static string GetRandomIceString(int length)
        {
            var chars = new char[length];
            for (int i = 0; i < length; i++)
            {
                chars[i] = IceChars[RandomNumberGenerator.GetInt32(IceChars.Length)];
            }
            return new string(chars);
        }

        public static ulong GetRandomULong()
        {
            var bytes = new byte[8];
            RandomNumberGenerator.Fill(bytes);
            return System.BitConverter.ToUInt64(bytes, 0) & long.MaxValue;
        }
    }
}
