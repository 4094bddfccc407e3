/*
 * Server-level work addressed by connection string: check, create or drop a database, and read its
 * compatibility level.
 */
namespace VideoOS.SqlUpdate.Core.Operations
{
    public interface IMasterDbOperations
    {
        bool DbExists(string connectionString);
        void CreateDb(string connectionString);
        bool DropDb(string connectionString);
        int GetCompatibilityLevel(string connectionString);
    }
}
