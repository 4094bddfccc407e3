using System;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Contains the hardware license counts.
    /// </summary>
    public class HardwareLicenseInformation
    {
        /// <summary>
        /// Gets or sets the count of pool available.
        /// </summary>
        /// <value>
        /// The available.
        /// </value>
        public int Available { get; set; }
        /// <summary>
        /// Gets or sets the count used.
        /// </summary>
        /// <value>
        /// The used.
        /// </value>
        public int Used { get; set; }
        /// <summary>
        /// Gets or sets the count of temporary.
        /// </summary>
        /// <value>
        /// The temporary.
        /// </value>
        public int Temporary { get; set; }
        /// <summary>
        /// Gets or sets the count of expired licenses.
        /// </summary>
        /// <value>
        /// The expired.
        /// </value>
        public int Expired { get; set; }
        /// <summary>
        /// Gets or sets the count of replaced hardwares.
        /// </summary>
        /// <value>
        /// The replaced.
        /// </value>
        public int Replaced { get; set; }
        /// <summary>
        /// Gets or sets the missing count.
        /// </summary>
        /// <value>
        /// The missing.
        /// </value>
        public int Missing { get; set; }
        /// <summary>
        /// Gets or sets the total replacement limit.
        /// </summary>
        /// <value>
        /// The total replacement limit.
        /// </value>
        public int TotalReplacementLimit { get; set; }
        /// <summary>
        /// Gets or sets the first grace expiration date.
        /// </summary>
        /// <value>
        /// The first grace expiration date.
        /// </value>
        public DateTime FirstGraceExpirationDate { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareLicenseInformation"/> class.
        /// </summary>
        public HardwareLicenseInformation()
        {
            // MaxValue means no grace expiration is known yet, so taking the minimum over several
            // dates starts from this value without a special case.
            FirstGraceExpirationDate = DateTime.MaxValue;
        }
    }
}
