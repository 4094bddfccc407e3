using System;
using System.Collections.Generic;
using VideoOS.LogServer.Communication.Legacy.Registration.Data;
using VideoOS.LogServer.Communication.Legacy.Registration.Data.Serialization;
using VideoOS.LogServer.Writers.Data;
using Entry = VideoOS.LogServer.Communication.Legacy.Registration.Data.Serialization.Entry;

namespace VideoOS.LogServer.Extensions
{
    /// <summary>
    /// <see cref="LegacyMessageXml"/> extensions.
    /// </summary>
    internal static class LegacyMessageXmlExtensions
    {
        /// <summary>
        /// Extracts all the log messages added or updated.
        /// This means that the messages only to be deleted will not be included.
        /// <see cref="LegacyLogMessage"/> instances contains only one message.
        /// The rest will be provided one by one in the following calls. 
        /// </summary>
        /// <returns>Log messages added or updated.</returns>
        public static IEnumerable<LegacyLogMessage> ToLogMessages(this LegacyMessageXml value)
        {
            // The iterator is lazy, so a null value or Entries throws only on the first MoveNext,
            // not when this method is called.
            foreach (Entry e in value.Entries)
            {
                yield return new LegacyLogMessage
                {
                    Id = e.UName,
                    LogType = (WebService.DataContracts.LogType)e.LogType,
                    MessageTexts = new []
                    {
                        new LogMessageText
                        {
                            // Every message takes the culture of the whole document; one document
                            // yields texts in one language only.
                            LanguageCode = value.Culture,
                            MessageText = e.Text
                        }
                    },
                    Category = e.Category,
                    SourceType = e.SourceType,
                    LogLevel = Enum.TryParse(e.Severity, out WebService.DataContracts.LogLevel logLevel)
                        ? logLevel
                        : (WebService.DataContracts.LogLevel?)null
                };
            }
        }

        /// <summary>
        /// Extracts all the log message categories.
        /// This means that the categories only to be deleted will not be included.
        /// </summary>
        /// <returns>Log message categories added or updated.</returns>
        public static IEnumerable<LogMessageCategory> ExtractLogMessageCategories(this LegacyMessageXml value)
        {
            // Each category yields one text in the document culture; the same Id from another
            // culture's document supplies the other languages.
            foreach (LegacyLogMessageEnumEntry c in value.Categories)
            {
                yield return new LogMessageCategory
                {
                    Id = c.Id,
                    LogMessageCategoryTexts = new List<LogMessageCategoryText>
                    {
                        new LogMessageCategoryText
                        {
                            LanguageCode = value.Culture,
                            Text = c.Value
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Extracts all the log message source types.
        /// This means that the source types only to be deleted will not be included.
        /// </summary>
        /// <returns>Log message source types added or updated.</returns>
        public static IEnumerable<LogMessageSourceType> ExtractLogMessageSourceTypes(this LegacyMessageXml value)
        {
            // Source types follow the same one-text-per-document rule as categories.
            foreach (LegacyLogMessageEnumEntry s in value.SourceTypes)
            {
                yield return new LogMessageSourceType
                {
                    Id = s.Id,
                    LogMessageSourceTypeTexts = new List<LogMessageSourceTypeText>
                    {
                        new LogMessageSourceTypeText
                        {
                            LanguageCode = value.Culture,
                            Text = s.Value
                        }
                    }
                };
            }
        }
    }
}
