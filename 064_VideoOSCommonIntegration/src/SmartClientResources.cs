using VideoOS.Utilities.OemResource;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provides access to localized Smart Client resources.
    /// </summary>
    public class SmartClientResources : ApplicationResources
    {
        /// <summary>
        /// Instances are created only inside this assembly, from a resource package.
        /// </summary>
        internal SmartClientResources(OemResourcePackage resourcePackage)
            : base(resourcePackage)
        {
        }

        /// <summary>
        /// Returns empty string. For SmartClient resources version does not apply.
        /// </summary>
        public override string Version
        {
            get
            {
                // This is never null, so callers can rely on an empty Version for this resource
                // set.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a string that contains localized name of current brand.
        /// </summary>
        public string BrandName
        {
            get
            {
                // The key strings must match entry names in the resource package.
                return GetResourceString("BrandName");
            }
        }

        /// <summary>
        /// Gets a string that contains localized name of current client.
        /// </summary>
        public string ClientName
        {
            get
            {
                return GetResourceString("ClientName");
            }
        }

        /// <summary>
        /// Gets a string that contains localized name of current client's player.
        /// </summary>
        public string ClientPlayerName
        {
            get
            {
                return GetResourceString("ClientPlayerName");
            }
        }

        /// <summary>
        /// Gets a string that contains localized company name.
        /// </summary>
        public string Company
        {
            get
            {
                return GetResourceString("Company");
            }
        }
    }
}
