/*
 * Reads named strings from a signed XML resource package whose path comes from an
 * IResourcesFolderLocator. The path is fixed when the object is built. The file is loaded only on
 * the first access to the package, through either the signature check or a string lookup.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml;
using VideoOS.Utilities.OemResource;

namespace VideoOS.CUDAPlugin.Resources
{
public class OemResourcePackageHelper
{
    private const string ResourceFilename = "resources.xml";
    private readonly string _resourceFilePath;
    private readonly Lazy<OemResourcePackage> _oemResourcePackage;

    public OemResourcePackageHelper(bool useGlobalResourceFile)
        : this(new ResourcesFolderLocator(ResourceFilename, useGlobalResourceFile))
    {
    }

    public OemResourcePackageHelper(IResourcesFolderLocator resourcesFolderLocator)
    {
        if (resourcesFolderLocator == null)
        {
            throw new ArgumentNullException(nameof(resourcesFolderLocator));
        }
        _resourceFilePath = resourcesFolderLocator.ResourceFilePath;
        // Lazy<T> built this way caches an exception from Load or parsing and rethrows it on every
        // later access. It does not retry.
        _oemResourcePackage = new Lazy<OemResourcePackage>(
            () =>
            {
                var xmldoc = new XmlDocument();
                xmldoc.Load(_resourceFilePath);
                return new OemResourcePackage(xmldoc);
            });
    }

    /// <summary>
    /// Reading this property may itself trigger the file load.
    /// </summary>
    public bool IsLoadedOemResourcePackageValid => _oemResourcePackage.Value.ValidateSignature();

    /// <summary>
    ///     Gets the resource string.
    /// </summary>
    /// <param name="name">The resource item name.</param>
    public string GetResourceString([CallerMemberName] string name = "")
    {
        var item = _oemResourcePackage.Value.GetResourceItem(name);
        return item == null ? $"[{name}]" : item.ResourceValueAsObject as string;
    }
}
}
