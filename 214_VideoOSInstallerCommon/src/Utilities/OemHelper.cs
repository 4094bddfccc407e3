/*
 * Reads branding values such as company name, product name, icon, background image and two
 * optional links from Resource.xml, which sits in the folder of the executing assembly. The
 * constructor runs the load, so the properties are filled once construction returns. Values are
 * read only if the package signature checks out. On a bad signature or any exception, an error
 * message box is shown and the fields not yet set stay null. The icon and image are held in static
 * fields, so they are shared by all instances, and each later successful load overwrites them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Xml;
using VideoOS.Installer.Common.Properties;
using VideoOS.Utilities.OemResource;
using VideoOS.Utilities.Xml;

namespace VideoOS.Installer.Common.Utilities
{
    public class OemHelper
    {
        private OemResourcePackage _oem;
        private string _companyName;
        private string _productNameWithoutCompany;
        private string _upgradeLicenseUrl;
        /// <summary>
        /// Static, unlike the other fields, so every OemHelper returns whatever icon was loaded
        /// last.
        /// </summary>
        private static Icon _installerIcon;
        private static Image _backgroundImage;
        private string _certificateGuideUri;

        public string CompanyName => _companyName;
        public string ProductNameWithoutCompany => _productNameWithoutCompany;
        public Icon InstallerIcon => _installerIcon;
        public Image BackgroundImage => _backgroundImage;
        public string UpgradeLicenseUrl => _upgradeLicenseUrl;
        public string CertificateGuideUri => _certificateGuideUri;

        public OemHelper() => LoadResourceFile();

        private void LoadResourceFile()
        {
            var resourceDoc = new XmlDocument();
            try
            {
                resourceDoc = SafeXmlDocument.Load(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Resource.xml"));
                _oem = new OemResourcePackage(resourceDoc);
                // Nothing is read from an unsigned or altered package. All properties then stay
                // null.
                if (_oem.ValidateSignature())
                {
                    _companyName = SupportResourceItems.String.ByKey(OemResourceItemString.Key.CompanyName).FromPackage(_oem).Value;
                    _productNameWithoutCompany = SupportResourceItems.String.ByKey(OemResourceItemString.Key.ProductNameWithoutCompany).FromPackage(_oem).Value;
                    _installerIcon = SupportResourceItems.Icon.ByKey(OemResourceItemIcon.Key.Icon).FromPackage(_oem).Value;
                    // Converts the item's image through a GDI bitmap handle into a new Image
                    // object.
                    _backgroundImage = Image.FromHbitmap(SupportResourceItems.Image.ByKey(OemResourceItemImage.Key.BackgroundImage).FromPackage(_oem).Value.GetHbitmap());
                    // The null-conditional makes these two optional, so an absent item gives null.
                    // The four reads above dereference the item directly, so a missing one would
                    // end in the catch below.
                    _upgradeLicenseUrl = SupportResourceItems.String.ByKey(OemResourceItemString.Key.UpgradeLicenseUrl).FromPackage(_oem)?.Value;
                    _certificateGuideUri = SupportResourceItems.String.ByKey(OemResourceItemString.Key.CertificateGuideUri).FromPackage(_oem)?.Value;
                }
                else
                {
                    MessageHelper.ShowInstallerMessageBox(Resources.MessageBox_InvalidResourceSignatureCaption, Resources.MessageBox_InvalidResourceSignatureText, InstallerMessageBoxIcon.Error,InstallerMessageBoxButtons.OK);
                }
            }
            catch (Exception e)
            {
                // Reuses the signature-failure caption but shows the exception's own message as
                // the text.
                MessageHelper.ShowInstallerMessageBox(Resources.MessageBox_InvalidResourceSignatureCaption, e.Message, InstallerMessageBoxIcon.Error, InstallerMessageBoxButtons.OK);
            }
        }
    }
}
