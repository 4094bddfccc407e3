/*
 * Starts with map kinds, a shared ReaderWriterLock and a write-lock timeout; Close stops it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace VideoOS.EventServer.GisMap.Services.Clustering
{
    public interface IMapDataUpdater
    {
        void Init(ISet<Guid> gisMapKinds, ReaderWriterLock serviceLock, int lockWriteTimeout);
        void Close();
    }
}
