using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    ///     This exception says that the query retrieved fewer results than expected.
    /// </summary>
    [Serializable]
    public class DatabaseConfigMissingRowException : AdministrationSubsystemException
    {
        /// <summary>
        /// Reinit the base-class actual value to new code based on SQL procedure return code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 61005 pairs with the resource VMO61005 used by the parameterless constructor.
            get { return 61005; }
        }

        /// <summary>
        /// Constructor 1. Based on resource string (in constructor 2).
        /// </summary>
        public DatabaseConfigMissingRowException() : this(Properties.VmoResources.VMO61005)
        {
        }

        /// <summary>
        /// Constructor 2.
        /// </summary>
        /// <param name="message">Exception message</param>
        public DatabaseConfigMissingRowException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructor 3.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Underlying exception</param>
        public DatabaseConfigMissingRowException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected DatabaseConfigMissingRowException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
