/*
 * Converts a parsed legacy message file into three independent lists: source types, categories and
 * messages. Each item carries a single text whose language code is the file's Culture. The methods
 * may be called in any order, and each builds new objects and materializes them with ToArray. The
 * returned arrays therefore do not grow or shrink if the file's lists change afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.LogServer.Communication.Legacy.Registration.Data;
using VideoOS.LogServer.Communication.LogWriterServiceReference;

namespace VideoOS.LogServer.Communication.Extensions
{
    /// <summary>
    /// Turns a parsed legacy culture file into the source types, categories and messages that the
    /// writer registers; every text is given in the file's culture. Parts the file lacks give
    /// nothing to register.
    /// </summary>
    internal static class LegacyMessageXmlExtensions
    {
        public static IEnumerable<LogMessageSourceType> ToSourceTypes(this LegacyMessageXml messageXml)
        {
            // A null file or a null SourceTypes list yields an empty array; the lambda that reads
            // messageXml.Culture then never runs, so a null file does not throw here.
            return (messageXml?.SourceTypes ?? Enumerable.Empty<Legacy.Registration.Data.Serialization.LegacyLogMessageEnumEntry>())
                .Select(s => new LogMessageSourceType
                {
                    Id = s.Id,
                    LogMessageSourceTypeTexts = new[] { new LogMessageSourceTypeText { LanguageCode = messageXml.Culture, Text = s.Value } }
                }).ToArray();
        }

        public static IEnumerable<LogMessageCategory> ToCategories(this LegacyMessageXml messageXml)
        {
            // Categories follow the same rule: each entry's Id and Value become one category with
            // one text in the file's culture.
            return (messageXml?.Categories ?? Enumerable.Empty<Legacy.Registration.Data.Serialization.LegacyLogMessageEnumEntry>())
                .Select(c => new LogMessageCategory
                {
                    Id = c.Id,
                    LogMessageCategoryTexts = new[] { new LogMessageCategoryText { LanguageCode = messageXml.Culture, Text = c.Value } }
                }).ToArray();
        }

        public static IEnumerable<LegacyLogMessage> ToLogMessages(this LegacyMessageXml messageXml)
        {
            // Each entry's UName becomes the message Id, while LogType, Category and SourceType
            // are copied across unchanged.
            return (messageXml?.Entries ?? Enumerable.Empty<Legacy.Registration.Data.Serialization.Entry>())
                .Select(e => new LegacyLogMessage
                {
                    Id = e.UName,
                    LogType = e.LogType,
                    Category = e.Category,
                    SourceType = e.SourceType,
                    MessageTexts = new[] { new LogMessageText { LanguageCode = messageXml.Culture, MessageText = e.Text } }
                }).ToArray();
        }
    }
}
