using System;
using System.Runtime.CompilerServices;
using VideoOS.Utilities.Xml;

namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// Base class for all readers of OEM Resources 
    /// </summary>
    [CLSCompliant(true)]
    public abstract class OemResourceReaderBase
    {
        private readonly OemResourcePackage _oemResourcePackage;

        /// <summary>
        /// Initializes a new instance of the <see cref="OemResourceReaderBase"/> class with the given folder locator
        /// for the embedded resources.
        /// </summary>
        /// <param name="resourcesFolderLocator">
        /// The resources folder locator, which implements a single method capable of determining
        /// where the OEM Resource Package is located.
        /// </param>
        public OemResourceReaderBase(IResourcesFolderLocator resourcesFolderLocator)
        {
            if (resourcesFolderLocator == null) throw new ArgumentNullException(nameof(resourcesFolderLocator));

            var resourcePackageXmlDocument = SafeXmlDocument.Load(resourcesFolderLocator.ResourceFilePath);
            _oemResourcePackage = new OemResourcePackage(resourcePackageXmlDocument);
            // A package whose signature does not verify, including one with no signature, is
            // rejected when the reader is constructed, before any value is read.
            if (!_oemResourcePackage.ValidateSignature())
            {
                throw new InvalidOemResourceException();
            }
        }

        /// <summary>
        /// Return the string value of a resource item specified by the name of the calling property or method.
        /// </summary>
        /// <param name="name">
        /// The name of the resource item to get the value of. When leaving the parameter empty,
        /// the name of the calling property or method is used instead.
        /// </param>
        /// <returns>A string representing the value of the resource item.</returns>
        /// <remarks>
        /// The caller will be assumed to be a resource item property of string type,
        /// i.e. the <i>get</i> part of a C# property.
        /// </remarks>
        /// <exception cref="MissingOemResourceException">
        /// <para>Thrown when no resource instance is specified or the resource instance does not
        /// contain the required resource item.</para>
        /// </exception>
        public string GetResourceString([CallerMemberName] string name = "")
        {
            // Only string-valued items satisfy this; an Int32 or Icon item with the name is
            // treated as missing. Rich-text items return strings too.
            var resourceString = _oemResourcePackage.GetResourceItem(name)?.ResourceValueAsObject as string;
            if (resourceString == null)
            {
                throw new MissingOemResourceException();
            }

            return resourceString;
        }
    }
}
