using System;

namespace VideoOS.Installer.Common.Exceptions
{
    /// <summary>
    /// An error whose text for the user is looked up, in the installer's current language, when it
    /// is shown; Message is the text for the log.
    /// </summary>
    public class LocalizedException : Exception
    {
        private readonly Func<string> _lookupDisplayMessage;

        public LocalizedException(string message, Func<string> lookupDisplayMessage, Exception innerException)
            : base(message, innerException)
        {
            _lookupDisplayMessage = lookupDisplayMessage;
        }

        /// <summary>
        /// The text for the user; Message when there is no lookup.
        /// </summary>
        public string DisplayMessage => _lookupDisplayMessage?.Invoke() ?? Message;
    }

    /// <summary>
    /// The files of the product's installer could not be extracted.
    /// </summary>
    public class FileExtractException : LocalizedException
    {
        public FileExtractException(string message, Func<string> lookupDisplayMessage)
            : base(message, lookupDisplayMessage, null)
        {
        }

        public FileExtractException(string message, Func<string> lookupDisplayMessage, Exception innerException)
            : base(message, lookupDisplayMessage, innerException)
        {
        }
    }
}
