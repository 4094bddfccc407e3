/*
 * Map fault exception whose ErrorReason is MarkedForDeletion in every constructor; the message is
 * "Marked For Deletion" unless the caller passes one, and an inner exception is optional. Catch
 * blocks for MapCommandFaultException also receive it.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.Map
{
    [Serializable]
    public class MarkedForDeletionCommandFaultException : MapCommandFaultException
    {
        public MarkedForDeletionCommandFaultException()
            : base("Marked For Deletion", MapCommandFaultExceptionErrorReason.MarkedForDeletion)
        {
        }

        public MarkedForDeletionCommandFaultException(string errorDescription)
            : base(errorDescription, MapCommandFaultExceptionErrorReason.MarkedForDeletion)
        {
        }

        public MarkedForDeletionCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, MapCommandFaultExceptionErrorReason.MarkedForDeletion, innerException)
        {
        }
    }
}
