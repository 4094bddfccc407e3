/*
 * Writes LPR audit entries to the platform log. Initialize builds a message dictionary from
 * localized resources for each of the fourteen listed cultures and registers it. Each Log method
 * then sends an audit entry using one of the same message IDs. The entry refers to a plate list as
 * an Item on the stored server and passes positional parameters keyed "0" and "1".
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using VideoOS.LPR.LogService;
using VideoOS.Platform;
using VideoOS.Platform.Log;

namespace VideoOS.LPR.Common.Loggers
{
    internal class AuditLogger : ILogger
    {
        /// <summary>
        /// GetLogMessages builds a CultureInfo from each name here, so every name must be one that
        /// CultureInfo accepts.
        /// </summary>
        private static readonly IReadOnlyList<string> _supportedCultures = new[]
        {
            "da-DK", "de-DE", "en-US", "es-ES", "fr-FR", "it-IT", "ja-JP", "ko-KR", "pt-BR", "ru-RU", "sv-SE", "tr-TR", "zh-CN", "zh-TW",
        };

        private const string LPRApplication = "LPR";
        private const string LPRComponent = "LPR Plug-in";

        /// <summary>
        /// Each ID serves as the dictionary key, as the resource name for the message text, and as
        /// the entry ID passed to AuditEntry.
        /// </summary>
        private const string LPRListsAddLogEntryId = "LPRListsAdd";

        private const string LPRListsDeleteLogEntryId = "LPRListsDelete";

        private const string LPRListsDeleteAllLogEntryId = "LPRListsDeleteAll";

        private const string LPRListsSearchLogEntryId = "LPRListsSearch";

        private const string LPREventSearchLogEntryId = "LPREventSearch";

        private readonly ServerId _serverId;

        /// <summary>
        /// Pairs each message ID with its category text. The three list-editing IDs share one
        /// category resource. The message text itself is looked up by the resource named after the
        /// ID, in the given culture.
        /// </summary>
        private static Dictionary<string, LogMessage> GetLogMessages(string cultureName)
        {
            CultureInfo cultureInfo = new CultureInfo(cultureName);

            List<(string, string)> logEntries = new List<(string, string)>
            {
                (LPRListsAddLogEntryId, LPRService.ResourceManager.GetString(nameof(LPRService.Enum_ListType_Edit_LPR_license_plate_list), cultureInfo)),
                (LPRListsDeleteLogEntryId, LPRService.ResourceManager.GetString(nameof(LPRService.Enum_ListType_Edit_LPR_license_plate_list), cultureInfo)),
                (LPRListsDeleteAllLogEntryId, LPRService.ResourceManager.GetString(nameof(LPRService.Enum_ListType_Edit_LPR_license_plate_list), cultureInfo)),
                (LPRListsSearchLogEntryId, LPRService.ResourceManager.GetString(nameof(LPRService.Enum_category_LPRSearch), cultureInfo)),
                (LPREventSearchLogEntryId, LPRService.ResourceManager.GetString(nameof(LPRService.Enum_ListType_Search_LPR_events), cultureInfo))
            };

            Dictionary<string, LogMessage> logMessages = new Dictionary<string, LogMessage>();
            foreach ((string Item1, string Item2) in logEntries)
            {
                LogMessage logMessage = new LogMessage
                {
                    Id = Item1,
                    Message = LPRService.ResourceManager.GetString(Item1, cultureInfo),
                    Group = "Audit",
                    Severity = "Info",
                    Status = "Success",
                    Category = LPRApplication,
                    CategoryName = Item2,
                    RelatedObjectKind = Constants.PlateListKind
                };

                // Dictionary.Add throws on a duplicate ID, so each ID may appear in the list only
                // once.
                logMessages.Add(Item1, logMessage);
            }

            return logMessages;
        }

        private Item BuildItem(Guid listId, string listName)
        {
            // Builds an item of the plate list kind that carries the list ID and name, tied to the
            // server given at construction.
            return new Item(_serverId, Guid.Empty, listId, listName, FolderType.No, Constants.PlateListKind);
        }

        public AuditLogger(ServerId serverId)
        {
            _serverId = serverId;
        }

        public void Initialize()
        {
            foreach (string cultureName in _supportedCultures)
            {
                Dictionary<string, LogMessage> logMessages = GetLogMessages(cultureName);
                // One dictionary is registered per culture. Every culture gets the same IDs, with
                // texts from that culture's resources.
                LogMessageDictionary dictionary = new LogMessageDictionary(cultureName, "v1.0", LPRApplication, LPRApplication, LPRComponent, logMessages, "LPRClient");
                LogClient.Instance.RegisterDictionary(dictionary);
            }
        }

        public void LogAddLicensePlate(Guid listId, string listName, string licensePlate)
        {
            Item item = BuildItem(listId, listName);
            // The plate is wrapped in single quotes. For plate ABC123 on list "Stolen", "0"
            // becomes "'ABC123'" and "1" becomes "Stolen".
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                ["0"] = "'" + licensePlate + "'",
                ["1"] = listName
            };

            // Every entry this class writes passes "Granted" as its final argument.
            LogClient.Instance.AuditEntry(LPRApplication, LPRComponent, LPRListsAddLogEntryId, item, parameters, "Granted");
        }

        public void LogClearLicensePlates(Guid listId, string listName)
        {
            Item item = BuildItem(listId, listName);
            // Clearing a list passes only the list name, as parameter "0".
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                ["0"] = listName
            };

            LogClient.Instance.AuditEntry(LPRApplication, LPRComponent, LPRListsDeleteAllLogEntryId, item, parameters, "Granted");
        }

        public void LogDeleteLicensePlate(Guid listId, string listName, string licensePlate)
        {
            Item item = BuildItem(listId, listName);
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                ["0"] = "'" + licensePlate + "'",
                ["1"] = listName
            };

            LogClient.Instance.AuditEntry(LPRApplication, LPRComponent, LPRListsDeleteLogEntryId, item, parameters, "Granted");
        }

        public void LogSearchLicensePlateEvents(string filter)
        {
            // An event search is not tied to one list, so the item gets an empty ID and name.
            Item item = BuildItem(Guid.Empty, string.Empty);
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                ["0"] = filter
            };

            LogClient.Instance.AuditEntry(LPRApplication, LPRComponent, LPREventSearchLogEntryId, item, parameters, "Granted");
        }

        public void LogSearchLicensePlateList(Guid listId, string listName, string licensePlate)
        {
            // Uses the same quoted-plate and list-name parameter layout as add and delete.
            Item item = BuildItem(listId, listName);
            Dictionary<string, string> parameters = new Dictionary<string, string>
            {
                ["0"] = "'" + licensePlate + "'",
                ["1"] = listName
            };

            LogClient.Instance.AuditEntry(LPRApplication, LPRComponent, LPRListsSearchLogEntryId, item, parameters, "Granted");
        }
    }
}
