/*
 * Reports token provider failures. The message is kept in ErrorMessage, and the second constructor
 * wraps the underlying failure as the inner exception.
 */
using System;

namespace VideoOS.GatewayService.Common.Token
{
    public class VmsTokenProviderException : Exception
    {
        public string ErrorMessage { get; private set; }

        public VmsTokenProviderException(string errorMessage) : base(errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public VmsTokenProviderException(string errorMessage, Exception innerException) : base(errorMessage, innerException)
        {
            ErrorMessage = errorMessage;
        }
    }
}
