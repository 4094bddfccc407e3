/*
 * Exception the help code throws when it cannot build a help URL. The protected constructor
 * supports deserialization of this Serializable type.
 */
namespace VideoOS.Common.Utilities.Help
{
    using System;

    [Serializable]
    public class HelpException : Exception
    {
        public HelpException() 
        { }

        public HelpException(string message) : base(message)
        { }

        public HelpException(string message, Exception inner) : base(message, inner)
        { }

        protected HelpException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
