using System;
using VideoOS.Platform.Client;

namespace VideoOS.Platform.Messaging
{
	/// <summary>
	/// Message filter based on MessageId and PlaybackController.
	/// </summary>
	/// <remarks>
	/// <para>examples:</para>
	/// <para>PlaybackControllerReceiverFilter('Macro.Shortcut') - specify id</para>
	/// <para>PlaybackControllerReceiverFilter('Macro.*')        - match all ids starting with your text</para>
	/// </remarks>
    public class PlaybackControllerReceiverFilter : MessageFilter
    {
        /// <summary>
        /// If this is null, the filter accepts only messages that have no destination.
        /// </summary>
        private FQID _playbackControllerFQID;
        private string _messageId;
        private bool __startWith = false;

		/// <summary>
		/// Create a new instance of the PlaybackControllerReceiverFilter, for filtering based on textual id.
		/// </summary>
		/// <param name="messageId">Textual id, with support for simple filtering using asteriks (*)</param>
		/// <param name="playbackControllerFQID">FQID of PlaybackController</param>
        public PlaybackControllerReceiverFilter(string messageId, FQID playbackControllerFQID)
        {
            _playbackControllerFQID = playbackControllerFQID;
            // Only one trailing '*' is removed to form the prefix. A null id throws.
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
		/// Create a new instance of the PlaybackControllerReceiverFilter, for filtering based on textual id.
		/// </summary>
		/// <param name="messageId">Textual id, with support for simple filtering using asteriks (*)</param>
		/// <param name="windowInformation">WindowInformation used to identify which PlaybackController to filter on</param>
		public PlaybackControllerReceiverFilter(string messageId, WindowInformation windowInformation)
		{
			// This throws if windowInformation is null. Its PlaybackControllerFQID may be null,
			// which limits matches to messages with no destination.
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
            // This checks the destination, where PlaybackControllerFilter checks the sender, so it
            // picks out outgoing messages sent to one controller. The sender argument is ignored.
            // A controller mismatch rejects the message before its id is looked at.
            if (!PlaybackControllerMatch(destination))
                return false;

            if (__startWith)
                return message.MessageId.StartsWith(_messageId, StringComparison.InvariantCulture);

            return message.MessageId == _messageId;
        }

        /// <summary>
        /// Two nulls match, and exactly one null never matches. Otherwise only ObjectId is
        /// compared, so FQIDs that differ in other fields but share an ObjectId still match.
        /// </summary>
        private bool PlaybackControllerMatch(FQID destination)
        {
            if (_playbackControllerFQID == null && destination == null)
                return true;
            if (_playbackControllerFQID == null || destination == null)
                return false;

            return _playbackControllerFQID.ObjectId == destination.ObjectId;
        }
    }
}
