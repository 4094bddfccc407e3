using System.Collections.Generic;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// The class hold various data pertaining to the license information on multiple hardware devices
    /// </summary>
    public sealed class LicenseReportInformation
    {
        private List<ILicenseCalculationResult> _licenseCalculationResults;

        /// <summary>
        /// Any missing license in the system
        /// </summary>
        public bool MissingLicenses { get; set; }

        /// <summary>
        /// whether any single device, uses multiple license
        /// </summary>
        public bool MultiLicenseHardware { get; set; }

        /// <summary>
        /// Related license feed calculation
        /// </summary>
        public List<ILicenseCalculationResult> LicenseCalculationResults
        {
            get
            {
                // Created lazily so the getter never returns null, even after the setter was given
                // null.
                return _licenseCalculationResults ?? (_licenseCalculationResults = new List<ILicenseCalculationResult>());
            }

            set
            {
                _licenseCalculationResults = value;
            }
        }
    }
}
