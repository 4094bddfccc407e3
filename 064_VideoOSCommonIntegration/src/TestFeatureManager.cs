using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A feature manager to be used for testing
    /// </summary>
    class TestFeatureManager : FeatureManager
    {
        /// <summary>
        /// Set by tests to fix the answer. Every feature name, including null, returns this value,
        /// and the base class null check is bypassed.
        /// </summary>
        public bool FeatureLicensed { get; set; }

        /// <summary>
        /// Checks to see if the feature corresponding to the feature name
        /// is licensed
        /// </summary>
        /// <param name="featureName">feture name to be checked for validity</param>
        /// <returns>true if the feature corresponding to the feature name is licensed</returns>
        public override bool IsFeatureLicensed(string featureName)
        {
            return FeatureLicensed;

        }
    }
}
