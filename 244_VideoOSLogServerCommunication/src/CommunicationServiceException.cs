/*
 * Exception raised by ClientWrapper calls; it records the kind of communication failure as a
 * CommunicationExceptionMessage value.
 */
using System;

namespace VideoOS.LogServer.Communication
{
    public class CommunicationServiceException : Exception
    {
        public CommunicationExceptionMessage CommunicationExceptionMessage { get; }

        public CommunicationServiceException(CommunicationExceptionMessage communicationExceptionMessage)
        {
            CommunicationExceptionMessage = communicationExceptionMessage;
        }
    }
}
