using System;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// Message filter based on MessageId.
	/// </summary>
	/// <remarks>
	/// <para>examples:</para>
	/// <para>MessageIdFilter('Macro.Shortcut') - specify id</para>
	/// <para>MessageIdFilter('Macro.*')        - match all ids starting with your text</para>
	/// </remarks>
	public class MessageIdFilter : MessageFilter
	{
		private string _messageId;
		private bool __startWith = false;

		/// <summary>
		/// Create a new instance of the MessageIdFilter, for filtering based on textual id.
		/// </summary>
		/// <param name="messageId">Textual id, with support for simple filtering using asteriks (*)</param>
		public MessageIdFilter(string messageId)
		{
			// A null id throws here. Only one trailing asterisk is removed, so "Macro.*" matches
			// by the prefix "Macro.", and "*" alone gives an empty prefix that matches every id.
			if (messageId.Length > 0 && messageId[messageId.Length - 1] == '*')
			{
				_messageId = messageId.Substring(0, messageId.Length - 1);
				__startWith = true;
			}
			else
			{
				_messageId = messageId;
			}
		}

		/// <summary>
		/// Match a received message with this filter. Match is based on id.
		/// </summary>
		/// <param name="message">Message being evaluated</param>
		/// <param name="destination">For outgoing messages this contains the destination of the message</param>
		/// <param name="sender">For incoming messages this contains the sender of the message</param>
		/// <returns>true = match</returns>
		public override bool Match(Message message, FQID destination, FQID sender)
		{
			if (__startWith)
				return message.MessageId.StartsWith(_messageId, StringComparison.InvariantCulture);

			// This exact test is ordinal and case-sensitive. The prefix test above uses
			// invariant-culture comparison instead.
			return message.MessageId == _messageId;
		}
	}
}
