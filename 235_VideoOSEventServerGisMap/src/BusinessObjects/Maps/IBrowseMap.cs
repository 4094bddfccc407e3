/*
 * Lightweight map contract with Id, Name and Note, auditable with MapAuditParameters and
 * convertible to GisMapBrowseData.
 */
using System;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.GisMapSharedData.DataContracts.Map;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Maps
{
    public interface IBrowseMap : IAuditable<MapAuditParameters>, IWcfObjectConvertible<GisMapBrowseData>
    {
        Guid Id { get; set; }
        string Name { get; set; }
        string Note { get; set; }
    }
}
