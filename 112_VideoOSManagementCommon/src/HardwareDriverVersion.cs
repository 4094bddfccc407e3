using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Class carrying the driver version string and driver revision
    /// </summary>
    public class HardwareDriverVersion
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareDriverVersion"/> class.
        /// </summary>
        /// <param name="driverVersion">The driver version.</param>
        /// <param name="xmlVersion">The XML version.</param>
        public HardwareDriverVersion(string driverVersion, string xmlVersion)
        {
            if (driverVersion == null)
            {
                throw new ArgumentNullException("driverVersion");
            }
            if (xmlVersion == null)
            {
                throw new ArgumentNullException("xmlVersion");
            }

            // Check if the hardware driver is a "Device Pack" driver or a interconnected driver
            if (driverVersion.Contains("Device Pack") || driverVersion.Contains("DevicePack"))
            {
                DriverType = DriverType.DevicePack;
                // Contains() is case-sensitive but IndexOf here ignores case; since Contains has
                // already matched the exact text, the index is always found.
                if (driverVersion.Contains(", Flags:"))
                {
                    var index = driverVersion.IndexOf(", Flags:", StringComparison.OrdinalIgnoreCase);
                    DriverVersion = driverVersion.Remove(index);
                }
                else
                {
                    DriverVersion = driverVersion.Replace("DevicePack", "Device Pack");
                }
            }
            // This is checked separately, so a string containing both markers ends as
            // InterconnectedProduct with the unmodified text.
            if (driverVersion.Contains("Interconnected product driver"))
            {
                DriverType = DriverType.InterconnectedProduct;
                DriverVersion = driverVersion;
            }
            // Strips the keyword wrapper, for example "$Revision: 1234 $" becomes "1234". Text
            // without the wrapper is kept as is.
            Revision = xmlVersion.Replace("$Revision: ", "").Replace(" $", "");
        }

        /// <summary>
        /// Gets the driver version string.
        /// </summary>
        /// <value>The driver version.</value>
        public string DriverVersion { get; private set; }

        /// <summary>
        /// Gets the type of the driver.
        /// <see href="Driver Type"/>
        /// </summary>
        /// <value>The type of the driver.</value>
        public DriverType DriverType { get; private set; }

        /// <summary>
        /// Gets the driver revision number from SVN. This is replaced for each commit to SVN.
        /// </summary>
        /// <value>The revision number.</value>
        public string Revision { get; private set; }
    }
}
