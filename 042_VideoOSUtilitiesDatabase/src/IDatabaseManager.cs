using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Exposes functionality to prepare a database for use, allowing async waiting for it to be ready.
    /// </summary>
    public interface IDatabaseManager
    {
        /// <summary>
        /// Performs initial opening of the database, running any SQL scripts or migrations. This may take a long time on the first start.
        /// </summary>
        /// <param name="cancellationToken"> Can be used by the caller to abort the operation. Keep in mind the task runs in the same process as the caller. </param>
        /// <returns></returns>
        Task InitAsync(CancellationToken cancellationToken);

        /// <summary> Performs initial opening of the database, running any SQL scripts or migrations. This may take a long time on the first start. </summary>
        /// <param name="cancellationToken"> Can be used by the caller to abort the operation.Keep in mind the task runs in the same process as the caller. </param>
        /// <param name="customInit">
        ///     A task that the caller can use to synchronize access to assets that the initialization requires. If provided, the database
        ///     initialization task will wait for its completion before accessing other resources.
        /// </param>
        /// <returns> Async task object to be awaited. </returns>
        Task InitAsync(CancellationToken cancellationToken, Task customInit);
    }
}
