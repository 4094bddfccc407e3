using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.UI.Common.Controllers
{
    /// <summary>
    /// The evidence lock (marked data) requests of the desktop client's server command controller,
    /// for components that do not know the application.
    /// </summary>
    public interface IServerCommandController
    {
        Task<MarkedDataResult> MarkedDataCreateAsync(Guid serverId, Guid markedDataId, IEnumerable<Guid> deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

        Task<MarkedDataResult> MarkedDataUpdateAsync(Guid serverId, Guid markedDataId, IEnumerable<Guid> deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption);

        Task<MarkedDataResult[]> MarkedDataDeleteAsync(Guid serverId, IEnumerable<Guid> markedDataIds);
    }
}
