using System.Collections.Generic;
using VideoOS.Common;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Used to generate a license report from the calculation results.
    /// </summary>
    public interface ILicenseReportGenerator
    {
        /// <summary>
        /// The report comes back as raw bytes; reportProperties keys are not fixed here.
        /// </summary>
        byte[] GenerateReport(IEnumerable<ILicenseCalculationResult> calculationResults, ILicenseDocument licenseDocument, Dictionary<string, string> reportProperties);
    }
}
