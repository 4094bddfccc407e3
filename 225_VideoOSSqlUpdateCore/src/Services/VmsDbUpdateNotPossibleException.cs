/*
 * Defines the exception that VmsDbService throws when the VMS database version is too low or its
 * type too high for the product; it adds no fields to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.SqlUpdate.Core.Services
{
    [Serializable]
    public class VmsDbUpdateNotPossibleException : Exception
    {
        public VmsDbUpdateNotPossibleException()
        {
        }

        public VmsDbUpdateNotPossibleException(string message) : base(message)
        {
        }

        public VmsDbUpdateNotPossibleException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected VmsDbUpdateNotPossibleException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
