/*
 * Declares the registry of recorder service entries, which enumerates as a sequence of entries.
 * Entries are looked up by service id, by URI, or as all the services of one recorder id.
 * RecorderCommManager uses TryGetRecorderEntry where a service may be absent and GetRecorderEntry
 * where it expects one.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// The registry of the recorder services attached to the server, by service id.
    /// </summary>
    internal interface IAttachedRecorders : IEnumerable<IRecorderEntry>
    {
        void Register(IRecorderEntry entry);
        void UnRegisterByServiceId(Guid serviceId);
        void UnRegister(IRecorderEntry entry);
        RecorderStatusInfo GetRecorderStatus(Guid serviceId);
        RecorderStatusInfo[] GetRecorderStatus();
        RecorderCompatibilityInfo GetRecorderCompatibilityStatus(Guid serviceId);
        IRecorderEntry GetRecorderEntryFromUri(string recorderUri);
        bool TryGetRecorderEntry(Guid serviceId, out IRecorderEntry entry);
        IRecorderEntry GetRecorderEntry(Guid serviceId);
        IEnumerable<IRecorderEntry> GetServices(Guid recorderId);
    }
}
