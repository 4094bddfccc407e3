using System;
using System.Runtime.CompilerServices;
using System.Xml;
using VideoOS.Utilities.OemResource;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.LPR.Common
{
    /// <summary>
    /// Helper class to retrieve the resources defined in the resource package.
    /// </summary>
    public class OemResourcePackageHelper
    {
        private const string ResourceFilename = "resources.xml";
        private readonly string _resourceFilePath;
        private readonly Lazy<OemResourcePackage> _oemResourcePackage;

        /// <summary>
        /// Creates the helper object of OemResourcePackageHelper using either the global or the plugin specific resource file.
        /// </summary>
        /// <param name="useGlobalResourceFile">true => use global prefix resource file, false => plugin specific resource file</param>
        public OemResourcePackageHelper(bool useGlobalResourceFile) :
            this(new ResourcesFolderLocator(ResourceFilename, useGlobalResourceFile))
        {
        }

        /// <summary>
        /// Creates the helper object with the given resources folder locator.
        /// </summary>
        /// <param name="resourcesFolderLocator">Locator to find file path of the resource package</param>
        public OemResourcePackageHelper(IResourcesFolderLocator resourcesFolderLocator)
        {
            // Checked before use so the failure names the argument rather than surfacing as a null
            // dereference.
            if (resourcesFolderLocator == null)
            {
                throw new ArgumentNullException("resourcesFolderLocator");
            }
            // The path is read once here; later changes in the locator are not seen by the lazy
            // loader.
            _resourceFilePath = resourcesFolderLocator.ResourceFilePath;
            // The package is read on first use of Value, not at construction, so a missing or
            // malformed file surfaces as an exception from the first property or method call. The
            // default Lazy mode is thread-safe, so concurrent first callers share one load.
            _oemResourcePackage = new Lazy<OemResourcePackage>(
                () =>
                {
                    XmlDocument resourceDocument = new XmlDocument();
                    resourceDocument.Load(_resourceFilePath);
                    return new OemResourcePackage(resourceDocument);
                });
        }

        /// <summary>
        /// Gets a value indicating whether this object is with a valid signature or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if it is a signed package with a valid signature; otherwise, <c>false</c>.
        /// </value>
        public bool IsLoadedOemResourcePackageValid
        {
            // Validation runs on every access, and the first access also loads the file.
            get { return _oemResourcePackage.Value.ValidateSignature(); }
        }

        /// <summary>
        /// Reads the resource string with the specified resource name.
        /// </summary>
        /// <param name="name">The name of the resource. If it is not specified, the current method's name will be used.</param>
        /// <returns>The value of the resource.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "CallerMemberName is used for convenience, and requires a default parameter.")]
        public string GetResourceString([CallerMemberName]string name="")
        {
            OemResourceItemBase item = _oemResourcePackage.Value.GetResourceItem(name);
            if (item == null)
            {
                // A missing entry returns the name in brackets, so "Title" becomes "[Title]",
                // making absent resources visible in the UI instead of empty.
                return "[" + name + "]";
            }
            // A non-string value yields null here, unlike a missing entry, which yields the
            // bracketed name.
            return item.ResourceValueAsObject as string;
        }
    }
}
