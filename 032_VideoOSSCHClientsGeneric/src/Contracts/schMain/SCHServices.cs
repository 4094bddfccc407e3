using System;
using System.Runtime.Serialization; // For DataContractAttribute

namespace VideoOS.SCH.Clients.Generic.Contracts.schMain
{
	/// <summary>
	/// Static class with Namespace strings for the separate contract services.
	/// </summary>
	internal class SCHServices
	{
		/// <summary>
		/// Each namespace must match the server's contract namespace exactly, or the message fails
		/// to bind and the member comes back empty.
		/// </summary>
		public const string CommonNamespace		  = "urn:videoos:contracts:servicechannel:main:common:1";    // Namespace/contract name for Common development parts
		public const string MessageCreatorNamespace  = "urn:videoos:contracts:servicechannel:main:messagecreator:1";
		public const string MessageWatchNamespace    = "urn:videoos:contracts:servicechannel:main:messagewatch:1";
		public const string OperationInfoNamespace   = "urn:videoos:contracts:servicechannel:main:operationinfo:1";
	}

	/// <summary>
	/// DataContract class for a Message.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
	internal class SCHmessage
	{
		/// <summary>
		/// Members without Order serialize alphabetically by name, so the wire order here is
		/// Created, DataItems, MessageID, MsgTypeName regardless of declaration order.
		/// </summary>
		[DataMember]
		public int MessageID { get; set; }
		[DataMember]
		public string MsgTypeName;
		[DataMember]
		public DateTime Created { get; set; }
		[DataMember]
		public SCHmessageDataItem[] DataItems;
	}

	/// <summary>
	/// DataContract class for a single DataItem within a message.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
	internal class SCHmessageDataItem
	{
		/// <summary>
		/// A key and value pair; the same type is reused as the operand of a match expression.
		/// </summary>
		[DataMember]
		public string Key;
		[DataMember]
		public string Value;
	}

	/// <summary>
	/// DataContract class for a Client.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
	internal class SCHclient
	{
		[DataMember]
		public string ClientName { get; set; }
		[DataMember]
		public string[] MemberGroups { get; set; }

	}

	/// <summary>
	/// DataContract class for an Error.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
	internal class ErrorItem
	{
		[DataMember]
		public int ErrorNumber { get; set; }
		[DataMember]
		public string ErrorDescription { get; set; }
	}

	/// <summary>
	/// DataContract class for a Message matchOperator.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
	internal class MatchOperator
	{
		[DataMember]
		public string Name { get; set; }
		[DataMember]
		public string Description { get; set; }
	}

	/// <summary>
	/// These wire values run 0 to 4, while the public OperationStatus enum runs 0 to 5 with
	/// Undefined at 0, so mapping by number is off by one: wire Completed 3 is public Completed 4.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
	internal enum OperationStatusEnum
	{
		[EnumMember]
		NotStarted = 0,
		[EnumMember]
		Enqueued = 1,
		[EnumMember]
		InProcess = 2,
		[EnumMember]
		Completed = 3,
		[EnumMember]
		Failed = 4
	}

	/// <summary>
	/// DataContract class for returning the current status of a operation.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:common:1")]
	internal class OperationStatus
	{
		[DataMember]
		public OperationStatusEnum Status { get; set; }
		[DataMember]
		public ErrorItem[] Errors { get; set; }
	}

	/// <summary>
	/// DataContract class for CreateMessages-Method Return value.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:messagecreator:1")]
	internal class CreateMessagesMsgOut
	{
		[DataMember]
		public OperationStatus CurrentStatus { get; set; }
		[DataMember]
		public int NoofSessionMessagesCreated { get; set; }
	}

	/// <summary>
	/// DataContract class for BeginSession Method Return value.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1")]
	internal class BeginSessionMsgOut
	{
		[DataMember]
		public OperationStatus CurrentStatus { get; set; }
		[DataMember]
		public string SessionID { get; set; }
		/// <summary>
		/// Used as the poll interval when UseRecommendedMsgChkInterval is set.
		/// </summary>
		[DataMember]
		public int RecommendedMsgChkIntervalInMs { get; set; }
	}

	/// <summary>
	/// DataContract class for AddMatchExpressions-Method Return value.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1")]
	internal class AddMatchExpressionsMsgOut
	{
		[DataMember]
		public OperationStatus CurrentStatus { get; set; }
		[DataMember]
		public int NoofExpressionsCreated { get; set; }
	}

	/// <summary>
	/// DataContract class for a single item in a Message watch list.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1")]
	internal class SCHwatchItem
	{
		/// <summary>
		/// The session ID travels as a string on the wire, though the client exposes it as a Guid.
		/// </summary>
		[DataMember]
		public string SessionID;
		[DataMember]
		public string MsgTypeName;
		[DataMember]
		public SCHmatchExpression[] MatchExpressions;
	}
	/// <summary>
	/// DataContract class for a match expression.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1")]
	internal class SCHmatchExpression
	{
		/// <summary>
		/// Data holds the key and value to compare, and OperatorName names one of the operators
		/// returned by GetAllMatchOperators.
		/// </summary>
		[DataMember]
		public SCHmessageDataItem Data;
		[DataMember]
		public string OperatorName;
	}

	/// <summary>
	/// DataContract class for CheckForMessages-Method Return value.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:messagewatch:1")]
	internal class CheckForMessagesMsgOut
	{
		[DataMember]
		public OperationStatus CurrentStatus { get; set; }
		[DataMember]
		public SCHmessage[] Messages { get; set; }
	}

	/// <summary>
	/// DataContract class for GetConnectedClients-Method Return value.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:operationinfo:1")]
	internal class GetConnectedClientsMsgOut
	{
		[DataMember]
		public OperationStatus CurrentStatus { get; set; }
		[DataMember]
		public SCHclient[] Clients { get; set; }
	}

	/// <summary>
	/// DataContract class for GetAllMatchOperators-Method Return value.
	/// </summary>
	[DataContract(Namespace = "urn:videoos:contracts:servicechannel:main:operationinfo:1")]
	internal class GetAllMatchOperatorsMsgOut
	{
		[DataMember]
		public OperationStatus CurrentStatus { get; set; }
		[DataMember]
		public MatchOperator[] MatchOperators { get; set; }
	}
}
