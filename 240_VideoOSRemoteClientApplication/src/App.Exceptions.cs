using System.IO;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    ///     Thrown when the application's data paths (e.g. %APPLICATION_DATA%\Customer Dashboard) are too long for the OS to handle gracefully.
    /// </summary>
    public class ApplicationPathTooLongException :PathTooLongException
    {
        /// <summary>
        /// Gets the message to display in error dialog to the end user.
        /// </summary>
        /// <value>
        /// The display message.
        /// </value>
        public string DisplayMessage { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationPathTooLongException"/> class.
        /// </summary>
        /// <param name="message">The message. This is the same as would of been shown without providing a value for <paramref name="displayMessage"/></param>
        /// <param name="displayMessage">Display message any including any extra details. This is what should be shown to the user.</param>
        public ApplicationPathTooLongException(string message, string displayMessage)
            : base(message)
        {
            // message becomes Exception.Message. DisplayMessage is kept separately, so the text
            // shown to the user can add detail without changing Message.
            DisplayMessage = displayMessage;
        }
    }
}
