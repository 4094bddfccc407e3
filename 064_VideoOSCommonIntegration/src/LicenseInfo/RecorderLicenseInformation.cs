using System;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Represents license information for generic recorder licenses.
    /// </summary>
    [Serializable]
    public class RecorderLicenseInformation
    {
        /// <summary>
        /// Used for how many hardware that is currently activated
        /// </summary>
        public int Used { get; set; }

        /// <summary>
        /// Free to be used from how many hardware
        /// </summary>
        public int Available { get; set; }

        /// <summary>
        /// Used for how many hardware is missing license
        /// </summary>
        public int Missing { get; set; }
    }
}
