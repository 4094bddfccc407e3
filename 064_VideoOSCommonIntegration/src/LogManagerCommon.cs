using System;
using System.ServiceProcess;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common;

namespace VideoOS.Common.Integration
{
	#region Audit

	/// <summary>
	/// A log entry with added properties for audit information.
	/// </summary>
	/// <remarks>
	/// In addition to the inherited properties, a <see cref="LogEntryAudit"/> and constructors for setting the
	/// new additional properties are available.
	/// </remarks>
	[Serializable]
	public class LogEntryAudit : LogEntry
	{
		#region Public properties

		///<summary>
		/// A string representation of the accessGranted value.
		///</summary>
		public string AccessGrantedValue
		{
			get;
			set;
		}

		/// <summary>
		/// A string representation of the auditType value.
		/// </summary>
		public string AuditTypeValue
		{
			get;
			set;
		}

		private string _userCredentials;
		/// <summary>
		/// Windows SID of the user starting the action, the SecuredAction.
		/// </summary>
		public string UserCredentials
		{
			get { return _userCredentials; }
			set { _userCredentials = value; }
		}

		private string _location;
		/// <summary>
		/// Name of the server or client from which the SecuredAction is raised, e.g. Mobile Server, AddIn in smart client, Rule service.
		/// Use this when the user sid is not relevant.
		/// </summary>
		/// <remarks>
		/// The length of the Location string are defined by the table size. Since this table size may change without
		/// any notice this attribute shall not exceed 256 characters to avoid any problems with truncation.
		/// </remarks>
		public string Location
		{
			get { return _location; }
			set { _location = value; }
		}

		private string _resourceId;
		/// <summary>
		/// Id of the resource being manipulated. May be a rule name in which case the text and quotes will be displayed as the text [ResourceName].
		/// </summary>
		public string ResourceID
		{
			get { return _resourceId; }
			set { _resourceId = value; }
		}

		/// <summary>
		/// A string representation of the resource type.
		/// </summary>
		public string ResourceTypeValue
		{
			get;
			set;
		}

		private string _resourceName = string.Empty;
		/// <summary>
		/// Name of the resource (such as a camera) being manipulated.
		/// </summary>
		/// <remarks>
		/// <para>
        /// Use this to provide a human-readable device name when creating audit entries involving
        /// devices in a way that is not covered by resource IDs of supported type.
        /// </para>
		/// <para>
		/// If the underlying table, logVMSAudit contains an Env_ResourceName column, it will get stored there, and audit viewers/
		/// exporters will provide it, as they do for Location and ResourceID. Otherwise it is ignored for backwards compatibility.
        /// </para>
		/// </remarks>
		public string ResourceName 
		{
			get { return _resourceName; }
			set { _resourceName = value; }
		}

		private string _resourceLocation = string.Empty;
		/// <summary>
		/// Location of the named resource (such as a camera) being manipulated.
		/// </summary>
		/// <remarks>
		/// <para>
		/// Use this to provide a human-readable device location, such as physical location or a UNC, UM host name or address etc.
		/// when creating audit entries involving devices in a way that is not covered by resource IDs of supported type.
		/// </para>
		/// <para>
		/// If the underlying table, logVMSAudit contains an Env_Resource_{Name/Location/ID} column, it will get stored there, and audit viewers/
		/// exporters will provide it, as they do for Location and ResourceID. Otherwise it is ignored for backwards compatibility.
		/// </para>
		/// </remarks>
		public string ResourceLocation
		{
			get { return _resourceLocation; }
			set { _resourceLocation = value; }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Creates an audit log entry based based on a <see cref="LogEntryId"/>. Source and description has to be explicitly specified.
		/// </summary>
		/// <param name="logEntryId">Id from which the log type and the description is taken</param>
		/// <param name="arguments">The arguments for the description</param>
		public LogEntryAudit(LogEntryId logEntryId, params string[] arguments) :
			base((int)logEntryId, arguments)
		{
		}

		/// <summary>
		/// Creates a log entry based based on a <see cref="LogEntryId"/> for identifiable sources. Description has to be explicitly specified.
		/// </summary>
		/// <param name="logEntryId">Id from which the log type and the description is taken</param>
		/// <param name="location"> Audit of location </param>
		/// <param name="sourceId">The source ID (e.g. network address)</param>
		/// <param name="sourceType">The source type</param>
		/// <param name="sourceName">The source name (e.g. client computer network name)</param>
		/// <param name="userCredentials">User credentials</param>
		/// <param name="auditType">The type of audit</param>
		/// <param name="accessGranted">Whether access was granted</param>
		/// <param name="arguments">The arguments for the description</param>
		public LogEntryAudit(LogEntryId logEntryId, string location, Guid sourceId, SourceType sourceType, string sourceName, string userCredentials, AuditType auditType, AccessGranted accessGranted, params string[] arguments) :
			base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
		{
			_location = location;
			// Credentials are stored upper-cased with the invariant culture, so the same SID in
			// different cases compares equal. Null becomes an empty string.
			_userCredentials = userCredentials == null ? string.Empty : userCredentials.ToUpperInvariant();
			AuditTypeValue = auditType.ToString();
			AccessGrantedValue = accessGranted.ToString();
		}

		/// <summary>
		/// Creates a log entry based based on a <see cref="LogEntryId"/>. Source and description has to be explicitly specified.
		/// </summary>
		/// <param name="logEntryId">Id from which the log type and the description is taken</param>
		/// <param name="adminClientIP">The address of the client that made the change (the audit location)</param>
		/// <param name="sourceType">The source type</param>
		/// <param name="sourceName">The source name (e.g. client computer network name)</param>
		/// <param name="userCredentials">User credentials</param>
		/// <param name="auditType">The type of audit</param>
		/// <param name="accessGranted">Whether access was granted</param>
		/// <param name="objectType">What type of resource is affected, e.g. cameras</param>
		/// <param name="objectName">Human-readable device name of the resource affected, e.g. camera Name</param>
		/// <param name="managementServerName">Human-readable device location on the resource affected, e.g. physical location, UNC, UM host name etc</param>
		/// <param name="objectId">The id of the resource affected, e.g. camera ID</param>
		/// <param name="arguments">The arguments for the description</param>
		public LogEntryAudit(LogEntryId logEntryId, string adminClientIP, SourceType sourceType, string sourceName, string userCredentials, ResourceType objectType, string objectName, string managementServerName, string objectId, AuditType auditType, AccessGranted accessGranted, params string[] arguments) :
			base((int)logEntryId, Guid.Empty, sourceType, sourceName, arguments)
		{
			_location = adminClientIP;
			_userCredentials = userCredentials == null ? string.Empty : userCredentials.ToUpperInvariant();
			AuditTypeValue = auditType.ToString();
			AccessGrantedValue = accessGranted.ToString();
			_resourceLocation = managementServerName;
			_resourceName = objectName;
			// Enums are stored as names rather than numbers. GetResourceType and the related
			// helpers parse them back case-insensitively, falling back to Unknown or Default.
			ResourceTypeValue = objectType.ToString();
			_resourceId = objectId;
		}

		/// <summary>
		/// Creates an audit log entry whose audit type and access are not given: they keep their
		/// default values (AuditType.Unknown, AccessGranted.Default). The description and arguments
		/// are set afterwards.
		/// </summary>
		public LogEntryAudit(LogEntryId logEntryId, string location, SourceType sourceType, string sourceName, string userCredentials, ResourceType resourceType, string resourceName, string resourceLocation, string resourceId) :
			this(logEntryId, location, sourceType, sourceName, userCredentials, resourceType, resourceName, resourceLocation, resourceId, AuditType.Unknown, AccessGranted.Default)
		{
		}

		/// <summary>
		/// Creates a log entry based based on a <see cref="LogEntryDefinition"/> for non-identifiable sources, ie generic VMS subsystem level audit.
		/// </summary>
		/// <param name="location"> Audit of location </param>
		/// <param name="sourceType">The source type</param>
		/// <param name="sourceName">The source name (e.g. client computer network name)</param>
		/// <param name="userCredentials">User credentials</param>
		/// <param name="auditType">The type of audit</param>
		/// <param name="accessGranted">Whether access was granted</param>
		/// <param name="resourceType">What type of resource is affected, e.g. cameras</param>
		/// <param name="resourceName">Human-readable device name of the resource affected, e.g. camera Name</param>
		/// <param name="resourceLocation">Human-readable device location on the resource affected, e.g. physical location, UNC, UM host name etc</param>
		/// <param name="resourceId">The id of the resource affected, e.g. camera ID</param>
		/// <param name="definition">A serializable log entry definitions</param>
		public LogEntryAudit(string location, SourceType sourceType, string sourceName, string userCredentials, ResourceType resourceType, string resourceName, string resourceLocation, string resourceId, AuditType auditType, AccessGranted accessGranted, LogEntryDefinition definition) :
			base(Guid.Empty, sourceType, sourceName, definition)
		{
			_location = location;
			_userCredentials = userCredentials == null ? string.Empty : userCredentials.ToUpperInvariant();
			AuditTypeValue = auditType.ToString();
			AccessGrantedValue = accessGranted.ToString();
			_resourceLocation = resourceLocation;
			_resourceName = resourceName;
			ResourceTypeValue = resourceType.ToString();
			_resourceId = resourceId;
		}

		#endregion

		#region ISerializable members

		/// <summary>
		/// For serialization.
		/// </summary>
		/// <param name="info">Serialisation info</param>
		/// <param name="context">Streaming context</param>
		protected LogEntryAudit(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			// The names read here must match those written in GetObjectData exactly. GetString
			// throws SerializationException for a missing name, so data written without one of
			// these fields cannot be read.
			AccessGrantedValue = info.GetString("AccessGrantedValue");
			AuditTypeValue = info.GetString("AuditTypeValue");
			UserCredentials = info.GetString("UserCredentials");
			Location = info.GetString("Location");
			ResourceID = info.GetString("ResourceID");
			ResourceTypeValue = info.GetString("ResourceTypeValue");
			ResourceName = info.GetString("ResourceName");
			ResourceLocation = info.GetString("ResourceLocation");
		}

		/// <summary>
		/// For serialization.
		/// </summary>
		/// <param name="info">Serialisation info</param>
		/// <param name="context">Streaming context</param>
		protected override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			// The base data is written first, to match the constructor, which reads the base
			// fields before these.
			base.GetObjectData(info, context);

			info.AddValue("AccessGrantedValue", AccessGrantedValue);
			info.AddValue("AuditTypeValue", AuditTypeValue);
			info.AddValue("UserCredentials", UserCredentials);
			info.AddValue("Location", Location);
			info.AddValue("ResourceID", ResourceID);
			info.AddValue("ResourceTypeValue", ResourceTypeValue);
			info.AddValue("ResourceName", ResourceName);
			info.AddValue("ResourceLocation", ResourceLocation);
		}
		#endregion

		#region Static helper method

		/// <summary>
		/// Returns the enum value corresponding to the specified string.
		/// If the string parameter is not known as a member name of the <see cref="AuditType"/> enum, the <see cref="VideoOS.Common.Integration.AuditType.Unknown"/> value is returned.
		/// </summary>
		/// <param name="auditTypeName">The string representation of the <see cref="AuditType"/>.</param>
		/// <returns>The corresponding enum value for the audit type.</returns>
		/// <remarks>This method is case-unsensitive, i.e. "Install" corresponds to the <see cref=
		/// "VideoOS.Common.Integration.AuditType.Install"/> enum value.</remarks>
		public static AuditType GetAuditType(string auditTypeName)
		{
			AuditType auditType;
			if (Enum.TryParse<AuditType>(auditTypeName, true, out auditType))
			{
				return auditType;
			}
			else
			{
				return AuditType.Unknown;
			}
		}

		/// <summary>
		/// Returns the enum value corresponding to the specified string.
		/// If the accessGrantedName parameter is not known as a member name of the <see cref="AccessGranted"/> enum type, the default value is returned.
		/// </summary>
		/// <param name="accessGrantedName">The string representation of the <see cref="AccessGranted"/>.</param>
		/// <returns>The corresponding enum value for the specified <see cref="AccessGranted"/>.</returns>
		public static AccessGranted GetAccessGranted(string accessGrantedName)
		{
			AccessGranted accessGranted;
			if (Enum.TryParse<AccessGranted>(accessGrantedName, true, out accessGranted))
			{
				return accessGranted;
			}
			else
			{
				return AccessGranted.Default;
			}
		}

		/// <summary>
		/// Returns the enum value corresponding to the specified string.
		/// If the resourceTypeName parameter is not known as a member name of the <see cref="ResourceType"/> enum type, the enum returns a value of <see cref="ResourceType.Unknown"/>.
		/// </summary>
		/// <param name="resourceTypeName">The string representation of the <see cref="ResourceType"/>.</param>
		/// <returns>The corresponding enum value for the specified <see cref="ResourceType"/>.</returns>
		public static ResourceType GetResourceType(string resourceTypeName)
		{
			ResourceType resourceType;
			if (Enum.TryParse<ResourceType>(resourceTypeName, true, out resourceType))
			{
				return resourceType;
			}
			else
			{
				return ResourceType.Unknown;
			}
		}

		#endregion
	}
	#endregion

	#region Rules

	/// <summary>
	/// A log entry with added properties for rule information.
	/// </summary>
	/// <remarks>
	/// In addition to the inherited properties, a <see cref="LogEntryRule"/> and constructors for setting the
	/// new additional properties are available.
	/// </remarks>
	[Serializable]
	public class LogEntryRule : LogEntry
	{
		#region Public properties

		private string _serviceName;
		/// <summary>
		/// Get or set the rule service name.
		/// </summary>
		public string ServiceName
		{
			get { return _serviceName; }
			set { _serviceName = value; }
		}

		private string _ruleName;
		/// <summary>
		/// Name of the rule.
		/// </summary>
		public string RuleName
		{
			get { return _ruleName; }
			set { _ruleName = value; }
		}

		private Guid _eventTypeId;
		/// <summary>
		/// Unique id for the event type.
		/// </summary>
		public Guid EventTypeId
		{
			get { return _eventTypeId; }
			set { _eventTypeId = value; }
		}

		private string _eventType;
		/// <summary>
		/// Event type name.
		/// </summary>
		public string EventType
		{
			get { return _eventType; }
			set { _eventType = value; }
		}

		private Guid _generatorId;
		/// <summary>
		/// Unique id for the event generator.
		/// </summary>
		public Guid GeneratorId
		{
			get { return _generatorId; }
			set { _generatorId = value; }
		}

		/// <summary>
		/// A string representation of the generator type.
		/// </summary>
		public string GeneratorTypeValue
		{
			get;
			set;
		}

		private string _generatorName;
		/// <summary>
		/// Name of the generator type.
		/// </summary>
		public string GeneratorName
		{
			get { return _generatorName; }
			set { _generatorName = value; }
		}
		#endregion


		#region Constructors

		/// <summary>
		/// Creates a rule log entry based based on a <see cref="LogEntryId"/>. Source and description has to be explicitly specified.
		/// </summary>
		/// <param name="logEntryId">Id from which the log type and the description is taken</param>
		/// <param name="arguments">The arguments for the description</param>
		public LogEntryRule(LogEntryId logEntryId, params string[] arguments) :
			base((int)logEntryId, arguments)
		{
		}

		/// <summary>
		/// Creates a rule log entry based on a <see cref="LogEntryId"/>.
		/// </summary>
		/// <param name="logEntryId">Id from which the log type and the description is taken</param>
		/// <param name="serviceName">Display name of the rule engine</param>
		/// <param name="sourceId">The source ID (e.g. network address)</param>
		/// <param name="sourceType">The source type</param>
		/// <param name="sourceName">The source name (e.g. client computer network name)</param>
		/// <param name="eventTypeId">Unique id for the event type</param>
		/// <param name="eventType">Event type name</param>
		/// <param name="ruleName">Name of the rule</param>
		/// <param name="generatorId">Unique id for the event generator</param>
		/// <param name="generatorType">Event generator type</param>
		/// <param name="generatorName">Name of the generator</param>
		/// <param name="arguments">The arguments for the description</param>
		public LogEntryRule(LogEntryId logEntryId, string serviceName, Guid sourceId, SourceType sourceType, string sourceName, Guid eventTypeId, string eventType, string ruleName, Guid generatorId, EventGeneratorType generatorType, string generatorName, params string[] arguments) :
			base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
		{
			_serviceName = serviceName;
			_eventTypeId = eventTypeId;
			_eventType = eventType;
			_ruleName = ruleName;
			_generatorId = generatorId;
			GeneratorTypeValue = generatorType.ToString();
			_generatorName = generatorName;
		}
		
		#endregion

		#region ISerializable members

		/// <summary>
		/// For serialization.
		/// </summary>
		/// <param name="info">Serialisation info</param>
		/// <param name="context">Streaming context</param>
		protected LogEntryRule(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			ServiceName = info.GetString("ServiceName");
			RuleName = info.GetString("RuleName");
			// Guids are stored as values and read back with an explicit type, unlike the string
			// fields.
			EventTypeId = (Guid)info.GetValue("EventTypeId", typeof(Guid));
			EventType = info.GetString("EventType");
			GeneratorId = (Guid)info.GetValue("GeneratorId", typeof(Guid));
			GeneratorTypeValue = info.GetString("GeneratorTypeValue");
			GeneratorName = info.GetString("GeneratorName");
		}

		/// <summary>
		/// For serialization.
		/// </summary>
		/// <param name="info">Serialisation info</param>
		/// <param name="context">Streaming context</param>
		protected override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			base.GetObjectData(info, context);

			info.AddValue("ServiceName", ServiceName);
			info.AddValue("RuleName", RuleName);
			info.AddValue("EventTypeId", EventTypeId);
			info.AddValue("EventType", EventType);
			info.AddValue("GeneratorId", GeneratorId);
			info.AddValue("GeneratorTypeValue", GeneratorTypeValue);
			info.AddValue("GeneratorName", GeneratorName);
		}
		#endregion
	}

	#endregion

	#region System

	/// <summary>
	/// A log entry with added properties for system information.
	/// </summary>
	/// <remarks>
	/// In addition to the inherited properties, a <see cref="LogEntrySystem"/> and constructors for setting the
	/// new additional properties are available.
	/// </remarks>
	[Serializable]
	public class LogEntrySystem : LogEntry
	{
		#region Public properties
		private Guid _eventTypeId;
		/// <summary>
		/// Unique id for the event type. Usually only used with rule processor.
		/// </summary>
		public Guid EventTypeId
		{
			get { return _eventTypeId; }
			set { _eventTypeId = value; }
		}

		private string _eventType;
		/// <summary>
		/// Event type name. Usually only used with rule processor.
		/// </summary>
		public string EventType
		{
			get { return _eventType; }
			set { _eventType = value; }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Creates a system log entry based based on a <see cref="LogEntryId"/>. Source and description has to be explicitly specified.
		/// </summary>
		/// <param name="logEntryId">Id from which the log type and the description is taken</param>
		/// <param name="arguments">The arguments for the description</param>
		public LogEntrySystem(LogEntryId logEntryId, params string[] arguments) :
			base((int)logEntryId, arguments)
		{
		}

		/// <summary>
		/// Creates a system log entry based on a <see cref="LogEntryId"/>. The description has to be explicitly specified.
		/// </summary>
		/// <param name="logEntryId">Id from which the log type and the description is taken</param>
		/// <param name="sourceId">The source ID (e.g. network address)</param>
		/// <param name="sourceType">The source type</param>
		/// <param name="sourceName">The source name (e.g. client computer network name)</param>
		/// <param name="arguments">The arguments for the description</param>
		public LogEntrySystem(LogEntryId logEntryId, Guid sourceId, SourceType sourceType, string sourceName, params string[] arguments) :
			base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
		{
			_eventType = string.Empty;
			_eventTypeId = Guid.Empty;
		}

		/// <summary>
		/// Creates a system log entry based on a <see cref="LogEntryId"/>.
		/// </summary>
		/// <param name="logEntryId">Id from which the log type and the description is taken</param>
		/// <param name="sourceId">The source ID (e.g. network address)</param>
		/// <param name="sourceType">The source type</param>
		/// <param name="sourceName">The source name (e.g. client computer network name)</param>
		/// <param name="eventTypeId">Unique id for the event type</param>
		/// <param name="eventType">Event type name</param>
		/// <param name="arguments">The arguments for the description</param>
		public LogEntrySystem(LogEntryId logEntryId, Guid sourceId, SourceType sourceType, string sourceName, Guid eventTypeId, string eventType, params string[] arguments) :
			base((int)logEntryId, sourceId, sourceType, sourceName, arguments)
		{
			_eventType = eventType;
			_eventTypeId = eventTypeId;
		}

		/// <summary>
		/// Creates a system log entry based on a <see cref="LogEntryDefinition"/>. 
		/// </summary>
		/// <param name="sourceId">The source ID (e.g. network address)</param>
		/// <param name="sourceType">The source type</param>
		/// <param name="sourceName">The source name (e.g. client computer network name)</param>
		/// <param name="eventTypeId">Unique id for the event type</param>
		/// <param name="eventType">Event type name</param>
		/// <param name="definition">A serializable log entry definition</param>
		public LogEntrySystem(Guid sourceId, SourceType sourceType, string sourceName, Guid eventTypeId, string eventType, LogEntryDefinition definition) :
			base(sourceId, sourceType, sourceName, definition)
		{
			_eventType = eventType;
			_eventTypeId = eventTypeId;
		}
		#endregion

		#region ISerializable members

		/// <summary>
		/// For serialization.
		/// </summary>
		/// <param name="info">Serialisation info</param>
		/// <param name="context">Streaming context</param>
		protected LogEntrySystem(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			EventTypeId = (Guid)info.GetValue("EventTypeId", typeof(Guid));
			EventType = info.GetString("EventType");
		}

		/// <summary>
		/// For serialization.
		/// </summary>
		/// <param name="info">Serialisation info</param>
		/// <param name="context">Streaming context</param>
		protected override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			base.GetObjectData(info, context);

			info.AddValue("EventTypeId", EventTypeId);
			info.AddValue("EventType", EventType);
		}

		#endregion
	}

	#endregion

	#region Filter

	/// <summary>
	/// Contains information needed for filtering log data (actually database data).
	/// </summary>
	/// <remarks>
	/// <para>
	/// It contains three mandatory information:
	/// <list type="bullet">
	/// <item>
	/// <term><see cref="LogType"/></term>
	/// <description>The type of log the filtering applies to.</description>
	/// </item>
	/// <item>
	/// <term><see cref="LogFilterEntry"/></term>
	/// <description>The log filter entry the filtering applies to.</description>
	/// </item>
	/// <item>
	/// <term><see cref="Value"/></term>
	/// <description>A value to filter on (string or int).</description>
	/// </item>
	/// </list>
	/// The values can be set at object construction. There is also an option for optional values:
	/// <list type="bullet">
	/// <item>
	/// <term><see cref="Condition"/></term>
	/// <description>The condition to apply on the value filter.</description>
	/// </item>
	/// </list>
	/// </para>
	/// </remarks>
	[DataContract]
	[Serializable]
	public class LogFilter
	{
		#region Public

		/// <summary>
		/// The property specifies the type of log the filting is applied to.
		/// </summary>
		[DataMember]
		public LogType LogType { get; private set; }

		/// <summary>
		/// The property specifies the log filter enty the filtering is applied to.
		/// </summary>
		[DataMember]
		public LogFilterEntry LogFilterEntry { get; private set; }

		/// <summary>
		/// If the  <see cref="LogFilterEntry"/> is of a string type the value is read back as a string.
		/// </summary>
		[DataMember]
		public string Value { get; private set; }

		/// <summary>
		/// Returns a culture-invariant string representation of the value.
		/// </summary>
		[DataMember]
		public string CultureValue { get; private set; }

		private LogFilterCondition _logFilterCondition;

		/// <summary>
		/// Specifies a condition to compare to the value. This property is useful for filtering e.g. time intervals.
		/// </summary>
		/// <remarks>The condition can only be applied to <see cref="Value"/>, if the filter entry specified is of type datetime.</remarks>
		[DataMember]
		public LogFilterCondition Condition { get { return _logFilterCondition; } set { _logFilterCondition = value; } }

		/// <summary>
		/// Gets or sets the culture name used for filtering. The default value is 'en-US'. 
		/// </summary>
		/// <remarks>
		/// This function is useful if the filter is on traditional languages. Where the Gregorian calendar is not used by default, e.g. Thai.
		/// </remarks>
		[DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "This is a name of a parameter describing the underlying string.")]
		public string CultureName { get; set; }

		/// <summary>
		/// Gets a string representing the filter condition.
		/// </summary>
		public string ConditionAsString
		{
			get
			{
				switch (_logFilterCondition)
				{
					case LogFilterCondition.Equal: return " = ";
					case LogFilterCondition.GreaterThan: return " > ";
					case LogFilterCondition.GreaterThanOrEqual: return " >= ";
					case LogFilterCondition.LessThan: return " < ";
					case LogFilterCondition.LessThanOrEqual: return " <= ";
					case LogFilterCondition.NotEqual: return " <> ";
					case LogFilterCondition.Like: return " LIKE ";
					// An undefined condition gives null, so callers building a query must check
					// for it.
					default: return null;
				}
			}
		}

		/// <summary>
		/// Initialises a new instance of the LogFilter class.
		/// </summary>
		/// <param name="logType">Specifies the type of log entries, the filtering is applied to.</param>
		/// <param name="logFilterEntry">Specifies the log filter, the filtering applies to.</param>
		public LogFilter(LogType logType, LogFilterEntry logFilterEntry)
		{
			LogType = logType;
			LogFilterEntry = logFilterEntry;
			// Every constructor chains to this one, so the culture always starts as en-US unless
			// it is set afterwards.
			CultureName = "en-US";
		}

		/// <summary>
		/// Initialises a new instance of the LogFilter class.
		/// </summary>
		/// <param name="logType">Specifies the type of log entries, the filtering is applied to.</param>
		/// <param name="logFilterEntry">Specifies the log filter, the filtering applies to.</param>
		/// <param name="value">Specifies the value, that the filter applies to.</param>
		/// <param name="cultureValue">Specifies a culture invariant string representation of the value.</param>
		public LogFilter(LogType logType, LogFilterEntry logFilterEntry, string value, string cultureValue)
			: this(logType, logFilterEntry)
		{
			Value = value;
			CultureValue = cultureValue;
		}

		/// <summary>
		/// Initialises a new instance of the LogFilter class.
		/// </summary>
		/// <param name="logType">Specifies the type of log entries, the filtering is applied to.</param>
		/// <param name="logFilterEntry">Specifies the log filter, the filtering applies to.</param>
		/// <param name="value">Specifies the value, that the filter applies to.</param>
		/// <param name="cultureValue">Specifies a culture invariant string representation of the value.</param>
		/// <param name="condition">Specifies a condition to compare to the value. This property is useful for filtering e.g. time intervals.</param>
		public LogFilter(LogType logType, LogFilterEntry logFilterEntry, string value, string cultureValue, LogFilterCondition condition)
			: this(logType, logFilterEntry, value, cultureValue)
		{
			_logFilterCondition = condition;
		}

		/// <summary>
		/// Creates a new LogFilter object that is the clone of this instance.
		/// </summary>
		public LogFilter Clone()
		{
			// CultureName is not a constructor parameter, so it is copied separately. Without
			// this, the clone would reset it to en-US.
			return new LogFilter(LogType, LogFilterEntry, Value, CultureValue, _logFilterCondition) { CultureName = CultureName };
		}

		#endregion
	}
	#endregion

    #region LogManagerBase class
	/// <summary>
    /// Base class for log manager. Implements the central method in generating log entries. Every specialised log manager derives from this base class.
    /// </summary>
	/// <remarks>Do not derive directly from this class, because future extensibility will break.</remarks>
	public abstract class LogManagerBase : ILogAuditLogger, ILogManager
	{
		private ILogReceiver _logReceiver;
		/// <summary>
		/// Static, so every manager instance shares one registry. It is filled once in the static
		/// constructor and afterwards only read, except for RecurrenceHandler swaps made through
		/// SetLogDefinitionState.
		/// </summary>
		private static Dictionary<int, ILogEntryDefinition> _logList = new Dictionary<int, ILogEntryDefinition>();

		/// <summary>
		/// Maps source id to set-state log id to that source's cloned recurrence handler. Every
		/// access to it here happens under lock on this dictionary.
		/// </summary>
		private static Dictionary<Guid, Dictionary<int, ILogRecurrence>> _activeList = new Dictionary<Guid, Dictionary<int, ILogRecurrence>>();

		#region Public properties

		/// <summary>
		/// The log manager base uses this object to perform the actual logging.
		/// </summary>
		/// <value>The log receiver.</value>
		public ILogReceiver LogReceiver
		{
			get { return _logReceiver; }
		}
		#endregion

		static LogManagerBase() 
		{
			InitializeLogMessages();
		}

		private static void InitializeLogMessages()
		{
			// These ids are kept out of the plain registration below. Each is registered once
			// through a state wrapper instead, because _logList.Add throws on a duplicate key.
			LogEntryId[] specialLogEntryIds = new[] 
			{ 
				LogEntryId.LicenseValid,
				LogEntryId.LicenseExpired,
				LogEntryId.LicenseInvalid,
				LogEntryId.DatabaseConnectionLost,
				LogEntryId.DatabaseConnectionRestored,
				LogEntryId.MediaDatabaseMinimumDiskSpaceReached,
			};

			// Any other definition sharing an id with an earlier one would make Add throw an
			// ArgumentException here, inside the static constructor.
			foreach (LogEntryDefinition logEntryDefinition in LogEntryDefinitions.AllDefinitions.Where(e => !specialLogEntryIds.Any(s => (int)s == e.LogId)))
			{
				AddLogEntryDefinition(logEntryDefinition);
			}

			List<LogEntryDefinition> specialLogEntryDefinitions = LogEntryDefinitions.AllDefinitions.Where(e => specialLogEntryIds.Any(s => (int)s == e.LogId)).ToList();

			// First throws InvalidOperationException if a listed special id is missing from
			// AllDefinitions. That failure aborts type initialisation, and every later use of the
			// type then fails.
			LogEntryDefinition logLicenseValid = specialLogEntryDefinitions.First(e => e.LogId == (int)LogEntryId.LicenseValid);
			LogEntryDefinition logLicenseExpired = specialLogEntryDefinitions.First(e => e.LogId == (int)LogEntryId.LicenseExpired);
			LogEntryDefinition logLicenseInvalid = specialLogEntryDefinitions.First(e => e.LogId == (int)LogEntryId.LicenseInvalid);

			// All three licence ids map to one shared change-state handler. Only a change between
			// valid, expired and invalid is logged, across all sources.
			AddLogEntryDefinition(new LogEntryDefinitionChangeState(new[] { logLicenseValid, logLicenseExpired, logLicenseInvalid }, new LogChangeStateRecurrenceHandler()));
			
			LogEntryDefinition logDatabaseConnectionLost = specialLogEntryDefinitions.First(e => e.LogId == (int)LogEntryId.DatabaseConnectionLost);
			LogEntryDefinition logDatabaseConnectionRestored = specialLogEntryDefinitions.First(e => e.LogId == (int)LogEntryId.DatabaseConnectionRestored);

			// Lost is the set state and restored clears it. Repeated lost messages from one source
			// are handled by the ignore handler until a restore arrives.
			AddLogEntryDefinition(new LogEntryDefinitionState(logDatabaseConnectionLost, logDatabaseConnectionRestored, new LogIgnoreRecurrenceHandler()));
			// The disk-space message has no clear state. Its repeats are handled by a time-based
			// handler configured with a one-minute span.
			AddLogEntryDefinition(new LogEntryDefinitionState(specialLogEntryDefinitions.First(e => e.LogId == (int)LogEntryId.MediaDatabaseMinimumDiskSpaceReached), new LogTimeRecurrenceHandler(TimeSpan.FromMinutes(1))));
		}

		/// <summary>
		/// Initializes a new instance of the LogManagerBase class.
		/// </summary>
		/// <param name="logReceiver">The log receiver is needed to perform the logging.</param>
        /// <exception cref="ArgumentNullException">The receiver cannot be null</exception>
		public LogManagerBase(ILogReceiver logReceiver)
		{
			if (logReceiver == null)
			{
				throw new ArgumentNullException("logReceiver");
			}
			_logReceiver = logReceiver;
			// The receiver is initialised once for each manager that wraps it. Sharing a receiver
			// between managers initialises it again.
			_logReceiver.Initialize();
		}

		private static void AddLogEntryDefinition(LogEntryDefinition logEntryDefinition)
		{
			_logList.Add(logEntryDefinition.LogId, logEntryDefinition);
		}

		private static void AddLogEntryDefinition(LogEntryDefinitionState logEntryDefinitionState)
		{
			// The set-state id and every clear-state id all point to the same wrapper object, so
			// any of them finds the shared state.
			_logList.Add(logEntryDefinitionState.LogDefinitionSetState.LogId, logEntryDefinitionState);
			foreach (LogEntryDefinition logEntryDefinitionResetState in logEntryDefinitionState.LogDefinitionsClearStates)
			{
				_logList.Add(logEntryDefinitionResetState.LogId, logEntryDefinitionState);
			}
		}

		private static void AddLogEntryDefinition(LogEntryDefinitionChangeState logEntryDefinitionChangeState)
		{
			foreach (LogEntryDefinition logEntryDefinition in logEntryDefinitionChangeState.LogEntryDefinitions)
			{
				_logList.Add(logEntryDefinition.LogId, logEntryDefinitionChangeState);
			}
		}

		#region Public methods

		/// <summary>
		/// Use this method to get a predefined <see cref="LogEntry"/> object. This object can be modified later on
		/// if the client is able to deliver more data.
		/// </summary>
		/// <param name="logEntryId">The log entry ID is used for identification.</param>
		/// <param name="arguments">These arguments are used to replace labels in the title and description</param>
		/// <returns>A filled <see cref="LogEntry"/> object</returns>
		/// <remarks>
		/// <para>
		/// Using the logEntryId you can identify a log entry object. This object holds data about the logLevel, 
		/// logType, description and title of the corresponding log entry. This entire information is filled and 
		/// you have to specify additional information like source, context, user and scope optionally. If you are 
		/// using the object as it is given back and you are not adding missing information, all those fields
		/// will remain empty.
		/// </para>
		/// <para>
		/// The manager does not assign any default values (except for the used log receiver).
		/// You will need to update the LogEntry object if you would like to specify information 
		/// like AppServerName, ClientCompName, etc. If the underlying Msg string contains placeholders like 
		/// e.g. {0} and {1} they get replaced by the corresponding arguments in order of the arguments given.
		/// </para>
		/// <para>
		/// An example for logging a warning will will look like this:
		/// <code>
		/// <![CDATA[
		/// LogManager logManager = new LogManager(...);
		/// LogEntry logEntry = logManager.GetLogEntry(LogEntryId.LicensesNotActivated, "ProductA", "ProductB");
		/// logEntry.AppServerName = "";
		/// logEntry.ClientComputer = "";
		/// logEntry.ClientUsername = "";
		/// logEntry.Scope = "";
		/// logManager.AddLogEntry(logEntry);
		/// ]]>
		/// </code>
		/// </para>
		/// </remarks>
		/// <exception cref="ArgumentException">One or more of the given arguments are 
		/// <see cref="LogEntryArgument"/> but no well-known Id could be found.</exception>
		/// <exception cref="InvalidOperationException">The logEntryId is not known to the
		/// LogManager. Existing log entry definitions may not contain user specified log
		/// entries as they would be known at compile time.</exception>
		public static LogEntry GetLogEntry(LogEntryId logEntryId, params string[] arguments)
		{
			try
			{
				// A null definition here throws NullReferenceException on the next line, not
				// KeyNotFoundException. The catch below does not handle it.
				LogEntryDefinition logEntryDefinition = GetLogEntryDefinition(logEntryId);

				if (logEntryDefinition.LogEntryType == LogType.SystemLog)
				{
					LogEntrySystem logEntry = new LogEntrySystem((LogEntryId)(logEntryDefinition.LogId))
					{
						LogLevel = logEntryDefinition.LogLevel,
						Arguments = arguments
					};
					// Invariant culture keeps numbers and dates in the text the same whatever the
					// server's culture. A placeholder index beyond arguments.Length throws
					// FormatException.
					logEntry.Description = string.Format(CultureInfo.InvariantCulture, logEntryDefinition.Description, arguments);
					return logEntry;
				}
				else if (logEntryDefinition.LogEntryType == LogType.AuditLog)
				{
					LogEntryAudit logEntry = new LogEntryAudit((LogEntryId)(logEntryDefinition.LogId))
					{
						LogLevel = logEntryDefinition.LogLevel,
						Arguments = arguments
					};
					logEntry.Description = string.Format(CultureInfo.InvariantCulture, logEntryDefinition.Description, arguments);
					return logEntry;
				}
				else if (logEntryDefinition.LogEntryType == LogType.RuleLog)
				{
					LogEntryRule logEntry = new LogEntryRule((LogEntryId)(logEntryDefinition.LogId))
					{
						LogLevel = logEntryDefinition.LogLevel,
						Arguments = arguments
					};
					logEntry.Description = string.Format(CultureInfo.InvariantCulture, logEntryDefinition.Description, arguments);
					return logEntry;
				}
			}
			catch (KeyNotFoundException)
			{
				//Log Entry not found, return null and move on.
				return null;
			}

			// Reached when the log type is none of the three handled types. Callers then pass null
			// to AddLogEntry, which throws ArgumentNullException.
			return null;
		}

		/// <summary>
		/// Use this method to get the description of a predefined <see cref="LogEntry"/> object.
		/// </summary>
		/// <param name="logEntryId">The log entry ID is used for identification.</param>
		/// <returns>A <see cref="LogEntryDefinition"/> object</returns>
		/// <remarks>
		/// Using the logEntryId you can identify a log entry object. This object holds data about the logLevel, 
		/// logType, description and title of the corresponding log entry.
		/// </remarks>
		/// <exception cref="InvalidOperationException">The logEntryId is not known to the
		/// LogManager. Existing log entry definitions may not contain user specified log
		/// entries as they would be known at compile time.</exception>
		public static LogEntryDefinition GetLogEntryDefinition(LogEntryId logEntryId)
		{
			int logEntryIdAsInt = (int)logEntryId;
			LogEntryDefinition logEntryDefinition = null;

			ILogEntryDefinition value;
			if (_logList.TryGetValue(logEntryIdAsInt, out value))
			{
				// Wrappers are unwrapped to the definition for the requested id, so callers always
				// get a plain LogEntryDefinition. An unknown id gives null, not the exception the
				// documentation names.
				if (value is LogEntryDefinitionChangeState)
				{
					logEntryDefinition = ((LogEntryDefinitionChangeState)value).GetLogEntryDefinition(logEntryIdAsInt);
				}
				else if (value is LogEntryDefinitionState)
				{
					logEntryDefinition = ((LogEntryDefinitionState)value).GetLogEntryDefinition(logEntryIdAsInt);
				}
				else
				{
					logEntryDefinition = value as LogEntryDefinition;
				}
			}
			return logEntryDefinition;
		}

		private void HandleLogResult(LogCheckResult checkResult, LogEntry logEntry, bool skipQueue)
		{
			switch (checkResult)
			{
				case LogCheckResult.Log:
					// Entries built from a definition carry their own level and text. Only
					// id-based entries are filled in here from the registered definition.
					if (logEntry.LogEntryDefinition == null)
					{
						LogEntryDefinition logEntryDefinition = GetLogEntryDefinition((LogEntryId)logEntry.LogId);
						logEntry.LogLevel = (LogLevel)logEntryDefinition.LogLevel;
						// A description the caller already set is kept. The definition's text is
						// formatted only when none is present.
						if (!logEntry.HasDescription)
						{
							logEntry.Description = string.Format(CultureInfo.InvariantCulture, logEntryDefinition.Description, logEntry.Arguments);
						}
					}
                    // The receiver is the only sink. skipQueue is passed through unchanged.
                    _logReceiver.AddLogEntry(logEntry, skipQueue);
					break;

				case LogCheckResult.LogAndTerminate:
					// This branch tests Description for null, unlike the Log branch, which tests
					// LogEntryDefinition. A LogAndTerminate entry that already has a description
					// keeps its existing LogLevel.
					if (logEntry.Description == null)
					{
						LogEntryDefinition logEntryDefinition = GetLogEntryDefinition((LogEntryId)logEntry.LogId);
						logEntry.LogLevel = (LogLevel)logEntryDefinition.LogLevel;
						if (!logEntry.HasDescription)
						{
							logEntry.Description = string.Format(CultureInfo.InvariantCulture, logEntryDefinition.Description, logEntry.Arguments);
						}
					}
                    _logReceiver.AddLogEntry(logEntry, skipQueue);
					RemoveLogState(logEntry);
					break;

				// Terminate drops the entry without logging and only resets the per-source state.
				case LogCheckResult.Terminate:
					RemoveLogState(logEntry);
					break;
			}
		}

		private void RemoveLogState(LogEntry logEntry)
		{
			// The key is the incoming entry's id, which may be a clear-state id.
			// AddLogEntryDefinition maps every clear id to the same state object, so the lookup
			// still finds the set-state key to remove.
			LogEntryDefinitionState logEntryDefinitionState = _logList[logEntry.LogId] as LogEntryDefinitionState;

			// Change-state and plain definitions hold no per-source entries, so there is nothing
			// to remove for them.
			if (logEntryDefinitionState != null)
			{
				lock (_activeList)
				{
					Dictionary<int, ILogRecurrence> recurrenceHandlerList = null;
					if (_activeList.TryGetValue(logEntry.SourceId, out recurrenceHandlerList))
					{
						// Removing the handler means the next set-state from this source gets a
						// fresh clone. Its first occurrence is then logged again.
						recurrenceHandlerList.Remove(logEntryDefinitionState.LogDefinitionSetState.LogId);
					}
				}
			}
		}

		/// <summary>
		/// Returns the number of parameters for a log entry definition.
		/// </summary>
		/// <param name="logEntryId">Id of the log entry definition</param>
		/// <returns>Number of parameters for the specified log entry definition.</returns>
		public static int GetNumberOfParameters(LogEntryId logEntryId)
		{
			LogEntryDefinition logEntryDefinition = GetLogEntryDefinition(logEntryId);
			if (logEntryDefinition != null)
			{
				return logEntryDefinition.NumberOfParameters;
			}
			return 0;
		}

		/// <summary>
		/// Returns the log description with arguments inserted.
		/// </summary>
		/// <param name="logEntryId">The id of the log entry definition.</param>
		/// <param name="arguments">The arguments for the log entry definition.</param>
		/// <returns>The log entry description with the arguments inserted in the appropriate positions.</returns>
		/// <exception cref="ArgumentException">One or more of the given arguments are 
		/// <see cref="LogEntryArgument"/> but no well-known Id could be found.</exception>
		/// <exception cref="InvalidOperationException">The logEntryId is not known to the
		/// LogManager. Existing log entry definitions may not contain user specified log
		/// entries as they would be known at compile time.</exception>
		public static string GetLogDescription(LogEntryId logEntryId, params string[] arguments)
		{
			LogEntryDefinition logEntryDefinition = GetLogEntryDefinition(logEntryId);
			if (logEntryDefinition != null)
			{
				return string.Format(CultureInfo.InvariantCulture, logEntryDefinition.Description, arguments);
			}
			return string.Empty;
		}

		/// <summary>
		/// Sets the log definition state manually. This has to be done in case the special handling of certain log entry types is
		/// not collocated at the log manager.
		/// </summary>
		/// <param name="logEntryId">The log entry id to be updated.</param>
		/// <param name="recurrenceHandler">Implementation of the <see cref="VideoOS.Common.Integration.ILogRecurrence"/> interface
		/// describing how to handle the log entry.</param>
		public static void SetLogDefinitionState(LogEntryId logEntryId, ILogRecurrence recurrenceHandler)
		{
			int logEntryIdAsInt = (int)logEntryId;
			try
			{
				// Only state definitions take a new handler. The handler is a template, and
				// sources that already have a cloned handler keep their old clone.
				LogEntryDefinitionState state = _logList[logEntryIdAsInt] as LogEntryDefinitionState;
				if (state != null)
				{
					state.RecurrenceHandler = recurrenceHandler;
				}
			}
			catch (KeyNotFoundException)
			{
				// ignore since there is no log definition for the specified log entry id
			}
		}

		/// <summary>
		/// Adds a log entry to the log manager.
		/// </summary>
		/// <param name="logEntry">A <see cref="LogEntry"/> object.</param>
		/// <remarks>Calling this method is the same as calling AddLogEntry(logEntry, false).</remarks>
		public virtual void AddLogEntry(LogEntry logEntry)
		{
            AddLogEntry(logEntry, false);
		}

		/// <summary>
		/// Used to add log entries to the log manager.
		/// </summary>
		/// <param name="logEntry">A <see cref="LogEntry"/> object.</param>
		/// <param name="skipQueue">Normally entries are first queued before the actual log writing is performed. If this flag is
		/// set to true, the entry is forced to be written right away.</param>
		/// <exception cref="ArgumentNullException">Thrown if log entry is null</exception>
		/// <exception cref="KeyNotFoundException">Thrown if log entry definition is not found in log manager.</exception>
		public virtual void AddLogEntry(LogEntry logEntry, bool skipQueue)
		{
			if (logEntry == null)
			{
				throw new ArgumentNullException("logEntry");
			}

			// If there is a log entry definition on the log entry, use it, else get a default one
			ILogEntryDefinition logEntryDefinition;

			if (logEntry.LogEntryDefinition == null)
			{
				// The indexer throws KeyNotFoundException for an id with no registered definition,
				// as the method's exception documentation states.
				logEntryDefinition = _logList[logEntry.LogId];
			}
			else
			{
				logEntryDefinition = logEntry.LogEntryDefinition;
			}

			// The type checks run in this order, change-state first and then state. Any other
			// definition is always logged with no recurrence check.
			if (logEntryDefinition is LogEntryDefinitionChangeState)
			{
				// Handle ChangeState
				LogEntryDefinitionChangeState logEntryChangeState = (LogEntryDefinitionChangeState)logEntryDefinition;
				LogCheckResult recurrenceResult = LogCheckResult.Undefined;

				// Change-state definitions share one handler for all sources, unlike the
				// per-source clones used for state definitions. The lock guards that shared
				// last-id field against concurrent callers.
				lock (logEntryChangeState.RecurrenceHandler)
				{
					recurrenceResult = logEntryChangeState.RecurrenceHandler.CheckLog(logEntry, true);
				}

				// Nothing means a repeat was suppressed. Every other result, including Undefined,
				// goes on to HandleLogResult.
				if (recurrenceResult != LogCheckResult.Nothing)
				{
					HandleLogResult(recurrenceResult, logEntry, skipQueue);
				}
				
			}
			else if (logEntryDefinition is LogEntryDefinitionState)
			{
				// Handle State
				LogEntryDefinitionState logEntryState = (LogEntryDefinitionState)logEntryDefinition;
				LogCheckResult recurrenceResult = LogCheckResult.Undefined;

				// If a log entry state entry has come into the log manager, only act on the first one and then ignore next until the clear state has come in.
				//
				// There is one dictionary of recurrence handlers per source, relating every log entry definition to the recurrence handler for this source.
				// Log entries from more than one source (e.g. several recording servers) may come in, and a clear state from one source
				// must not clear the state of another source.

				lock (_activeList)
				{
					// A clear-state entry only reaches a handler that an earlier set-state entry
					// from the same source created. A clear with no prior set leaves the result
					// Undefined, so HandleLogResult's switch matches no case and nothing is
					// logged.
					if (logEntryState.IsClearState(logEntry.LogId))
					{
						Dictionary<int, ILogRecurrence> sourceRecurrenceHandlerList = null;

						if (_activeList.TryGetValue(logEntry.SourceId, out sourceRecurrenceHandlerList))
						{
							ILogRecurrence logRecurrenceHandler = null;
							if (sourceRecurrenceHandlerList.TryGetValue(logEntryState.LogDefinitionSetState.LogId, out logRecurrenceHandler))
							{
								recurrenceResult = logRecurrenceHandler.CheckLog(logEntry, false);
							}
						}
					}
					else
					{
						ILogRecurrence logRecurrenceHandler = null;
						Dictionary<int, ILogRecurrence> sourceRecurrenceHandlerList = null;

						// This section ensures that there is allways a source dictionary to do the CheckLog() on state log entries
						if (!_activeList.TryGetValue(logEntry.SourceId, out sourceRecurrenceHandlerList))
						{
							sourceRecurrenceHandlerList = new Dictionary<int, ILogRecurrence>();
							logRecurrenceHandler = logEntryState.RecurrenceHandler.Clone();
							sourceRecurrenceHandlerList.Add(logEntryState.LogDefinitionSetState.LogId, logRecurrenceHandler);
							_activeList.Add(logEntry.SourceId, sourceRecurrenceHandlerList);
						}

						else if (!sourceRecurrenceHandlerList.TryGetValue(logEntryState.LogDefinitionSetState.LogId, out logRecurrenceHandler))
						{
							logRecurrenceHandler = logEntryState.RecurrenceHandler.Clone();
							sourceRecurrenceHandlerList.Add(logEntryState.LogDefinitionSetState.LogId, logRecurrenceHandler);
						}

						// Set-state entries pass true and clear-state entries pass false, so a
						// handler can tell the two apart on the same key.
						recurrenceResult = logRecurrenceHandler.CheckLog(logEntry, true);

					}
				}

				if (recurrenceResult != LogCheckResult.Nothing)
				{
					HandleLogResult(recurrenceResult, logEntry, skipQueue);
				}
			}
			else
			{
				// Always log
				HandleLogResult(LogCheckResult.Log, logEntry, skipQueue);
			}
		}

		/// <summary>
		/// Use this method to get a predefined <see cref="LogEntry"/> object.
		/// </summary>
		/// <param name="logEntryId">
		/// The log entry ID is used for identification.
		/// </param>
		/// <param name="arguments">
		/// These arguments are used to replace labels in the title and description.
		/// </param>
		/// <remarks>
		/// Calling this method is the same as calling AddLogEntry(logEntryId, false).
		/// </remarks>
		/// <exception cref="ArgumentException">One or more of the given arguments are 
		/// <see cref="LogEntryArgument"/> but no well-known Id could be found.</exception>
		/// <exception cref="InvalidOperationException">The logEntryId is not known to the
		/// LogManager. Existing log entry definitions may not contain user specified log
		/// entries as they would be known at compile time.</exception>
		/// <exception cref="KeyNotFoundException">The specific entry was not found in the database.</exception>
		public virtual void AddLogEntry(LogEntryId logEntryId, params string[] arguments)
		{
			AddLogEntry(logEntryId, false, arguments);
		}

		/// <summary>
		/// Use this method to add a predefined <see cref="LogEntry"/> object to the log manager.
		/// </summary>
		/// <param name="logEntryId">
		/// The log entry ID is used for identification.
		/// </param>
		/// <param name="skipQueue">Normally entries are first queued before the actual log writing is performed. If this flag is
		/// set to true, the entry is forced to be written right away.</param>
		/// <param name="arguments">
		/// These arguments are used to replace labels in the title and description.
		/// </param>
		/// <exception cref="ArgumentException">One or more of the given arguments are 
		/// <see cref="LogEntryArgument"/> but no well-known Id could be found.</exception>
		/// <exception cref="InvalidOperationException">The logEntryId is not known to the
		/// LogManager. Existing log entry definitions may not contain user specified log entries
		/// as they would be known at compile time.</exception>
		public virtual void AddLogEntry(LogEntryId logEntryId, bool skipQueue, params string[] arguments)
		{
			// An id whose definition has an unhandled log type yields null here, and the next call
			// then throws ArgumentNullException.
			LogEntry logEntry = GetLogEntry(logEntryId, arguments);
			AddLogEntry(logEntry, skipQueue);
		}
		///<summary>
		/// Use this method to add audit log entries to the audit log.
		///</summary>
		///<param name="logEntryAudit">A <see cref="LogEntryAudit"/> object.</param>
		///<param name="skipQueue">Normally entries are first queued before the actual log writing is performed. If this flag is
		/// set to true, the entry is forced to be written right away.</param>
		public virtual void AddAuditLogEntry(LogEntryAudit logEntryAudit, bool skipQueue)
		{
			AddLogEntry(logEntryAudit, skipQueue);
		}

		///<summary>
		/// Use this method to add audit log entries to the audit log. Normally entries are first queued before the actual log writing is performed.
		///</summary>
		///<param name="logEntryAudit">A <see cref="LogEntryAudit"/> object.</param>
		public virtual void AddAuditLogEntry(LogEntryAudit logEntryAudit)
		{
			AddLogEntry(logEntryAudit, false);
		}
		#endregion

		#region Public static helper methods

		/// <summary>
		/// Converts the Registered.DeviceType property to a <see cref="ResourceType"/>
		/// </summary>
		/// <param name="deviceType">Value of DeviceType property</param>
		/// <returns>A <see cref="ResourceType"/> value</returns>
		public static ResourceType RegisteredDeviceTypeToResourceType(string deviceType)
		{
			switch (deviceType)
			{
				case "Camera":
					return ResourceType.Camera;
				case "AudioInput":
					return ResourceType.Microphone;
				case "AudioOutput":
					return ResourceType.Speaker;
				case "Metadata":
					return ResourceType.Metadata;
				case "Input":
					return ResourceType.Input;
				case "Output":
					return ResourceType.Output;
				default:
					// Matching is exact and case-sensitive. Any other value, including null,
					// throws.
					throw new InvalidOperationException("Unknown device type: " + deviceType);
			}
		}

		/// <summary>
        /// Use this method, as a convenience method, to parse any <see cref="MoveDirection"/> to a partial string for use in audit log texts.
		/// </summary>
        /// <param name="direction"><see cref="MoveDirection"/> value</param>
        /// <returns>Language based string describing the <see cref="MoveDirection"/> supplied.</returns>
        public static string CreatePtzMoveDirectionResourceString(MoveDirection direction)
		{
			switch (direction)
			{
				case MoveDirection.Down:
					return AuditPtzResources.DirectionDown;
				case MoveDirection.Up:
					return AuditPtzResources.DirectionUp;
				case MoveDirection.Left:
					return AuditPtzResources.DirectionLeft;
				case MoveDirection.Right:
					return AuditPtzResources.DirectionRight;
				case MoveDirection.LeftUp:
					return AuditPtzResources.DirectionLeftUp;
				case MoveDirection.LeftDown:
					return AuditPtzResources.DirectionLeftDown;
				case MoveDirection.RightUp:
					return AuditPtzResources.DirectionRightUp;
				case MoveDirection.RightDown:
					return AuditPtzResources.DirectionRightDown;
				case MoveDirection.ZoomIn:
					return AuditPtzResources.DirectionZoomIn;
				case MoveDirection.ZoomOut:
					return AuditPtzResources.DirectionZoomOut;
				// None and any value not listed give an empty string, so the caller's text gets no
				// direction fragment.
				case MoveDirection.None:
				default:
					return string.Empty;
			}
		}
		#endregion
	}
	#endregion

	#region Check Logs

	/// <summary>
	/// Implementation of <see cref="ILogRecurrence"/> that logs only when the log entry id changes.
	/// </summary>
	public class LogChangeStateRecurrenceHandler : ILogRecurrence
	{
		/// <summary>
		/// int.MinValue is a sentinel, so the very first entry always differs from it and is
		/// logged.
		/// </summary>
		private int currentLogEntryId = int.MinValue;

		/// <summary>
		/// Compares the logEntry with the last logged entry. If these are different last log entry is
		/// updated and <see cref="LogCheckResult.Log"/> is returned, otherwise <see cref="LogCheckResult.Nothing"/>.
		/// </summary>
		/// <param name="logEntry">The log entry to check.</param>
		/// <param name="setState">If false no state is changed in this operation.</param>
		/// <exception cref="ArgumentNullException">A <see cref="LogEntry"/> must be supplied.</exception>
		public LogCheckResult CheckLog(LogEntry logEntry, bool setState)
		{
			if (logEntry == null)
			{
				throw new ArgumentNullException("logEntry");
			}

			// setState is not consulted, so even a call with false updates the stored id.
			if (currentLogEntryId != logEntry.LogId)
			{
				currentLogEntryId = logEntry.LogId;
				return LogCheckResult.Log;
			}

			return LogCheckResult.Nothing;
		}

		/// <summary>
		/// Creates a copy of the current recurrence handler.
		/// </summary>
		/// <returns>A copy of the current recurrence handler.</returns>
		public ILogRecurrence Clone()
		{
			// The clone starts with the sentinel rather than copying the current id, so a cloned
			// handler logs its first entry.
			return new LogChangeStateRecurrenceHandler();
		}
	}
	#endregion
}
