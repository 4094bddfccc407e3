using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// This object defines a filter that defines one or more TransmitMessage(s) to subscribe to.
	/// It may optionally also do filtering based on relatedFQID typically of a specific kind
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Messaging.Internal", Name = "CommunicationIdFilter")]
	[KnownType(typeof(FQID))]
	public class CommunicationIdFilter
	{
		/// <summary>
		/// Serialized state. A leading '*' on the id or event message sets __endsWith, and a
		/// trailing '*' sets __startWith. Only one of the two is ever set, and the '*' itself is
		/// stripped before storing.
		/// </summary>
		[DataMember] private string _messageId;
		[DataMember] private bool __startWith;
		[DataMember] private bool __endsWith;
		[DataMember] private string __eventHeaderMessage;
		[DataMember] private string __eventHeaderType;

		/// <summary>
		/// Description        : The Equals method is the default object implementation. The CommunicationIdFilter type overrides this method for comparison purposes.
		/// Parameters         : object
		/// Return value       : bool - true if the CommunicationIdFilter are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			CommunicationIdFilter other = obj as CommunicationIdFilter;

			if (other == null)
				return false;

			// Event type and event message take part in the comparison, in line with GetHashCode.
			return _messageId == other.MessageId && __startWith == other.__startWith && __endsWith == other.__endsWith
				&& __eventHeaderType == other.__eventHeaderType && __eventHeaderMessage == other.__eventHeaderMessage;
		}

		/// <summary>
		/// Description : The GetHashCode method is the default object implementation. The CommunicationIdFilter type overrides this method to provide good hash distribution in the algorithms using this type.
		/// Parameters  : - 
		/// Return value: Returns a int value.
		/// </summary>
		public override int GetHashCode()
		{
			// _messageId is never null after construction, because the constructor rejects a null
			// or empty messageId.
			int hashCode = _messageId.GetHashCode();
			if (__eventHeaderType != null) hashCode += __eventHeaderType.GetHashCode();
			if (__eventHeaderMessage != null) hashCode += __eventHeaderMessage.GetHashCode();
			return hashCode;
		}

		/// <summary>
		/// Description : Constructor
		/// Parameters  : 
		/// - messageId(string): The messageId of the matching TransmitMessage Must be presented
		/// </summary>
		public CommunicationIdFilter(string messageId)
			: this(messageId, null, null)
		{
		}

		/// <summary>
		/// Description : Constructor
		/// Parameters  : 
		/// - messageId(string):          The messageId of the matching ExternalMessage. Currently this must be the value Server.NewEventsIndication (best practice - for Server.NewEventIndication discontinued use the batch version)
		/// - eventHeaderType(string):    The message type of the BaseEvent requested (based on EventHeader.Type). Optional - e.g. null, "*", "", "Motion" or StandardEventTypes.Motion
		/// </summary>
		public CommunicationIdFilter(string messageId, string eventHeaderType)
			: this(messageId, eventHeaderType, null)
		{
		}

		/// <summary>
		/// Description : Constructor
		/// Parameters  : 
		/// - messageId(string):          The messageId of the matching ExternalMessage. Currently this must be the value Server.NewEventsIndication (formerly Server.NewEventIndication)
		///                               It may end with * allowing for wildcard at the end
		/// - eventHeaderType(string):    The message type of the BaseEvent requested (based one EventHeader.Type). Optional - e.g. null, "*", "", "Motion" or StandardEventTypes.Motion
		/// - eventHeaderMessage(string): The message string of the BaseEvent requested (based one EventHeader.Message). Optional - e.g. null, "*", "", "MyMotionDetection or StandardEventTypes.MotionStart
		///                               It may start and/or end with * allowing for wildcard
		/// </summary>
		public CommunicationIdFilter(string messageId, string eventHeaderType, string eventHeaderMessage)
		{
			// An empty messageId is rejected along with null, so the index checks below always
			// have at least one character.
			if (string.IsNullOrEmpty(messageId))
				throw new ArgumentNullException("messageId");

			if (string.IsNullOrEmpty(eventHeaderType))
			{
				// A leading '*' is checked first, so "*abc*" becomes "abc*" with only __endsWith
				// set. The inner '*' is kept as a literal character.
				if (messageId[0] == '*')
				{
					_messageId = messageId.Substring(1);
					__endsWith = true;
				}
				else if (messageId[messageId.Length - 1] == '*')
				{
					_messageId = messageId.Substring(0, messageId.Length - 1);
					__startWith = true;
				}
				else
					_messageId = messageId;

				// Without an event type, no event message is stored, and Match falls through to
				// comparing message ids only.
				return;
			}

			// event type specified, this requires the Server.NewEventsIndication
			if (messageId != "Server.NewEventsIndication")
				throw new ArgumentException("Providing eventHeaderType is only supported for Server.NewEventsIndication");
			// The wildcard flags set below apply to the event message, not to the message id. The
			// id is stored exactly and is never wildcarded here.
			_messageId = messageId;
			__eventHeaderType = eventHeaderType;
			if (!string.IsNullOrEmpty(eventHeaderMessage))
			{
				if (eventHeaderMessage[0] == '*')
				{
					__eventHeaderMessage = eventHeaderMessage.Substring(1);
					__endsWith = true;
				}
				else if (eventHeaderMessage[eventHeaderMessage.Length - 1] == '*')
				{
					__eventHeaderMessage = eventHeaderMessage.Substring(0, eventHeaderMessage.Length - 1);
					__startWith = true;
				}
				else
					__eventHeaderMessage = eventHeaderMessage;
			}
		}

		/// <summary>
		/// Description : Checks, if a message match the specific communication identity
		/// Parameters  : - 
		/// Return value: true or false
		/// </summary>
		/// <param name="message"></param>
		/// <param name="endPoint"></param>
		/// <param name="endPointType"></param>
		/// <returns></returns>
		public bool Match(ExternalMessage message, FQID endPoint, EndPointType endPointType)
		{
			// A null endPoint accepts any source. Otherwise the message source must have the same
			// GUIDs.
			if (endPoint == null || endPoint.EqualGuids(message.SourceEndPoint))
			{
				if (endPointType == EndPointType.Any || endPointType == message.SourceEndPointType)
				{
					if (!String.IsNullOrEmpty(__eventHeaderType))
					{
						// With an event type set, only the single event indication and the batch
						// event indication can match. The stored message id is not compared at
						// all.
						if (message.MessageId != "Server.NewEventIndication" && message.MessageId != "Server.NewEventsIndication")
						{
							return false;
						}
						if (message.MessageId == "Server.NewEventIndication")
						{
							BaseEvent be = message.Data as BaseEvent;
							// Data is expected to be a BaseEvent here. Any other payload makes be
							// null, and reading its header then throws.
							return (be.EventHeader.Type == __eventHeaderType && MessageMatch(be.EventHeader.Message, __eventHeaderMessage));
						}
						if (message.MessageId == "Server.NewEventsIndication")
						{
							// The batch matches if at least one event in it matches. Data that is
							// not an enumerable of objects gives false.
							IEnumerable<object> list = message.Data as IEnumerable<object>;
							if (list != null)
							{
								// Each element is cast to BaseEvent, so a list holding any other
								// type throws here.
								foreach (BaseEvent baseEvent in list)
								{
									if (baseEvent.EventHeader.Type == __eventHeaderType && MessageMatch(baseEvent.EventHeader.Message, __eventHeaderMessage))
									{
										return true;
									}
								}
							}
							return false;
						}
						EnvironmentManager.Instance.Log(true, "CommunicationIdfilter", "Received eventS Indication ??? - ignored");
						return false;
					}
					// In this branch _messageId may carry wildcard flags from the constructor,
					// which MessageMatch honours.
					return MessageMatch(message.MessageId, _messageId);
				}
			}
			return false;
		}

		private bool MessageMatch(string text, string matchText)
		{
			// A null pattern, meaning no event message was given, matches any text. Ordinal
			// comparison keeps matching independent of culture.
			if (matchText == null)
				return true;

			if (__startWith)
				return text.StartsWith(matchText, StringComparison.Ordinal);

			if (__endsWith)
				return text.EndsWith(matchText, StringComparison.Ordinal);

			return text == matchText;
		}

		/// <summary>
		/// Description : Checks, if a message match the specific communication identity
		/// Parameters  : - 
		/// Return value: true or false
		/// </summary>
		/// <param name="messageId"></param>
		/// <returns></returns>
		public bool MatchId(string messageId)
		{
			// Example: a filter built from "Server.*" stores "Server." with __startWith set, so
			// "Server.NewEventsIndication" matches.
			if (__startWith)
				return messageId.StartsWith(_messageId, StringComparison.Ordinal);

			if (__endsWith)
				return messageId.EndsWith(_messageId, StringComparison.Ordinal);

			return messageId == _messageId;
		}

		/// <summary>
		/// Description : The message identity of the communication filter.
		/// </summary>
		/// <value>.</value>
		public string MessageId
		{
			get { return _messageId; }
		}

		/// <summary>
		/// Description : Gets the message identity starts with pattern.
		/// </summary>
		/// <value>true, if message identity is ended with *, otherwise false.</value>
		public bool StartWith
		{
			get { return __startWith; }
		}

		/// <summary>
		/// Description : Gets the message identity ends with pattern.
		/// </summary>
		/// <value>true, if message identity is started with *, otherwise false.</value>
		public bool EndsWith
		{
			get { return __endsWith; }
		}

		/// <summary>
		/// Description : Gets the eventheader event type.
		/// </summary>
		/// <value>event type id, e.g. StandardEventTypes.MotionStop</value>
		public string EventHeaderType
		{
			get { return __eventHeaderType; }
		}

		/// <summary>
		/// Description : Returns a string representation of the current object.
		/// Parameters  : - 
		/// Return value: An object representing the contents of the object
		/// </summary>
		public override string ToString()
		{
			if (String.IsNullOrEmpty(__eventHeaderType))
				return String.Format(CultureInfo.InvariantCulture, "Filter on: {0}{1}{2}", __endsWith ? "*" : "", _messageId, __startWith ? "*" : "");
			// When no event message was given, it is shown as "*" because null matches every
			// message.
			return String.Format(CultureInfo.InvariantCulture, "Filter on: {0}, EventHeaderType:{1}, Messages:{2}{3}{4}", _messageId, __eventHeaderType, __endsWith ? "*" : "", __eventHeaderMessage ?? "*", __startWith ? "*" : "");
		}
	}
}
