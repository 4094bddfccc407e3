/*
 * Contract for one database migration step that runs asynchronously and can be cancelled.
 */
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Event.Server.DB
{
    public interface IDbMigration
    {
        Task Migrate(CancellationToken token);
    }
}
