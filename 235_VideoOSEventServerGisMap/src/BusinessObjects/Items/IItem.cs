/*
 * Map item contract that combines properties, auditing, authorization and MapItemData conversion,
 * and carries settable Id, LayerId, Name and Note values.
 */
using System;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Item;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Items
{
    public interface IItem : IProperties, IAuditable<ItemAuditParameters>, IAuthorizable<ItemAuthorizationParameters>, IWcfObjectConvertible<MapItemData>
    {
        Guid Id { get; set; }
        Guid LayerId { get; set; }
        string Name { get; set; }
        string Note { get; set; }
    }
}
