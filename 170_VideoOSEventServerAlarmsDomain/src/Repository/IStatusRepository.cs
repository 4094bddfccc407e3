/*
 * Declares status values stored as longs and keyed by a string id plus an AlarmStatusType. They
 * can be saved, stored, updated, read, and deleted either by type or by id alone.
 */
namespace VideoOS.EventServer.Alarms.Domain.Repository
{
    public interface IStatusRepository
    {
        void SaveStatus(string id, AlarmStatusType statusType, string displayName, long value);
        void StoreStatus(string id, AlarmStatusType statusType, string displayName, long value);
        void DeleteStatus(string id, AlarmStatusType statusType);
        void DeleteStatus(string id);
        void UpdateStatus(string id, AlarmStatusType statusType, long value);
        long ReadStatus(string id, AlarmStatusType statusType);
    }
}
