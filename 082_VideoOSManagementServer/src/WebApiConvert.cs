/*
 * Maps each of three DevicePosition values to a lowercase word; any other value, including
 * undefined ones, gives "unknown mount".
 */
using VideoOS.Common.Integration;

namespace VideoOS.Management.Server
{
    internal static class WebApiConvert
    {
        public static string ToString(DevicePosition position)
        {
            switch (position)
            {
                case DevicePosition.Ceiling: return "ceiling";
                case DevicePosition.Wall: return "wall";
                case DevicePosition.Ground: return "ground";
                default: return "unknown mount";
            }
        }
    }
}
