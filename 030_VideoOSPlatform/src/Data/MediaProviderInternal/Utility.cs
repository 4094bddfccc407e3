/*
 * Internal helpers for the media provider: token checks, adapter MAC lookup and channel mapping.
 * GetHashType picks a hash by the length of a hex token. GetExpectedToken rebuilds a token by
 * hashing the password, appending that hash to date and secret, and hashing again, which gives
 * uppercase hex. The MAC helpers query Windows Management Instrumentation for IP-enabled adapters
 * and return addresses with dashes. The channel helpers shift PCM channels by MicChannelsOffset,
 * so PCM and JPEG channels keep distinct numbers, and choose the provider channel class from the
 * content type.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using VideoOS.Platform.Util;
using System.Management;

namespace VideoOS.Platform.Data.MediaProviderInternal
{
    internal static class Utility
    {
        internal enum HashType
        {
            NotSupported,
            MD5,
            SHA256
        }

        internal const int MicChannelsOffset = 100;

        internal static HashType GetHashType(string input)
        {
            // A hex digest has two characters per byte, so 32 characters match MD5's 16 bytes and
            // 64 match SHA-256's 32 bytes. Any other length is unsupported.
            switch (input.Length)
            {
                case 32:
                    return HashType.MD5;
                case 64:
                    return HashType.SHA256;
            }
            return HashType.NotSupported;
        }

        internal static string GetExpectedToken(string date, string secret, string password, HashType hashType)
        {
            if (hashType == HashType.SHA256)
            {
                // The password is hashed on its own first. The hex of that hash is appended to
                // date and secret and hashed again with the same algorithm.
                return SHA256Hex64(date + secret + SHA256Hex64(password));
            }

            try
            {
                // MD5.Create throws InvalidOperationException on systems that enforce FIPS mode.
                // That case is logged and falls through to null, as does NotSupported.
                if (hashType == HashType.MD5)
                {
                    return MD5Hex32(date + secret + MD5Hex32(password));
                }
            }

            catch (InvalidOperationException)
            {
                EnvironmentManager.Instance.Log(true, "MediaProvider.GetExpectedToken", "MD5 is not supported on FIPS compliant system.");
            }

            return null;
        }

        internal static string MD5Hex32(string inputString)
        {
            if (inputString == null)
                throw new ArgumentNullException("inputString");
            var md = MD5.Create();
            var inputBytes = Encoding.UTF8.GetBytes(inputString);
            var hash = md.ComputeHash(inputBytes);
            // BitConverter.ToString gives dash-separated pairs; removing the dashes leaves 32
            // uppercase hex characters.
            return BitConverter.ToString(hash).Replace("-", "");
        }

        internal static string SHA256Hex64(string inputString)
        {
            if (inputString == null)
                throw new ArgumentNullException("inputString");
            var md = SHA256.Create();
            var inputBytes = Encoding.UTF8.GetBytes(inputString);
            var hash = md.ComputeHash(inputBytes);
            // Same format as MD5Hex32, but 64 characters long.
            return BitConverter.ToString(hash).Replace("-", "");
        }

        internal static string[] GetMACChoices()
        {
#pragma warning disable CA1416
            using (var mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            {
                using (var instances = mc.GetInstances())
                {
                    // The array is sized for every adapter, and i tracks the last filled slot.
                    // Take(i + 1) trims the unused tail, so with no IP-enabled adapter the result
                    // is empty.
                    string[] result = new string[instances.Count];
                    int i = -1;
                    foreach (var x in instances)
                    {
                        using (x)
                        {
                            if ((bool)x["IPEnabled"] == true)
                            {
                                var mac = x["MacAddress"].ToString();
                                // Colon separators become dashes, matching the form GetMAC
                                // returns.
                                result[++i] = mac.Replace(':', '-');
                            }
                        }
                    }
                    return result.Take(i + 1).ToArray();
                }
            }
#pragma warning restore CA1416
        }

        internal static string GetMAC(string mask)
        {
#pragma warning disable CA1416
            using (var mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            {
                var result = string.Empty;
                var found = false;
                using (var instances = mc.GetInstances())
                {
                    foreach (var x in instances)
                    {
                        using (x)
                        {
                            if ((bool)x["IPEnabled"] == true)
                            {
                                var ips = (string[])x["IPAddress"];
                                // result is overwritten for every IP-enabled adapter. If none
                                // matches the mask, the MAC of the last IP-enabled adapter is
                                // returned, and with no IP-enabled adapter at all the result is an
                                // empty string.
                                result = x["MacAddress"].ToString();
                                // An empty mask matches any adapter with at least one address.
                                // Otherwise an address must start with the mask as a plain text
                                // prefix.
                                if (ips.Any(ip => mask == string.Empty || ip.StartsWith(mask)))
                                {
                                    found = true;
                                }
                            }
                        }

                        // The check sits outside the using block, so the current instance is
                        // disposed before the loop exits.
                        if (found)
                            break;
                    }
                }
                result = result.Replace(":", "-");
                return result;
            }
#pragma warning restore CA1416
        }

        internal static int GetChannelFromMediaContent(int channel, MediaContent content)
        {
            if (content == MediaContent.Pcm)
            {
                // For example, channel 3 with Pcm content becomes 103; any other content keeps its
                // number.
                channel += MicChannelsOffset;
            }
            return channel;
        }

        internal static int GetChannelFromRequestHeader(RequestHeader requestHeader)
        {
            // When a session is present, its channel and content replace the header's own Channel
            // and pass through the PCM offset.
            if (requestHeader.MediaProviderSession != null)
            {
                return GetChannelFromMediaContent(requestHeader.MediaProviderSession.Channel, requestHeader.MediaProviderSession.MediaContent);
            }
            return requestHeader.Channel;
        }

        internal static MediaProviderChannel CreateMediaProviderFromMediaContent(int channel, MediaContent content)
        {
            if (content == MediaContent.Pcm)
            {
                // Any content other than Pcm gets a JPEG channel.
                return new PcmMediaProviderChannel(channel);
            }
            return new JpegMediaProviderChannel(channel);
        }
    }
}
