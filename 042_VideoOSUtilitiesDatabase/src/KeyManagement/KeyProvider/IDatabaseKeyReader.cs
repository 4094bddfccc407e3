/*
 * Read-only access to a key held in the database: two ways to fetch it, plus a check that it
 * exists.
 */
using VideoOS.Utilities.Database.KeyManagement;

namespace VideoOS.Utilities.Database.KeyManagement.KeyProvider
{
    internal interface IDatabaseKeyReader
    {
        byte[] ReadKey();
        byte[] TryReadKey();
        bool HasKey();
    }
}
