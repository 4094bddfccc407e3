/*
 * Extends the shared database manager with four asynchronous, cancellable operations: store
 * message wrappers, delete all stored messages, read them back, and update an interval given in
 * whole seconds.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.CUDAPlugin.MessageHandlers;
using VideoOS.Utilities.Database;

namespace VideoOS.CUDAPlugin.Database
{
    public interface ICUDADatabaseManager : IDatabaseManager
    {
        Task AddMessages(IEnumerable<IMessageWrapper> messages, CancellationToken cancellationToken);

        Task DeleteAllMessages(CancellationToken cancellationToken);

        Task<IEnumerable<IMessageWrapper>> GetMessages(CancellationToken cancellationToken);

        Task UpdateInterval(int intervalSecs, CancellationToken cancellationToken);
    }
}
