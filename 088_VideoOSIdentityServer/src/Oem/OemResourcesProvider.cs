using System;
using System.Drawing;
using System.IO;
using VideoOS.Utilities.OemResource;
using VideoOS.Utilities.Xml;

namespace VideoOS.IdentityServer.Oem
{
    /// <summary>
    /// The IdP's branding, read from the signed OEM resource package (resources.xml beside the
    /// utilities library); a package that is missing or whose signature does not verify is
    /// refused when the provider is made.
    /// </summary>
    public class OemResourcesProvider : OemResourceReaderBase, IOemResources
    {
        private static readonly IResourcesFolderLocator Locator = new ResourcesFolderLocator();

        public OemResourcesProvider() : base(Locator)
        {
        }

        /// <summary>
        /// The IdP's folder below common application data and the company's folder.
        /// </summary>
        public string IdpCommonApplicationData =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyName, GetResourceString("IdpInstallDir"));

        public string CompanyName => GetResourceString();

        public Color SiteBackgroundColor => ColorTranslator.FromHtml(GetResourceString());

        public Color FormFooterBackgroundColor => ColorTranslator.FromHtml(GetResourceString());

        public Color FormBackgroundColor => ColorTranslator.FromHtml(GetResourceString());

        public Color FormButtonBackgroundColor => ColorTranslator.FromHtml(GetResourceString());

        public string SiteFavIcon => GetResourceString();

        /// <summary>
        /// A vector image item, which the base reads as no string: taken from the package that the
        /// constructor has verified.
        /// </summary>
        public VectorGraphicsResource FormHeaderImage =>
            new OemResourcePackage(SafeXmlDocument.Load(Locator.ResourceFilePath)).GetResourceItem(nameof(FormHeaderImage))?.ResourceValueAsObject as VectorGraphicsResource
            ?? throw new MissingOemResourceException();

        public string IdpReturnUrl => GetResourceString();
    }
}
