/*
 * Defines the data contracts for the Transact admin service: results for the connector,
 * interception, source and property encryption calls, a fault detail, and DTOs for connector
 * properties and value options. All of them share one XML namespace, which DataContractSerializer
 * must match on both sides. Most of them implement IExtensibleDataObject, so members the receiver
 * does not know are held in ExtensionData and written back on a round trip.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

#pragma warning disable 1591

namespace VideoOS.Transact.Common.WCF.DataContracts
{
	[DataContract(Namespace = "http://service.example/2/TransactService")]
	// DataContract definition
	public class GetConnectorPropertyDefinitionsResult : IExtensibleDataObject
	{
		/// <summary>
		/// If the member is absent from the message, it stays null.
		/// </summary>
		[DataMember]
		public ConnectorPropertyDefinitionDto[] ConnectorPropertyDefinitions { get; set; }

		/// <summary>
		/// Has no DataMember attribute, because the serializer fills it separately with unknown
		/// members.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://service.example/2/TransactService")]
	// DataContract definition
	public class ValidateConnectorPropertiesResult : IExtensibleDataObject
	{
		/// <summary>
		/// A bool that stays false when the member is absent.
		/// </summary>
		[DataMember]
		public bool IsValid { get; set; }
		[DataMember]
		public string InvalidPropertyKey { get; set; }
		[DataMember]
		public string ErrorText { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}
	[DataContract(Namespace = "http://service.example/2/TransactService")]
	// DataContract definition
	public class StartSourceDataInterceptionResult : IExtensibleDataObject
	{
		/// <summary>
		/// Stays false when the member is absent.
		/// </summary>
		[DataMember]
		public bool InterceptionStarted { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://service.example/2/TransactService")]
	// DataContract definition
	public class GetInterceptedSourceDataResult : IExtensibleDataObject
	{
		/// <summary>
		/// The serializer writes a byte array as base64 text in the XML.
		/// </summary>
		[DataMember]
		public byte[] InterceptedData { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://service.example/2/TransactService")]
	// DataContract definition
	public class StopSourceDataInterceptionResult : IExtensibleDataObject
	{
		/// <summary>
		/// With no data members, only unknown members from the service reach this object.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://service.example/2/TransactService")]
	// DataContract definition
	public class DeleteSourceResult : IExtensibleDataObject
	{
		/// <summary>
		/// Like the stop result, it carries only extension data.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://service.example/2/TransactService")]
	// DataContract definition
	public class EncryptPropertyResult : IExtensibleDataObject
	{
		[DataMember]
		public string EncryptedText { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://service.example/2/TransactService")]
	// DataContract definition
	public class DecryptPropertyResult : IExtensibleDataObject
	{
		[DataMember]
		public string DecryptedText { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}

	// DataContract definition
	[DataContract(Namespace = "http://service.example/2/TransactService")]
	public class AdminServiceFaultDetail : IExtensibleDataObject
	{
		/// <summary>
		/// A missing member leaves this at 0.
		/// </summary>
		[DataMember]
		public int ErrorCode { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Does not implement IExtensibleDataObject, so unknown members are dropped when deserialized.
	/// </summary>
	[DataContract(Namespace = "http://service.example/2/TransactService")]
	public class ConnectorInformation
	{
		/// <summary>
		/// A missing member leaves this at Guid.Empty.
		/// </summary>
		[DataMember] public Guid Id { get; set; }
		[DataMember] public string LocalizedName { get; set; }
	}

	[DataContract(Namespace = "http://service.example/2/TransactService")]
	public class ConnectorPropertyDefinitionDto : IExtensibleDataObject
	{
		[DataMember]
		public string PropertyType { get; set; }

		[DataMember]
		public string Key { get; set; }

		[DataMember]
		public string DisplayName { get; set; }

		[DataMember]
		public string ToolTip { get; set; }

		/// <summary>
		/// Typed as object, so the serializer records the runtime type of the value, and a value of
		/// a type it does not know cannot be serialized.
		/// </summary>
		[DataMember]
		public object DefaultValue { get; set; }

		/// <summary>
		/// A missing member leaves MinValue, MaxValue, MinLength and MaxLength at 0.
		/// </summary>
		[DataMember]
		public int MinValue { get; set; }

		[DataMember]
		public int MaxValue { get; set; }

		[DataMember]
		public int MinLength { get; set; }

		[DataMember]
		public int MaxLength { get; set; }

		/// <summary>
		/// Declared as an interface, so the serializer picks the concrete collection type when it
		/// reads this member.
		/// </summary>
		[DataMember]
		public IEnumerable<ValueOptionDto> ValueOptions { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://service.example/2/TransactService")]
	public class ConnectorPropertyDto : IExtensibleDataObject
	{
		[DataMember]
		public string Key { get; set; }

		/// <summary>
		/// Carried as text whatever the PropertyType of the matching definition.
		/// </summary>
		[DataMember]
		public string Value { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}

	[DataContract(Namespace = "http://service.example/2/TransactService")]
	public class ValueOptionDto : IExtensibleDataObject
	{
		[DataMember]
		public string Key { get; set; }

		[DataMember]
		public string DisplayName { get; set; }

		public ExtensionDataObject ExtensionData { get; set; }
	}
}
#pragma warning restore 1591
