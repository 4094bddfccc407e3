using System;
using VideoOS.Platform.Client;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// Message filter based on MessageId and PlaybackController.
	/// </summary>
	/// <remarks>
	/// <para>examples:</para>
	/// <para>PlaybackControllerFilter('Macro.Shortcut') - specify id</para>
	/// <para>PlaybackControllerFilter('Macro.*')        - match all ids starting with your text</para>
	/// </remarks>
	public class PlaybackControllerFilter : MessageFilter
	{
		/// <summary>
		/// If this is null, the filter accepts only messages that have no sender.
		/// </summary>
		private FQID _playbackControllerFQID;
		private string _messageId;
		private bool __startWith = false;

		/// <summary>
		/// Create a new instance of the PlaybackControllerFilter, for filtering based on textual id.
		/// </summary>
		/// <param name="messageId">Textual id, with support for simple filtering using asteriks (*)</param>
		/// <param name="playbackControllerFQID">FQID of PlaybackController</param>
		public PlaybackControllerFilter(string messageId, FQID playbackControllerFQID)
		{
			_playbackControllerFQID = playbackControllerFQID;
			// A trailing '*' turns on prefix matching, and a null id throws.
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
		/// Create a new instance of the PlaybackControllerFilter, for filtering based on textual id.
		/// </summary>
		/// <param name="messageId">Textual id, with support for simple filtering using asteriks (*)</param>
		/// <param name="windowInformation">WindowInformation used to identify which PlaybackController to filter on</param>
		public PlaybackControllerFilter(string messageId, WindowInformation windowInformation)
		{
			// This throws if windowInformation is null. A null PlaybackControllerFQID is allowed
			// and gives the filter the null-sender behaviour.
			_playbackControllerFQID = windowInformation.PlaybackControllerFQID;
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
			// The controller test runs before the id test and looks only at the sender. A message
			// from another controller is rejected whatever its id. The destination argument is
			// ignored.
			if (!PlaybackControllerMatch(sender))
				return false;

			if (__startWith)
				return message.MessageId.StartsWith(_messageId, StringComparison.InvariantCulture);

			return message.MessageId == _messageId;
		}

		/// <summary>
		/// Two nulls match, and exactly one null never matches. Otherwise only ObjectId is
		/// compared, and all other FQID fields are ignored.
		/// </summary>
		private bool PlaybackControllerMatch(FQID sender)
		{
			if (_playbackControllerFQID == null && sender == null)
				return true;
			if (_playbackControllerFQID == null || sender == null)
				return false;

			return _playbackControllerFQID.ObjectId == sender.ObjectId;
		}
	}
}
