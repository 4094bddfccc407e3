/*
 * Logs plate list actions (add, delete, clear), plate searches within a list and searches of
 * license plate events, plus an Initialize setup call.
 */
namespace VideoOS.LPR.Plugin.Client.Loggers
{
    public interface ILogger
    {
        void LogAddLicensePlate(string listName, string licensePlate);
        void LogDeleteLicensePlate(string listName, string licensePlate);
        void LogClearLicensePlates(string listName);
        void LogSearchLicensePlateList(string listName, string licensePlate);
        void LogSearchLicensePlateEvents(string filter);

        void Initialize();
    }
}
