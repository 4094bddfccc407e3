using VideoOS.Utilities.OemResource;

namespace VideoOS.Mobile.CommonUtilities
{
    /// <summary>
    /// The mobile server's OEM resources, read from the signed OEM resource package (resources.xml beside the
    /// utilities library). A package that is missing or whose signature does not verify is refused when the
    /// resources are first asked for, and every later access tries again.
    /// </summary>
    public class OemResources : OemResourceReaderBase
    {
        private static readonly object InstanceSync = new object();
        private static OemResources _instance;

        private OemResources(IResourcesFolderLocator resourcesFolderLocator)
            : base(resourcesFolderLocator)
        {
        }

        public static OemResources Instance
        {
            get
            {
                lock (InstanceSync)
                {
                    return _instance ?? (_instance = new OemResources(new ResourcesFolderLocator()));
                }
            }
        }

        public string CompanyNameShort => GetResourceString();

        public string MobileServerApplicationNameShort => GetResourceString();

        /// <summary>The mobile server's service and product name with the company (the service's account and key).</summary>
        public string MobileServerFullProductName => GetResourceString();

        /// <summary>The product name without the company, as the folders under the vendor's folder are named.</summary>
        public string MobileServerProductNameWithoutCompany => GetResourceString();

        /// <summary>The vendor's folder under the common application data folder.</summary>
        public string OemVendorProgramDataFolderName => GetResourceString();
    }
}
