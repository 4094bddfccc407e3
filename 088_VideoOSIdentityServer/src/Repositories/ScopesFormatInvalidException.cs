/*
 * Signals scope values in an invalid format and offers the standard exception constructors. The
 * protected serialization constructor, together with the Serializable attribute, lets instances be
 * rebuilt through runtime serialization.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.IdentityServer.Repositories
{
    [Serializable()]
    public class ScopesFormatInvalidException : Exception
    {
        public ScopesFormatInvalidException() : base()
        {
        }

        public ScopesFormatInvalidException(string message) : base(message)
        {
        }

        public ScopesFormatInvalidException(string message, System.Exception inner) : base(message, inner)
        {
        }

        protected ScopesFormatInvalidException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
