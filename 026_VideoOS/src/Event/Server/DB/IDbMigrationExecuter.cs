/*
 * Lifecycle contract for the component that runs database migrations: initialize, start and close.
 */
namespace VideoOS.Event.Server.DB
{
    public interface IDbMigrationExecuter
    {
        void Init();

        void Start();

        void Close();
    }
}
