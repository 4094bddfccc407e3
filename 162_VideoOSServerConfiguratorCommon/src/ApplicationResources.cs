/*
 * Exposes branding values, such as names, an install folder, an icon and links, read from a signed
 * OEM resource XML file. Each property passes its own member name through CallerMemberName to
 * GetResource, which loads the file on first use and returns the item with that name cast to the
 * property type. Loading reads resources.xml beside the executing assembly unless a locator was
 * injected, with DTD processing and external resolution disabled. A package whose signature does
 * not verify raises SecurityException.
 */
using VideoOS.Utilities.OemResource;
using VideoOS.ServerConfigurator.Interfaces;
using System.Drawing;
using System.Security;
using System.Xml;
using System.IO;
using System.Runtime.CompilerServices;

namespace VideoOS.ServerConfigurator.Common
{
    public class ApplicationResources : IApplicationResources
    {
        private OemResourcePackage _oemResourcePackage;

        private const string ResourceFilename = "resources.xml";

        public string CompanyName => GetResource<string>();

        public string ProductNameWithoutCompany => GetResource<string>();

        public string ServerConfiguratorInstallFolder => GetResource<string>();

        public string ServerConfiguratorApplicationName => GetResource<string>();

        public Icon ServerConfiguratorIcon => GetResource<Icon>();

        public string CertificateGuideUri => GetResource<string>();

        public string RegisterTabLearnMoreLink => GetResource<string>();

        private IResourcesFolderLocator resourcesFolderLocator;

        internal ApplicationResources(IResourcesFolderLocator locator)
        {
            resourcesFolderLocator = locator;
        }

        public ApplicationResources()
        {
        }

        public void LoadAndValidate()
        {
            // The public constructor leaves the locator null, so the default file location is
            // used.
            var locator = this.resourcesFolderLocator ?? new ResourcesFolderLocator(ResourceFilename);
            LoadAndValidate(locator);
        }

        /// <summary>
        /// The lookup key is the calling property's name, so renaming a property changes which
        /// resource item is read.
        /// </summary>
        private T GetResource<T>([CallerMemberName] string name = "")
        {
            if (_oemResourcePackage == null)
            {
                LoadAndValidate();
            }

            return (T)_oemResourcePackage.GetResourceItem(name).ResourceValueAsObject;
        }

        private void LoadAndValidate(IResourcesFolderLocator locator)
        {
            var readerSettings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null
            };

            using (var reader = XmlReader.Create(locator.GetResourceFilePath, readerSettings))
            {
                var resourceDocument = new XmlDocument() { XmlResolver = null };
                resourceDocument.Load(reader);
                _oemResourcePackage = new OemResourcePackage(resourceDocument);
                if (!_oemResourcePackage.ValidateSignature())
                {
                    throw new SecurityException("The OEM resource file is signed with an invalid signature.");
                }
            }
        }
    }
}
