/*
 * Holds the outcome of a license calculation for one piece of hardware: its macAddress key, three
 * descriptive names and the number of channel licenses it needs.
 * LicenseFactory.CreateLicenseCalculationResult builds these objects, and they are read-only
 * afterwards because every setter is private.
 */
using System;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    internal class LicenseCalculationResult : ILicenseCalculationResult
    {
        #region Constructor

        public LicenseCalculationResult(string macAddress, string modelName, string driverName, string hardwareName, int channelLicenses)
        {
            // A null or empty macAddress throws ArgumentNullException in both cases, because
            // macAddress is the one text field with no fallback.
            if (string.IsNullOrEmpty(macAddress))
            {
                throw new ArgumentNullException(nameof(macAddress));
            }
            if (channelLicenses < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(channelLicenses));
            }

            // The three name fields are optional. A null name becomes an empty string, so these
            // properties never return null.
            if (modelName == null)
            {
                modelName = string.Empty;
            }
            if (driverName == null)
            {
                driverName = string.Empty;
            }
            if (hardwareName == null)
            {
                hardwareName = string.Empty;
            }

            this.MacAddress = macAddress;
            this.ModelName = modelName;
            this.DriverName = driverName;
            this.HardwareName = hardwareName;
            this.ChannelLicenses = channelLicenses;
        }

        #endregion Constructor


        #region ILicenseCalculationResult Members

        public string MacAddress
        {
            get;
            private set;
        }

        public string ModelName
        {
            get;
            private set;
        }

        public string DriverName
        {
            get;
            private set;
        }

        public string HardwareName
        {
            get;
            private set;
        }

        /// <summary>
        /// This value is zero or more, since the constructor rejects negatives. The information
        /// report lists values above 1 in its table and adds the rest to a single count.
        /// </summary>
        public int ChannelLicenses
        {
            get;
            private set;
        }

        #endregion ILicenseCalculationResult Members
    }
}
