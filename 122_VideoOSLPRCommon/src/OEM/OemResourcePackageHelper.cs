using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;
using VideoOS.Utilities.OemResource;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Common.OEM
{
    /// <summary>
    /// OEM resource package. Localization and customization.
    /// </summary>
    public class OemResourcePackageHelper
    {
        private const string ResourceFilename = "resources.xml";
        private readonly string _resourceFilePath;
        private readonly Lazy<OemResourcePackage> _oemResourcePackage;

        public OemResourcePackageHelper(bool useGlobalResourceFile) : this(new ResourcesFolderLocator(ResourceFilename, useGlobalResourceFile))
        {
        }

        public OemResourcePackageHelper(IResourcesFolderLocator resourcesFolderLocator)
        {
            if (resourcesFolderLocator == null)
                throw new ArgumentNullException("resourcesFolderLocator");

            _resourceFilePath = resourcesFolderLocator.ResourceFilePath;
            // The file is read and parsed on first use, not when the helper is built, so a missing
            // or bad file fails at the first lookup.
            _oemResourcePackage = new Lazy<OemResourcePackage>(() =>
            {
                var doc = new XmlDocument { XmlResolver = null };
                // XmlResolver is null on both the reader and the document, so external entities
                // and DTDs are never loaded.
                var xmlReader = XmlReader.Create(_resourceFilePath, new XmlReaderSettings { XmlResolver = null }); // Security improvement - allow parsing but never read keys from external DTD
                doc.Load(xmlReader);
                return new OemResourcePackage(doc);
            });
        }

        /// <summary>
        /// True if the loaded custom package is valid. 
        /// Always test explicitly for package validity.
        /// </summary>
        public bool IsLoadedOemResourcePackageValid
        {
            get
            {
                // Loading does not check the signature, so callers must test this before trusting
                // values.
                return _oemResourcePackage.Value.ValidateSignature();
            }
        }
        /// <summary>
        /// Get a resource string
        /// </summary>
        /// <param name="name">The name of the string requested. Default constructed from caller if not specified by caller.</param>
        /// <returns>A resource value from the resource package.</returns>
        public string GetResourceString([CallerMemberName] string name = "")
        {
            var resourceItem = _oemResourcePackage.Value.GetResourceItem(name);
            if (resourceItem == null)
            {
                // An absent item gives the name in square brackets, for example
                // "[LPRServiceName]", and never null.
                return "[" + name + "]";
            }
            // A value that is not a string gives null.
            return resourceItem.ResourceValueAsObject as string;
        }
    }
}
