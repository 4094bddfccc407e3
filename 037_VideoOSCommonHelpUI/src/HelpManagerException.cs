using System;

namespace VideoOS.Common.Help.UI
{
    /// <summary>
    /// Generic parent class for all HelpManager related exceptions.
    /// </summary>
    public abstract class HelpManagerException : Exception
    {
        /// <summary>
        /// Abstract, so callers can catch every help manager error with one type.
        /// </summary>
        public HelpManagerException()
        {
            
        }

        public HelpManagerException(string message)
            : base(message)
        {
            
        }

        public HelpManagerException(string message, Exception inner)
            : base(message, inner)
        {
          
        }
    }

    /// <summary>
    /// Default exception when neither of HelpManager instance methods succeeds.
    /// </summary>
    public class HelpManagerHelpNotAvailableException : HelpManagerException
    {
        /// <summary>
        /// The online help link, set whenever HelpManager throws this exception, so a caller can
        /// show it in HelpNotAvailableDialog.
        /// </summary>
        public string OnlineUri { get; set; }

        public HelpManagerHelpNotAvailableException()
        {

        }

        public HelpManagerHelpNotAvailableException(string message)
            : base(message)
        {

        }

        public HelpManagerHelpNotAvailableException(string message, Exception inner)
            : base(message, inner)
        {

        }
    }

    /// <summary>
    /// Exception for Initialize(..) when HelpManager instance is already initialized.
    /// </summary>
    public class HelpManagerAlreadyInitializedException : HelpManagerException
    {
        /// <summary>
        /// Thrown by Initialize when the manager is already initialized; Close must be called
        /// before initializing again.
        /// </summary>
        public HelpManagerAlreadyInitializedException()
        {

        }

        public HelpManagerAlreadyInitializedException(string message)
            : base(message)
        {

        }

        public HelpManagerAlreadyInitializedException(string message, Exception inner)
            : base(message, inner)
        {

        }
    }
}
