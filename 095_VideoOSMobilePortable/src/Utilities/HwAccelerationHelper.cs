/*
 * Counts a server's user connections whose hardware decoding status names Intel or Nvidia
 * acceleration, and turns those counts into a display string. The counting path walks each mobile
 * user's connections, the string overloads narrow the counts to booleans, and the server-wide
 * check looks for any connection with a given status.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class HwAccelerationHelper
    {
        public const string NoAcceleration = "ipp";
        public const string HwAccelerationPrefix = "hardware";
        public const string IntelAcceleration = "hardwareIntel";
        public const string NvidiaAcceleration = "hardwareNvidia";
        public const string Intel = "Intel";
        public const string Nvidia = "Nvidia";

        public static void GetHwAccelerationCount(ServerStatus status, out int intelAccelerated, out int nvidiaAccelerated)
        {
            intelAccelerated = nvidiaAccelerated = 0;
            // A null status or a null user list leaves both counts at 0.
            if (status?.MobileUsers == null)
            {
                return;
            }

            // Local counters are used because a lambda cannot capture out parameters; they are
            // copied out at the end.
            var intelAcceleratedCount = 0;
            var nvidiaAcceleratedCount = 0;
            status.MobileUsers.Foreach(user =>
            {
                user.UserConnections.Foreach(stream =>
                {
                    if (string.IsNullOrEmpty(stream.HardwareDecodingStatus))
                    {
                        return;
                    }

                    // The status must equal the constant exactly, case included. Each connection
                    // counts once, Intel is checked first, and any other value, such as the
                    // no-acceleration one, is not counted.
                    if (HasAcceleration(stream, IntelAcceleration))
                    {
                        intelAcceleratedCount++;
                    }
                    else if (HasAcceleration(stream, NvidiaAcceleration))
                    {
                        nvidiaAcceleratedCount++;
                    }
                });
            });

            intelAccelerated = intelAcceleratedCount;
            nvidiaAccelerated = nvidiaAcceleratedCount;
        }

        public static string GetHwAccelerationString(ServerStatus status, out int intelAccelerated, out int nvidiaAccelerated)
        {
            GetHwAccelerationCount(status, out intelAccelerated, out nvidiaAccelerated);
            return GetHwAccelerationString(intelAccelerated, nvidiaAccelerated);
        }

        public static string GetHwAccelerationString(int intelAccelerated, int nvidiaAccelerated)
        {
            return GetHwAccelerationString(intelAccelerated > 0, nvidiaAccelerated > 0);
        }

        public static string GetHwAccelerationString(bool intelAccelerated, bool nvidiaAccelerated)
        {
            // Both vendors give "Nvidia, Intel", one gives its own name, and none gives the empty
            // string; counts of 3 and 0 give "Intel".
            if (nvidiaAccelerated && intelAccelerated)
            {
                return "Nvidia, Intel";
            }

            if (nvidiaAccelerated)
            {
                return Nvidia;
            }

            if (intelAccelerated)
            {
                return Intel;
            }

            return "";
        }

        public static bool HasAcceleration(ServerStatus status, string accelerationType)
        {
            // Unlike the counting method this does not guard against a null status or user list.
            return status.MobileUsers.Exists(user => user.UserConnections.Exists(stream => HasAcceleration(stream, accelerationType)));
        }

        public static bool HasAcceleration(UserConnection stream, string accelerationType)
        {
            // string.Equals compares ordinally and with case, so a null or differently cased
            // status does not match.
            return string.Equals(stream.HardwareDecodingStatus, accelerationType);
        }
    }
}
