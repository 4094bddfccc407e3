using System;
using VideoOS.Platform.Client;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// Message filter based on MessageId and Window, with support for filtering on special Window types like Global and CameraNavigator.
	/// </summary>
	/// <remarks>
	/// <para>examples:</para>
	/// <para>WindowFilter('Macro.Shortcut') - specify id</para>
	/// <para>WindowFilter('Macro.*')        - match all ids starting with your text</para>
	/// </remarks>
	public class WindowFilter : MessageFilter
	{
		/// <summary>
		/// Guid.Empty and Kind.Window get special handling in WindowMatch. Any other value has to
		/// equal the sender's ObjectId.
		/// </summary>
		private Guid _windowId;
		private string _messageId;
		private bool __startWith = false;

		/// <summary>
		/// Create a new instance of the WindowFilter, for filtering based on textual id.
		/// </summary>
		/// <param name="messageId">Textual id, with support for simple filtering using asteriks (*)</param>
		/// <param name="windowId">WindowId int the IServerId format, ex. Guid - receiving Guid</param>
		public WindowFilter(string messageId, Guid windowId)
		{
			_windowId = windowId;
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
		/// Create a new instance of the WindowFilter, for filtering based on textual id.
		/// </summary>
		/// <param name="messageId">Textual id, with support for simple filtering using asteriks (*)</param>
		/// <param name="windowInformation">Window used for filtering, including special windows like Global and CameraNavigator</param>
		public WindowFilter(string messageId, WindowInformation windowInformation)
		{
			// This throws if windowInformation is null.
			_windowId = windowInformation.WindowId;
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
			// Only the sender is checked, and the destination argument is ignored.
			if (!WindowMatch(sender))
				return false;

			if (__startWith)
				return message.MessageId.StartsWith(_messageId, StringComparison.InvariantCulture);

			return message.MessageId == _messageId;
		}

		/// <summary>
		/// Empty or Kind.Window matches a null sender or a sender whose ObjectId is Kind.Window.
		/// Empty rejects every other sender. A specific id rejects a null sender and otherwise
		/// needs an equal ObjectId.
		/// </summary>
		private bool WindowMatch(FQID sender)
		{
			if ((_windowId == Guid.Empty || _windowId == Kind.Window))
			{
				if (sender == null || sender.ObjectId == Kind.Window)
					return true;
			}
			if (_windowId == Guid.Empty || sender == null)
				return false;

			// When _windowId is Kind.Window, reaching this line means the ObjectId differs, so the
			// result is false.
			return _windowId == sender.ObjectId;
		}
	}
}
