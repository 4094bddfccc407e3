using System;

namespace VideoOS.Utilities.Help
{
    /// <summary>
    /// Exceptions thrown by the <see cref="HelpManager"/> class are inherited from this exception.
    /// </summary>
    public abstract class HelpManagerException : Exception
    {
        /// <summary>
        /// The base is abstract so callers can catch every help failure through one type.
        /// </summary>
        public HelpManagerException()
        { }

        public HelpManagerException(string message)
            : base(message)
        { }

        public HelpManagerException(string message, Exception inner)
            : base(message, inner)
        { }

        protected HelpManagerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }

    /// <summary>
    /// This exception is thrown when the help manager is unable to navigate both offline and online.
    /// </summary>
    public class HelpManagerHelpNotAvailableException : HelpManagerException
    {
        /// <summary>
        /// OnlineUri is set by the thrower so callers can still offer the online page when local
        /// display fails.
        /// </summary>
        public HelpManagerHelpNotAvailableException()
        { }

        public HelpManagerHelpNotAvailableException(string message)
            : base(message)
        { }

        public HelpManagerHelpNotAvailableException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Gets or sets the online URI.
        /// </summary>
        public string OnlineUri { get; set; }
    }

    /// <summary>
    /// This exception is thrown when a call is made to <see cref="HelpManager.Initialize(string,string,string,string,bool)"/>, while
    /// the <see cref="HelpManager"/> is already initialized.
    /// </summary>
    public class HelpManagerAlreadyInitializedException : HelpManagerException
    {
        /// <summary>
        /// Thrown by Initialize on a second call unless Close ran first.
        /// </summary>
        public HelpManagerAlreadyInitializedException()
        { }

        public HelpManagerAlreadyInitializedException(string message)
            : base(message)
            { }

        public HelpManagerAlreadyInitializedException(string message, Exception inner)
            : base(message, inner)
            { }
    }
}
