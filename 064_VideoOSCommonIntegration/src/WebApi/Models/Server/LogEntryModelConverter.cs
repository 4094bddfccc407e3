/*
 * Converts between web API log entry models and log entry objects, with one ToLogEntry and one
 * ToModel extension for each kind: system, rule and audit. Each direction first creates the
 * target, then a shared generic helper copies the base fields, and then the kind's own fields are
 * copied. From model to entry, a non-null LogEntryDefinition on a system or audit model selects a
 * constructor that parses enum values from the model's strings; otherwise the entry is built from
 * LogId with empty arguments. The base helper runs after construction, so the model's values
 * overwrite whatever the constructor set for those fields.
 */
using System;
using System.Linq;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public static class LogEntryModelConverter
    {
        /// <summary>
        /// With a definition present, SourceTypeValue must name a SourceType member or be a numeric
        /// string, or Enum.Parse throws ArgumentException; a null string throws
        /// ArgumentNullException.
        /// </summary>
        public static LogEntrySystem ToLogEntry(this LogEntrySystemModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            // For example, a model with no definition and LogId 42 becomes an entry built from
            // (LogEntryId)42 with no arguments, and the helper then fills in the rest.
            var logEntry = model.LogEntryDefinition != null
                ? new LogEntrySystem(model.SourceId, (SourceType)Enum.Parse(typeof(SourceType), model.SourceTypeValue), model.SourceName, model.EventTypeId, model.EventType, model.LogEntryDefinition)
                : new LogEntrySystem((LogEntryId)model.LogId, new string[] { });
            // Returns the same instance, now of type LogEntrySystem, with the model's base fields
            // overwriting the constructor's values.
            logEntry = SetLogEntryFields(logEntry, model);
            // The event fields are set again here, so the LogId branch, whose constructor never
            // receives them, still carries them.
            logEntry.EventType = model.EventType;
            logEntry.EventTypeId = model.EventTypeId;
            return logEntry;
        }

        public static LogEntrySystemModel ToModel(this LogEntrySystem entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }
            var model = new LogEntrySystemModel();
            // The helper also copies LogEntryDefinition, so the resulting model takes the
            // definition branch on the way back whenever the entry has a definition.
            model = SetLogEntryModelFields(entry, model);
            model.EventType = entry.EventType;
            model.EventTypeId = entry.EventTypeId;
            return model;
        }

        /// <summary>
        /// Rule entries are always built from LogId, and the model's LogEntryDefinition is never
        /// passed on.
        /// </summary>
        public static LogEntryRule ToLogEntry(this LogEntryRuleModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            var logEntry = SetLogEntryFields(new LogEntryRule((LogEntryId)model.LogId, new string[] { }), model);
            logEntry.EventType = model.EventType;
            logEntry.EventTypeId = model.EventTypeId;
            logEntry.ServiceName = model.ServiceName;
            logEntry.RuleName = model.RuleName;
            logEntry.GeneratorId = model.GeneratorId;
            logEntry.GeneratorName = model.GeneratorName;
            logEntry.GeneratorTypeValue = model.GeneratorTypeValue;
            return logEntry;
        }

        /// <summary>
        /// Copies the base fields plus the seven rule fields; converting back keeps these, but the
        /// definition copied into the model is not used.
        /// </summary>
        public static LogEntryRuleModel ToModel(this LogEntryRule entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }
            var model = new LogEntryRuleModel();
            model = SetLogEntryModelFields(entry, model);
            model.EventType = entry.EventType;
            model.EventTypeId = entry.EventTypeId;
            model.ServiceName = entry.ServiceName;
            model.RuleName = entry.RuleName;
            model.GeneratorId = entry.GeneratorId;
            model.GeneratorName = entry.GeneratorName;
            model.GeneratorTypeValue = entry.GeneratorTypeValue;
            return model;
        }

        /// <summary>
        /// With a definition, the four strings for source type, resource type, audit type and
        /// access granted must all parse, in that order; the first invalid one throws before any
        /// entry exists.
        /// </summary>
        public static LogEntryAudit ToLogEntry(this LogEntryAuditModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            var logEntry = model.LogEntryDefinition != null
                ? new LogEntryAudit(
                    model.Location,
                    (SourceType)Enum.Parse(typeof(SourceType), model.SourceTypeValue),
                    model.SourceName,
                    model.UserCredentials,
                    (ResourceType)Enum.Parse(typeof(ResourceType), model.ResourceTypeValue),
                    model.ResourceName,
                    model.ResourceLocation,
                    model.ResourceID,
                    (AuditType)Enum.Parse(typeof(AuditType), model.AuditTypeValue),
                    (AccessGranted)Enum.Parse(typeof(AccessGranted), model.AccessGrantedValue),
                    model.LogEntryDefinition)
                : new LogEntryAudit((LogEntryId)model.LogId, new string[] { });
            // The base fields and then the eight audit strings are written after construction, so
            // the model's strings end up on the entry even in the definition branch.
            logEntry = SetLogEntryFields(logEntry, model);
            logEntry.AccessGrantedValue = model.AccessGrantedValue;
            logEntry.AuditTypeValue = model.AuditTypeValue;
            logEntry.UserCredentials = model.UserCredentials;
            logEntry.Location = model.Location;
            logEntry.ResourceID = model.ResourceID;
            logEntry.ResourceTypeValue = model.ResourceTypeValue;
            logEntry.ResourceName = model.ResourceName;
            logEntry.ResourceLocation = model.ResourceLocation;
            return logEntry;
        }

        /// <summary>
        /// Mirror of the audit ToLogEntry, copying the base fields and the eight audit strings.
        /// </summary>
        public static LogEntryAuditModel ToModel(this LogEntryAudit entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException(nameof(entry));
            }
            var model = new LogEntryAuditModel();
            model = SetLogEntryModelFields(entry, model);
            model.AccessGrantedValue = entry.AccessGrantedValue;
            model.AuditTypeValue = entry.AuditTypeValue;
            model.UserCredentials = entry.UserCredentials;
            model.Location = entry.Location;
            model.ResourceID = entry.ResourceID;
            model.ResourceTypeValue = entry.ResourceTypeValue;
            model.ResourceName = entry.ResourceName;
            model.ResourceLocation = entry.ResourceLocation;
            return model;
        }

        /// <summary>
        /// Copies eleven base fields from model to entry; LogEntryDefinition stays as the
        /// constructor set it.
        /// </summary>
        private static T SetLogEntryFields<T>(T logEntry, LogEntryModel model)
            where T : LogEntry
        {
            // ToArray throws ArgumentNullException when the model's Arguments is null, and
            // otherwise gives the entry a new array.
            logEntry.Arguments = model.Arguments.ToArray();
            logEntry.Description = model.Description;
            logEntry.LogId = model.LogId;
            logEntry.LogLevel = model.LogLevel;
            logEntry.LogLevelValue = model.LogLevelValue;
            logEntry.MigratedLogDescription = model.MigratedLogDescription;
            logEntry.SourceId = model.SourceId;
            logEntry.SourceName = model.SourceName;
            logEntry.SourceTypeValue = model.SourceTypeValue;
            logEntry.TimeStampLocal = model.TimestampLocal;
            logEntry.TimeStampUtc = model.TimestampUtc;
            return logEntry;
        }

        /// <summary>
        /// Copies the base fields from entry to model, including LogEntryDefinition, which the
        /// reverse helper leaves out.
        /// </summary>
        private static T SetLogEntryModelFields<T>(LogEntry logEntry, T model)
            where T : LogEntryModel
        {
            model.Arguments = logEntry.Arguments;
            model.Description = logEntry.Description;
            model.LogId = logEntry.LogId;
            model.LogIdString = null;
            model.LogLevel = logEntry.LogLevel;
            model.LogLevelValue = logEntry.LogLevelValue;
            model.MigratedLogDescription = logEntry.MigratedLogDescription;
            model.SourceId = logEntry.SourceId;
            model.SourceName = logEntry.SourceName;
            model.SourceTypeValue = logEntry.SourceTypeValue;
            model.TimestampLocal = logEntry.TimeStampLocal;
            model.TimestampUtc = logEntry.TimeStampUtc;
            model.LogEntryDefinition = logEntry.LogEntryDefinition;
            return model;
        }
    }
}
