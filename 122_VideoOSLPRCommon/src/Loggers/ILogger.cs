/*
 * Contract for recording plate list activity: adding, deleting and clearing plates on a named
 * list, list searches, event searches by filter, plus initialization.
 */
using System;

namespace VideoOS.LPR.Common.Loggers
{
    public interface ILogger
    {
        void LogAddLicensePlate(Guid listId, string listName, string licensePlate);
        void LogDeleteLicensePlate(Guid listId, string listName, string licensePlate);
        void LogClearLicensePlates(Guid listId, string listName);
        void LogSearchLicensePlateList(Guid listId, string listName, string licensePlate);
        void LogSearchLicensePlateEvents(string filter);
        void Initialize();
    }
}
