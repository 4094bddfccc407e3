using System;
using System.Data;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Reflection;
using System.Globalization;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// LogEntry encapsule all the information needed by the log views to present to the end-user.
    /// Constructors are defined for the all sources
    /// that has some additional data to present in the log view clients.
    /// </summary>
    [Serializable]
    [KnownType(typeof(LogEntryAudit))]
    [KnownType(typeof(LogEntrySystem))]
    [KnownType(typeof(LogEntryRule))]
    public abstract class LogEntry : ISerializable
    {
        #region Private fields

        private string[] _arguments;
        private DateTime _timeStamp;
        private DateTime _timeStampUtc;
        private int _logId;
        private LogLevel _logLevel;
        private Guid _sourceId;
        private string _description;
        
        #endregion

        #region Public properties

        /// <summary>
        /// Provides a list of arguments used in the LogEntry. 
        /// </summary>
        public string[] Arguments
        {
            get { return _arguments; }
            set { _arguments = value; }
        }

        /// <summary>
        /// Contains the local time the entry was created by the local system.
        /// </summary>
        public DateTime TimeStampLocal
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }

        /// <summary>
        /// Contains the UTC time the entry was created.
        /// </summary>
        public DateTime TimeStampUtc
        {
            get { return _timeStampUtc; }
            set { _timeStampUtc = value; }
        }

        /// <summary>
        /// Contains the log_id serverside from the table entry matching this entry.
        /// </summary>
        public int LogId
        {
            get { return _logId; }
            set { _logId = value; }
        }

        /// <summary>
        /// Describes the log importance of this entry.
        /// </summary>
        public LogLevel LogLevel
        {
            get { return _logLevel; }
            set { _logLevel = value; }
        }

        /// <summary>
        /// Contains the text value of the log level of this entry.
        /// </summary>
        public string LogLevelValue { get; set; }

        /// <summary>
        /// Contains the sourceid of the component raising the LogEntry. 
        /// </summary>
        public Guid SourceId
        {
            get { return _sourceId; }
            set { _sourceId = value; }
        }

        /// <summary>
        /// Contains the source type name of the component that raised this
        /// LogEntry.
        /// </summary>
        public string SourceTypeValue { get; set; }

        /// <summary>
        /// Contains a plain text name of the component that raised this entry.
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// Contains the text-value of the message the creating 
        /// component has ascribed to this entry.
        /// </summary>
        public string Description
        {
            get 
            {
                // Null and empty both read back as empty. HasDescription checks the field
                // directly, so it can still tell them apart.
                if (string.IsNullOrEmpty(_description))
                {
                    return string.Empty;
                }
                return _description; 
            }
            set { _description = value; }
        }

        /// <summary>
        /// Contains the log description in case of migrated logs
        /// </summary>
        public string MigratedLogDescription { get; set; }

        /// <summary>
        /// Contains the LogEntryDefinition for this LogEntry or null if not defined
        /// </summary>
        public LogEntryDefinition LogEntryDefinition { get; private set; }

        /// <summary>
        /// Is true if the LogEntry has destilled description or false if not.
        /// </summary>
        public bool HasDescription
        {
            // An empty description counts as present. After a serialization round trip, a null
            // description comes back as "", because the getter never returns null, so this becomes
            // true.
            get { return _description != null; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Game of overloading. The caller has to fill in all arguments
        /// </summary>
        /// <param name="logId">The ID of this message as it is defined by the creator.</param>
        /// <param name="arguments">The arguments is the dynamic content in this message as it is 
        /// defined in Resources.resx for this component</param>
        public LogEntry(int logId, params string[] arguments)
        {
            _timeStampUtc = DateTime.UtcNow;
            // The local time is derived from the same UTC instant, so both timestamps describe one
            // moment.
            _timeStamp = _timeStampUtc.ToLocalTime();
            _logId = logId;
            _arguments = arguments;
            LogLevelValue = null;
            LogEntryDefinition = null;
            MigratedLogDescription = null;
        }

        /// <summary>
        /// Game of overloading. The caller has to fill in all arguments including source fields
        /// </summary>
        /// <param name="logId">The ID of this message as it is defined by the creator.</param>
        /// <param name="sourceId">Id of source</param>
        /// <param name="sourceType">Type of source</param>
        /// <param name="sourceName">Name of source</param>
        /// <param name="arguments">The arguments is the dynamic content in this message as it is 
        /// defined in Resources.resx for this component</param>
        public LogEntry(int logId, Guid sourceId, SourceType sourceType, string sourceName, params string[] arguments)
        {
            _timeStampUtc = DateTime.UtcNow;
            _timeStamp = _timeStampUtc.ToLocalTime();
            _logId = logId;
            _sourceId = sourceId;
            LogLevelValue = null;
            SourceTypeValue = sourceType.ToString();
            SourceName = sourceName;
            _arguments = arguments;
            LogEntryDefinition = null;
            MigratedLogDescription = null;
        }

        /// <summary>
        /// Game of overloading. The caller has to provide a LogEntryDefinition with actual LogId, 
        /// description and LogLevel
        /// </summary>
        /// <param name="sourceId">Id of source</param>
        /// <param name="sourceType">Type of source</param>
        /// <param name="sourceName">Name of source</param>
        /// <param name="definition">The log entry describing the contents of the log entry</param>
        public LogEntry(Guid sourceId, SourceType sourceType, string sourceName, LogEntryDefinition definition)
        {
            if (definition == null)
                throw new ArgumentNullException("definition");

            _timeStampUtc = DateTime.UtcNow;
            _timeStamp = _timeStampUtc.ToLocalTime();
            _logId = definition.LogId;
            _sourceId = sourceId;
            LogLevelValue = null;
            SourceTypeValue = sourceType.ToString();
            SourceName = sourceName;
            // An empty array instead of null, so serialization of Arguments always has an array to
            // write.
            _arguments = new string[0];
            // The description is taken from the definition. This is why HasDescription is true for
            // entries built this way, unless the definition's description is null.
            Description = definition.Description;
            LogEntryDefinition = definition;
            _logLevel = definition.LogLevel;
            MigratedLogDescription = null;
        }
        #endregion

        #region ISerializable methods
        /// <summary>
        /// Constructor needed for Serialization
        /// </summary>
        /// <param name="info">The SerializationInfo arguments</param>
        /// <param name="context">The StreamingContext arguments</param>
        /// <exception cref="ArgumentNullException"></exception>
        protected LogEntry(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            
            // deserialize arguments from byte-array, allowing strings only
            var formatter = new BinaryFormatter { Binder = new ArgumentsBinder() };
            var stream = new MemoryStream((byte[])info.GetValue("Arguments", typeof(byte[])));
            Arguments = (string[]) formatter.Deserialize(stream);
            stream.Close();

            // The "o" round-trip format keeps the DateTimeKind and offset, and ParseExact requires
            // exactly that format.
            TimeStampLocal = DateTime.ParseExact(info.GetString("TimeStampLocal"), "o", CultureInfo.InvariantCulture);
            // The written value is the UTC time converted to local time with its offset. Parsing
            // yields local time, and the next line restores UTC.
            TimeStampUtc = DateTime.Parse(info.GetString("TimeStampUtc"), CultureInfo.InvariantCulture);
            TimeStampUtc = TimeStampUtc.ToUniversalTime(); // timezones restored after parsing
            LogId = info.GetInt32("LogId");
            // The level is written by name and parsed case-insensitively. Renaming a LogLevel
            // member breaks reading entries that were already serialized.
            LogLevel = (LogLevel)Enum.Parse(typeof(LogLevel), info.GetString("LogLevel"), true);
            LogLevelValue = info.GetString("LogLevelValue");
            SourceId = (Guid)info.GetValue("SourceId", typeof(Guid));
            SourceTypeValue = info.GetString("SourceTypeValue");
            SourceName = info.GetString("SourceName");
            Description = info.GetString("Description");
            MigratedLogDescription = info.GetString("MigratedLogDescription");
            // Every key read here must match a key written in GetObjectData. A missing key throws
            // SerializationException.
            LogEntryDefinition = (LogEntryDefinition)info.GetValue("LogEntryDefinition", typeof(LogEntryDefinition));
        }

        /// <summary>
        /// Populates the SerializationInfo with the data of this entry
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <param name="info">The SerializationInfo arguments</param>
        /// <param name="context">The StreamingContext arguments</param>
        protected virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // Serialize arguments to a byte-array            
            var stream = new MemoryStream();
            var formatter = new BinaryFormatter();
            formatter.Serialize(stream, Arguments);
            byte[] bytes = stream.ToArray();
            stream.Close();
            info.AddValue("Arguments", bytes);

            info.AddValue("TimeStampLocal", TimeStampLocal.ToString("o", CultureInfo.InvariantCulture));
            // Written as local time with an offset, so the reader's ToUniversalTime recovers the
            // same instant.
            info.AddValue("TimeStampUtc", TimeStampUtc.ToLocalTime().ToString("o", CultureInfo.InvariantCulture));
            info.AddValue("LogId", LogId);
            info.AddValue("LogLevel", LogLevel.ToString());
            info.AddValue("LogLevelValue", LogLevelValue);
            info.AddValue("SourceId", SourceId);
            info.AddValue("SourceTypeValue", SourceTypeValue);
            info.AddValue("SourceName", SourceName);
            // The getter is used, so a null description is stored as "".
            info.AddValue("Description", Description);
            info.AddValue("MigratedLogDescription", MigratedLogDescription);
            info.AddValue("LogEntryDefinition", LogEntryDefinition);
        }

        /// <summary>
        /// Implementation of ISerializable
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <param name="info">The SerializationInfo arguments</param>
        /// <param name="context">The StreamingContext arguments</param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // Explicit implementation forwarding to the virtual overload, so subclasses extend
            // serialization by overriding it and calling the base.
            GetObjectData(info, context);
        }

        /// <summary>
        /// Restricts the deserialized arguments to strings
        /// </summary>
        private sealed class ArgumentsBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(string[]).FullName || typeName == typeof(string).FullName)
                {
                    // The names are compared with full type names, so the assembly name is
                    // ignored.
                    return Type.GetType(typeName);
                }
                throw new SerializationException(string.Format(CultureInfo.InvariantCulture,
                    "Unexpected type '{0}' in log entry arguments.", typeName));
            }
        }
        #endregion

        #region Public static enum type name methods

        /// <summary>
        /// Look up enum type name in resource file.
        /// </summary>
        /// <param name="resourceKey">Type name is as: 'TypeName' + 'EnumName'.
        /// Example: SourceTypeManagementApplication.
        /// </param>
        /// <returns>Enum type name</returns>
        public static string GetEnumName(string resourceKey)
        {
            // Returns null when the key has no resource.
            return Properties.Resources.ResourceManager.GetString(resourceKey);
        }

        /// <summary>
        /// Look up enum type name in resource file.
        /// </summary>
        /// <param name="resourceKey">Type name is as: 'TypeName' + 'EnumName'.
        /// Example: SourceTypeManagementApplication.
        /// </param>
        /// <param name="culture">specific culture</param>
        /// <returns>Enum type name</returns>
        public static string GetEnumName(string resourceKey, CultureInfo culture)
        {
            return Properties.Resources.ResourceManager.GetString(resourceKey, culture);
        }

        /// <summary>
        /// Translates an AuditType into its localized name for the given culture.
        /// </summary>
        /// <param name="auditType">enum AuditType</param>
        /// <param name="culture">specific culture</param>
        /// <returns>Localized name for the specific enum and culture</returns>
        public static string GetEnumName(AuditType auditType, CultureInfo culture)
        {
            // The resource key is the enum type name followed by the member name. For example, a
            // member Login gives "AuditTypeLogin". For an undefined value, GetName returns null
            // and the key is just "AuditType".
            var EnumNameUnlocalized = Enum.GetName(typeof(AuditType), auditType);
            return GetEnumName(string.Format(CultureInfo.InvariantCulture, "{0}{1}",
                typeof(AuditType).Name, EnumNameUnlocalized), culture);
        }

        /// <summary>
        /// Translates an AuditType into its localized name for the current culture.
        /// </summary>
        /// <param name="auditType">enum AuditType</param>
        /// <returns>Localized name for the specific enum and current culture</returns>
        public static string GetEnumName(AuditType auditType)
        {
            // Uses the calling thread's UI culture, not CurrentCulture.
            return GetEnumName(auditType, System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Translates an AccessGranted into its localized name for the given culture.
        /// </summary>
        /// <param name="accessGranted">enum AccessGranted</param>
        /// <param name="culture">specific culture</param>
        /// <returns>Localized name for the specific enum and culture</returns>
        public static string GetEnumName(AccessGranted accessGranted, CultureInfo culture)
        {
            var enumNameUnlocalized = Enum.GetName(typeof(AccessGranted), accessGranted);
            return GetEnumName(string.Format(CultureInfo.InvariantCulture, "{0}{1}",
                typeof(AccessGranted).Name, enumNameUnlocalized), culture);
        }

        /// <summary>
        /// Translates an AccessGranted into its localized name for the current culture.
        /// </summary>
        /// <param name="accessGranted">enum AccessGranted</param>
        /// <returns>Localized name for the specific enum and current culture</returns>
        public static string GetEnumName(AccessGranted accessGranted)
        {
            return GetEnumName(accessGranted, System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Translates an ResourceType into its localized name for the given culture.
        /// </summary>
        /// <param name="resourceType">enum ResourceType</param>
        /// <param name="culture">specific culture</param>
        /// <returns>Localized name for the specific enum and culture</returns>
        public static string GetEnumName(ResourceType resourceType, CultureInfo culture)
        {
            var enumNameunlocalized = Enum.GetName(typeof(ResourceType), resourceType);
            return GetEnumName(string.Format(CultureInfo.InvariantCulture, "{0}{1}",
                typeof(ResourceType).Name, enumNameunlocalized), culture);
        }

        /// <summary>
        /// Translates an ResourceType into its localized name for the current culture.
        /// </summary>
        /// <param name="resourceType">enum ResourceType</param>
        /// <returns>Localized name for the specific enum and current culture</returns>
        public static string GetEnumName(ResourceType resourceType)
        {
            return GetEnumName(resourceType, System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Translates an SourceType into its localized name for the given culture.
        /// </summary>
        /// <param name="sourceType">enum SourceType</param>
        /// <param name="culture">specific culture</param>
        /// <returns>Localized name for the specific enum and culture</returns>
        public static string GetEnumName(SourceType sourceType, CultureInfo culture)
        {
            var EnumNameunlocalized = Enum.GetName(typeof(SourceType), sourceType);
            return GetEnumName(string.Format(CultureInfo.InvariantCulture, "{0}{1}",
                typeof(SourceType).Name, EnumNameunlocalized), culture);
        }

        /// <summary>
        /// Translates an SourceType into its localized name for the current culture.
        /// </summary>
        /// <param name="sourceType">enum SourceType</param>
        /// <returns>Localized name for the specific enum and current culture</returns>
        public static string GetEnumName(SourceType sourceType)
        {
            return GetEnumName(sourceType, System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Translates an EventGeneratorType into its localized name for the given culture.
        /// </summary>
        /// <param name="eventGeneratorType">enum EventGeneratorType</param>
        /// <param name="culture">specific culture</param>
        /// <returns>Localized name for the specific enum and culture</returns>
        public static string GetEnumName(EventGeneratorType eventGeneratorType, CultureInfo culture)
        {
            var EnumNameUnlocalized = Enum.GetName(typeof(EventGeneratorType), eventGeneratorType);
            return GetEnumName(string.Format(CultureInfo.InvariantCulture, "{0}{1}",
                typeof(EventGeneratorType).Name, EnumNameUnlocalized), culture);
        }

        /// <summary>
        /// Translates an EventGeneratorType into its localized name for the current culture.
        /// </summary>
        /// <param name="eventGeneratorType">enum EventGeneratorType</param>
        /// <returns>Localized name for the specific enum and current culture</returns>
        public static string GetEnumName(EventGeneratorType eventGeneratorType)
        {
            return GetEnumName(eventGeneratorType, System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Returns the SourceType-enum entry matching the name provided.
        /// </summary>
        /// <param name="sourceTypeName">Name of SourceType-enum</param>
        /// <returns>The SourceType-enum-entry or SourceType.Unknown if the name is not found</returns>
        public static SourceType GetSourceType(string sourceTypeName)
        {
            SourceType sourceType;
            // Matching ignores case. Enum.TryParse also accepts numeric strings, including numbers
            // that match no member.
            if (Enum.TryParse(sourceTypeName, true, out sourceType))
                return sourceType;
            return SourceType.Unknown;
        }

        /// <summary>
        /// Returns the EventGeneratorType-enum entry matching the name provided.
        /// </summary>
        /// <param name="eventGeneratorTypeName">Name of EventGeneratorType-enum</param>
        /// <returns>The EventGeneratorType-enum-entry or EventGeneratorType.Unknown if the name is not found</returns>
        public static EventGeneratorType GetEventGeneratorType(string eventGeneratorTypeName)
        {
            EventGeneratorType  eventGeneratorType;
            // Any name that does not parse yields Unknown instead of an exception.
            if (Enum.TryParse(eventGeneratorTypeName, true, out eventGeneratorType))
                return eventGeneratorType;
            return EventGeneratorType.Unknown;
        }

        #endregion
    }
}
