/*
 * Contract for attaching and detaching database storages described by DatabaseStorageBase objects.
 */
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    internal interface IDatabase
    {
        void AddDatabase(DatabaseStorageBase storage);
        void RemoveDatabase(DatabaseStorageBase storage);
    }
}
