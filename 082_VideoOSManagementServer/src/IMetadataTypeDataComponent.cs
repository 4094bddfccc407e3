/*
 * Disposable read contract for MetadataTypeData on enabled devices. Data is returned either for
 * one Guid or, for a set of role ids, grouped in a dictionary keyed by Guid.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    internal interface IMetadataTypeDataComponent : IDisposable
    {

        IEnumerable<MetadataTypeData> QueryMetadataInfoForEnabledDevicesByRecorderAdmin(Guid id);

        Dictionary<Guid, IEnumerable<MetadataTypeData>> QueryMetadataInfoEnabledDevicesByRoleId(string[] roleIds);
    }
}
