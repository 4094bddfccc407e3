/*
 * Base class for many exceptions in this namespace; it derives from ApplicationException, and each
 * constructor only forwards its arguments to the matching base constructor.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Exceptions
{
    [Serializable()]
    public class CorporateApplicationException : ApplicationException
    {
        public CorporateApplicationException()
            : base()
        {
        }

        public CorporateApplicationException(string message)
            : base(message)
        {
        }

        public CorporateApplicationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Protected serialization constructor that derived types chain to when an exception is
        /// rebuilt from a stream.
        /// </summary>
        protected CorporateApplicationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

}
