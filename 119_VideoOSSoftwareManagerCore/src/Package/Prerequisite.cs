using System.Collections.Generic;

namespace VideoOS.SoftwareManager.Core.Package
{
    /// <summary>
    /// Represents a product/update installation that is required and must be present BEFORE the package can be installed
    /// </summary>
    public class Prerequisite
    {
        /// <summary>
        /// The product ID of the product
        /// </summary>
        protected ProductInfo _productInfo;

        /// <summary>
        /// The minimum acceptable version of the product
        /// </summary>
        protected VersionInfo _minVersion;

        /// <summary>
        /// The maximum acceptable version of the product
        /// </summary>
        protected VersionInfo _maxVersion;

        /// <summary>
        /// These versions are also accepted, even if they are not between min and max version
        /// </summary>
        protected List<VersionInfo> _includedVersions;

        /// <summary>
        /// These versions are not accepted, even if they are between min and max version (or equal min or max version)
        /// </summary>
        protected List<VersionInfo> _excludedVersions;

        /// <summary>
        /// The lists are stored by reference and not copied, so later changes made by the caller
        /// show through IncludedVersions and ExcludedVersions.
        /// </summary>
        public Prerequisite(ProductInfo productInfo,
                            VersionInfo minVersion,
                            VersionInfo maxVersion,
                            List<VersionInfo> includedVersions,
                            List<VersionInfo> excludedVersions)
        {
            _productInfo = productInfo;
            // Either bound may be null. ParsePrerequisites passes null when MinVersion or
            // MaxVersion is absent.
            _minVersion = minVersion;
            _maxVersion = maxVersion;
            _includedVersions = includedVersions;
            _excludedVersions = excludedVersions;
        }

        /// <summary>
        /// The product ID of the product
        /// </summary>
        public ProductInfo ProductInfo
        {
            get { return _productInfo; }
        }

        /// <summary>
        /// The minimum acceptable version of the product
        /// </summary>
        public VersionInfo MinVersion
        {
            get { return _minVersion; }
        }

        /// <summary>
        /// The maximum acceptable version of the product
        /// </summary>
        public VersionInfo MaxVersion
        {
            get { return _maxVersion; }
        }

        /// <summary>
        /// These versions are also accepted, even if they are not between min and max version
        /// </summary>
        public List<VersionInfo> IncludedVersions
        {
            get { return _includedVersions; }
        }

        /// <summary>
        /// These versions are not accepted, even if they are between min and max version (or equal min or max version)
        /// </summary>
        public List<VersionInfo> ExcludedVersions
        {
            get { return _excludedVersions; }
        }
    }
}
