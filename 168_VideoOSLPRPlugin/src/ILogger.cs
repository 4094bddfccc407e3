/*
 * Declares a logging contract for plate-list edits and plate and event searches, whose Initialize
 * runs once at startup, plus a shared constant capping license plate size at 20.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform;
using VideoOS.LPR.Plugin;

namespace VideoOS.LPR.Plugin
{
    public interface ILogger
    {
        void LogAddLicensePlate(string listName, string licensePlate);
        void LogDeleteLicensePlate(string listName, string licensePlate);
        void LogClearLicensePlates(string listName);
        void LogSearchLicensePlateList(string listName, string licensePlate);
        void LogSearchLicensePlateEvents(string filter);

        /// <summary>
        /// Should be called once at startup
        /// </summary>
        void Initialize();
    }
}

namespace VideoOS.LPR.Plugin.Admin
{
    public static class PlateListConstants
    {
        public const int MaxLicensePlateSize = 20;
    }
}
