/*
 * Defines a distinct exception type whose constructors pass any message and inner exception
 * straight to Exception.
 */
using System;

namespace VideoOS.Utilities.Network
{
    public class NetworkException : Exception
    {
        public NetworkException() { }

        public NetworkException(string message) : base(message) { }

        public NetworkException(string message, Exception inner) : base(message, inner) { }
    }
}
