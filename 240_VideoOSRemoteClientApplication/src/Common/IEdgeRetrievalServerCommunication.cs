/*
 * Declares the server calls for edge retrieval tasks: creating one for a device and recorder over
 * a start and end time with metadata, reading one or all of them, and stopping one. Each is async
 * and takes a cancellation token and a handleExceptions flag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Threading;
using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// The edge retrieval calls of the server command controller.
    /// </summary>
    public interface IEdgeRetrievalServerCommunication
    {
        Task<IEdgeRetrievalTask> CreateEdgeRetrievalTaskAsync(Guid deviceId, Guid recorderId, Guid serverId, DateTime startTime, DateTime endTime, string metadata, bool handleExceptions, CancellationToken cancellationToken);

        string VMODomainAndUser { get; }

        /// <summary>
        /// A task is addressed by its numeric id together with the server id.
        /// </summary>
        Task StopEdgeRetrievalTaskAsync(long taskId, Guid serverId, bool handleExceptions, CancellationToken cancellationToken);

        /// <summary>
        /// Takes the same handleExceptions flag as the async calls, along with the server id and
        /// the error information.
        /// </summary>
        void HandleCommandExceptionIfNessesary(Exception e, bool handleExceptions, Guid serverId, Controllers.ServerCommandController.IErrorInformation errorInformation);

        Task<ReadOnlyCollection<VideoOS.Shared.ServerAPI.Interface.IEdgeRetrievalTask>> GetAllEdgeRetrievalTasksAsync( bool handleExceptions, CancellationToken cancellationToken);

        Task<IEdgeRetrievalTask> GetEdgeRetrievalTaskAsync(long taskId, Guid serverId, bool handleExceptions, CancellationToken cancellationToken);
    }
}
