using VideoOS.Utilities.OemResource;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Gets the vendor's resources from the OEM resource package (the management server's product info reads them).
    /// </summary>
    public class VendorResources : ApplicationResources
    {
        public VendorResources(OemResourcePackage resourcePackage)
            : base(resourcePackage)
        {
        }

        /// <summary>
        /// The id of the vendor's sub-product; null when the package names none.
        /// </summary>
        public string SubProductId
        {
            get { return TryGetResourceString("SubProductId", out string value) ? value : null; }
        }
    }
}
