/*
 * Builds the relative REST path that identifies an item, optionally nested under its parent item,
 * and hands it back through ToString.
 */
namespace VideoOS.Management.Server;

using System;
using System.Globalization;

using VideoOS.Platform.Proxy.RestApi;

public class SendEventRestResource
{
    private string _restResourcePath;
    
    public SendEventRestResource(Guid id, string itemType)
    {
        var itemTypePlural = new NameConvert().ItemTypeToResourcePlural(itemType);
        _restResourcePath = $"{itemTypePlural}/{id}";
    }

    public SendEventRestResource(Guid id, string itemType, Guid parentId, string parentItemType)
    {
        var restResourceNameConverter = new NameConvert();
        var itemTypePlural = restResourceNameConverter.ItemTypeToResourcePlural(itemType);
        var parentItemTypePlural = restResourceNameConverter.ItemTypeToResourcePlural(parentItemType);
        // Example: parent type P with id A and item type T with id B give "<resource name of
        // P>/A/<resource name of T>/B"; the one-item constructor gives just "<resource name of
        // T>/B".
        _restResourcePath = string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}", parentItemTypePlural, parentId, itemTypePlural, id);
    }

    public override string ToString()
    {
        return _restResourcePath;
    }
}
