using System;
using System.Collections.Generic;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A metadata device of the SDK's configuration and the metadata types it gives.
    /// </summary>
    internal interface IMetadataDevice : IStreamDevice
    {
        string Id { get; }
        int Channel { get; }
        IDictionary<Guid, MetadataType> MetadataTypes { get; }
        MetadataSecurity MetadataAccess { get; }
    }
}
