namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// A message carrying an id, an optional related FQID, a data payload and a free-text reason.
	/// Every constructor argument is optional except messageId, and none of them is validated.
	/// </summary>
	public class Message
	{
		/// <summary>
		/// Read-only after construction. The related FQID, data and reason can be changed later
		/// through their setters.
		/// </summary>
		private string _messageId;
		private FQID _relatedFQID;
		private object _data;
		private string _reason;

		/// <summary>
		/// Standard Constructor for VideoOS.Platform.Message without a relatedFQID, and without a data param.
		/// </summary>
		/// <param name = "messageId">Message identifier. It is recommended to follow the pattern: ModuleId.MessageType - e.g. "SMS.Sequence</param>
		public Message(string messageId)
		{
			_messageId = messageId;
		}

		/// <summary>
		/// Standard Constructor for VideoOS.Platform.Message that includes a related FQID
		/// </summary>
		/// <param name = "messageId">Message identifier. It is recommended to follow the pattern: ModuleId.MessageType - e.g. "SMS.Sequence</param>
		/// <param name = "relatedFQID">Related FQID</param>		
		public Message(string messageId, FQID relatedFQID)
		{
			_messageId = messageId;
			_relatedFQID = relatedFQID;
		}


		/// <summary>
		/// Standard Constructor for VideoOS.Platform.Message that includes data pointer
		/// </summary>
		/// <param name = "messageId">Message identifier. It is recommended to follow the pattern: ModuleId.MessageType - e.g. "SMS.Sequence</param>
		/// <param name = "data">Message specific data. Send VairableData object for most types of data.</param>
		public Message(string messageId, object data)
		{
			_messageId = messageId;
			_data = data;
		}

		/// <summary>
		/// Standard Constructor for VideoOS.Platform.Message.
		/// </summary>
		/// <param name = "messageId">Message identifier. It is recommended to follow the pattern: ModuleId.MessageType - e.g. "SMS.Sequence</param>
		/// <param name = "relatedFQID">Related FQID</param>		
		/// <param name = "data">Message specific data. Send VairableData object for most types of data.</param>
		public Message(string messageId, FQID relatedFQID, object data)
		{
			_messageId = messageId;
			_relatedFQID = relatedFQID;
			_data = data;
		}

		/// <summary>
		/// Standard Constructor for VideoOS.Platform.Message, where more explaining reason for the message is provided.
		/// </summary>
		/// <param name = "messageId">Message identifier. It is recommended to follow the pattern: ModuleId.MessageType - e.g. "SMS.Sequence</param>
		/// <param name = "relatedFQID">Related FQID</param>		
		/// <param name = "data">Message specific data. Send VairableData object for most types of data.</param>		
		/// <param name = "reason">Free text to explain the cause of this TransmitMessage.</param>		
		public Message(string messageId, FQID relatedFQID, object data, string reason)
		{
			_messageId = messageId;
			_relatedFQID = relatedFQID;
			_data = data;
			_reason = reason;
		}

		/// <summary>
		/// Returns the the MessageId requested
		/// </summary>
		public string MessageId
		{
			get { return _messageId; }
		}

		/// <summary>
		/// Returns the related FQID
		/// </summary>
		public FQID RelatedFQID
		{
			// Filters such as KindFilter read this value, so setting it after creation changes
			// which subscribers match the message.
			get { return _relatedFQID; }
			set { _relatedFQID = value; }
		}

		/// <summary>
		/// The data, required by the receiver of the message.
		/// </summary>
		/// <value>.</value>
		public object Data
		{
			get { return _data; }
			set { _data = value; }
		}

		/// <summary>
		/// The reason, why this message was transmitted. Free text to explain the ocurrence caused this message to be sent.
		/// </summary>
		/// <value>.</value>
		public string Reason
		{
			get { return _reason; }
			set { _reason = value; }
		}

		/// <summary>
		/// The FQID, containing a reference to the external WCF interface used for sending this external message.
		/// Only used in external message based communication.
		/// </summary>
		public FQID ExternalMessageSourceEndPoint { get; set; }
	}
}
