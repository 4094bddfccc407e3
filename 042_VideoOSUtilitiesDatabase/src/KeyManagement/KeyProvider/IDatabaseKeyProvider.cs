/*
 * Writable database key store, extending IDatabaseKeyReader with separate insert and update
 * operations for the key bytes.
 */
namespace VideoOS.Utilities.Database.KeyManagement.KeyProvider
{
    internal interface IDatabaseKeyProvider : IDatabaseKeyReader
    {
        void UpdateKey(byte[] key);
        void InsertKey(byte[] key);
    }
}
