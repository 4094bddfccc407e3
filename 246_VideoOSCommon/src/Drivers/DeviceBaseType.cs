using System;

namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Represent basic device types as constants for using in xml files.
    /// </summary>
    public static class DeviceBaseType
    {
        /// <summary>
        /// Are used to identify NetworkCameras, also used as .net datatype for this device type
        /// </summary>
        public const string NetworkCamera = "NetworkCamera";

        /// <summary>
        /// Are used to identify NetworkInputs, also used as .net datatype for this device type
        /// </summary>
        public const string NetworkInput = "NetworkInput";

        /// <summary>
        /// Are used to identify NetworkOutputs, also used as .net datatype for this device type
        /// </summary>
        public const string NetworkOutput = "NetworkOutput";

        /// <summary>
        /// Are used to identify NetworkMicrophones, also used as .net datatype for this device type
        /// </summary>
        public const string NetworkMicrophone = "NetworkMicrophone";

        /// <summary>
        /// Are used to identify NetworkSpeakers, also used as .net datatype for this device type
        /// </summary>
        public const string NetworkSpeaker = "NetworkSpeaker";

        #region helper bool functions

        /// <summary>
        /// Case-insensitive, culture-invariant match, so "networkcamera" also matches. A null type
        /// compares as less than the constant and returns false.
        /// </summary>
        public static bool IsNetworkCamera(string type)
        {
            return (String.Compare(NetworkCamera, type, true,
                System.Globalization.CultureInfo.InvariantCulture) == 0);
        }

        /// <summary>
        /// The same matching rule applies to each of the helpers below.
        /// </summary>
        public static bool IsNetworkInput(string type)
        {
            return (String.Compare(NetworkInput, type, true,
                System.Globalization.CultureInfo.InvariantCulture) == 0);
        }

        public static bool IsNetworkOutput(string type)
        {
            return (String.Compare(NetworkOutput, type, true,
                System.Globalization.CultureInfo.InvariantCulture) == 0);
        }

        public static bool IsNetworkMicrophone(string type)
        {
            return (String.Compare(NetworkMicrophone, type, true,
                System.Globalization.CultureInfo.InvariantCulture) == 0);
        }

        public static bool IsNetworkSpeaker(string type)
        {
            return (String.Compare(NetworkSpeaker, type, true,
                System.Globalization.CultureInfo.InvariantCulture) == 0);
        }

        #endregion
    }
}
