/*
 * Exception type with the usual three constructors; the message and inner-exception overloads
 * forward their arguments to Exception.
 */
using System;

namespace VideoOS.IdentityServer.Common
{
    public class IdpServerException:Exception
    {
        public IdpServerException(string errorMessage):base(errorMessage)
        {
        }

        public IdpServerException()
        {

        }

        public IdpServerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
   
}
