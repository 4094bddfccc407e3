/*
 * Exception for a search filter problem that can carry the name and value of the filter involved,
 * or wrap an inner exception with a message.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.SearchAgents.SearchExceptions
{
    public class FilterException : Exception
    {
        public string FilterName { get; private set; }
        public string FilterValue { get; private set; }

        /// <summary>
        /// Only this constructor records FilterName and FilterValue; the other two leave both null.
        /// </summary>
        public FilterException(string filterName, string filterValue)
        {
            FilterName = filterName;
            FilterValue = filterValue;
        }

        public FilterException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected FilterException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
