/*
 * Converts web service data-contract objects into the storage-side types used by the log readers,
 * the log writers and the retention configuration. Every method rejects a null argument with
 * ArgumentNullException and then copies fields one to one into a new object. Nested text
 * collections are mapped with a deferred LINQ Select, so the message mapping reuses the text
 * mapping and each item is converted only when the result is enumerated.
 */
using System;
using System.Linq;
using VideoOS.LogServer.Readers.Data;
using VideoOS.LogServer.Configuration.Data;

namespace VideoOS.LogServer.Extensions
{
    /// <summary>
    /// <see cref="WebService.DataContracts"/> to/from <see cref="Readers.Data"/> and <see cref="Readers.Data"/> to/from <see cref="WebService.DataContracts"/> extensions.
    /// </summary>
    internal static class DataContractExtensions
    {
        /// <summary>
        /// Maps the filter criteria used by the log readers; the time window, log type and filters
        /// are assigned as they are, with no conversion.
        /// </summary>
        public static Readers.Data.QueryFilters ToStorage(this WebService.DataContracts.QueryFilters value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return new Readers.Data.QueryFilters
            {
                FromTime = value.FromTime,
                ToTime = value.ToTime,
                LogType = value.LogType,
                Filters = value.Filters,
            };
        }

        /// <summary>
        /// Leaf conversion for a single localized text; the LogMessage and LegacyLogMessage
        /// mappings below also call it once per item.
        /// </summary>
        public static Writers.Data.LogMessageText ToStorage(this WebService.DataContracts.LogMessageText value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return new Writers.Data.LogMessageText
            {
                LanguageCode = value.LanguageCode,
                MessageText = value.MessageText
            };
        }

        public static Writers.Data.LogMessage ToStorage(this WebService.DataContracts.LogMessage value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // MessageTexts becomes a lazy Select. A null collection throws ArgumentNullException
            // here, but a null element throws only when the result is enumerated. Later changes to
            // the source collection also show up in the result.
            return new Writers.Data.LogMessage
            {
                Id = value.Id,
                LogType = value.LogType,
                MessageTexts = value.MessageTexts.Select(m => m.ToStorage()),
                Category = value.Category,
                SourceType = value.SourceType
            };
        }

        public static Writers.Data.LegacyLogMessage ToStorage(this WebService.DataContracts.LegacyLogMessage value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Same field mapping as the LogMessage overload, with the same deferred text
            // conversion.
            return new Writers.Data.LegacyLogMessage
            {
                Id = value.Id,
                LogType = value.LogType,
                MessageTexts = value.MessageTexts.Select(m => m.ToStorage()),
                Category = value.Category,
                SourceType = value.SourceType
            };
        }

        /// <summary>
        /// Field-for-field copy of the parameters for writing one log line; Parameters is assigned
        /// as is, not converted.
        /// </summary>
        public static Writers.Data.WriteLoglineParams ToStorage(this WebService.DataContracts.WriteLoglineParams value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return new Writers.Data.WriteLoglineParams
            {
                MessageId = value.MessageId,
                ClientTimestamp = value.ClientTimestamp,
                Source = value.Source,
                User = value.User,
                UserLocation = value.UserLocation,
                RuleName = value.RuleName,
                ServiceName = value.ServiceName,
                EventType = value.EventType,
                LogLevel = value.LogLevel,
                Parameters = value.Parameters,
                PermissionType = value.PermissionType,
            };
        }

        /// <summary>
        /// Copies the same field set as the WriteLoglineParams overload; a separate overload is
        /// needed because both the source and target types differ.
        /// </summary>
        public static Writers.Data.WriteLegacyLoglineParams ToStorage(this WebService.DataContracts.WriteLegacyLoglineParams value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            return new Writers.Data.WriteLegacyLoglineParams
            {
                MessageId = value.MessageId,
                ClientTimestamp = value.ClientTimestamp,
                Source = value.Source,
                User = value.User,
                UserLocation = value.UserLocation,
                RuleName = value.RuleName,
                ServiceName = value.ServiceName,
                EventType = value.EventType,
                LogLevel = value.LogLevel,
                Parameters = value.Parameters,
                PermissionType = value.PermissionType,
            };
        }

        public static Writers.Data.LogMessageCategory ToStorage(this WebService.DataContracts.LogMessageCategory value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Category texts are built inline, not through a separate ToStorage overload. Like
            // message texts, they are projected lazily, so a null text entry fails with
            // NullReferenceException only on enumeration.
            return new Writers.Data.LogMessageCategory
            {
                Id = value.Id,
                LogMessageCategoryTexts = value.LogMessageCategoryTexts.Select(l => new Writers.Data.LogMessageCategoryText
                {
                    LanguageCode = l.LanguageCode,
                    Text = l.Text
                })
            };
        }

        public static Writers.Data.LogMessageSourceType ToStorage(this WebService.DataContracts.LogMessageSourceType value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Mirrors the category mapping for source types, with the same lazy projection of the
            // localized texts.
            return new Writers.Data.LogMessageSourceType
            {
                Id = value.Id,
                LogMessageSourceTypeTexts = value.LogMessageSourceTypeTexts.Select(l => new Writers.Data.LogMessageSourceTypeText
                {
                    LanguageCode = l.LanguageCode,
                    Text = l.Text
                })
            };
        }

        public static Configuration.Data.LogRetentions ToStorage(this WebService.DataContracts.LogRetentions value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Targets the configuration layer rather than the writers; the audit, system and rule
            // retention values are copied unchanged.
            return new Configuration.Data.LogRetentions
            {
                AuditLogRetention = value.AuditLogRetention,
                SystemLogRetention = value.SystemLogRetention,
                RuleLogRetention = value.RuleLogRetention
            };
        }
    }
}
