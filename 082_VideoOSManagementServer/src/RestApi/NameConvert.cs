namespace VideoOS.Management.Server.RestApi
{
    /// <summary>
    /// The REST layer's name conversion: the platform's NameConvert (030), whose resource entries
    /// are handed on as this layer's own.
    /// </summary>
    internal class NameConvert : VideoOS.Platform.Proxy.RestApi.NameConvert, INameConvert
    {
        ResourceEntry INameConvert.GetResourcePlural(string resourceName)
        {
            var entry = GetResourcePlural(resourceName);
            return entry == null ? null : new ResourceEntry(entry.ItemType, entry.ItemTypeFolder, entry.ResourceNamePlural);
        }
    }
}
