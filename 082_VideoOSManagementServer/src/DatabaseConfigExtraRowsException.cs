using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    ///     This exception says that the query retrieved more results than expected.
    /// </summary>
    [Serializable]
    public class DatabaseConfigExtraRowsException : AdministrationSubsystemException
    {
        /// <summary>
        /// Reinit the base-class actual value to new code based on SQL procedure return code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // 61004 pairs with the resource VMO61004 used by the parameterless constructor.
            get { return 61004; }
        }

        /// <summary>
        /// Constructor 1. Based on resource string (in constructor 2).
        /// </summary>
        public DatabaseConfigExtraRowsException() : this(Properties.VmoResources.VMO61004)
        {
        }

        /// <summary>
        /// Constructor 2.
        /// </summary>
        /// <param name="message">Exception message</param>
        public DatabaseConfigExtraRowsException(string message) : base(message)
        {
        }
        /// <summary>
        /// Constructor 3.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="inner">Underlying exception</param>
        public DatabaseConfigExtraRowsException(string message, Exception inner) : base(message, inner)
        {
        }
        /// <summary>
        /// Deserialization ctr
        /// </summary>
        /// <param name="info">Serialization info with data needed</param>
        /// <param name="context">Describes the source and destination of a given serialized stream</param>
        protected DatabaseConfigExtraRowsException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
