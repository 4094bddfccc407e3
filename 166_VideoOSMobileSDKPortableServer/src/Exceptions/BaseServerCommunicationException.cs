using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Exceptions
{
    /// <summary>
    /// A failed command of the communication with the mobile server.
    /// </summary>
    public class BaseServerCommunicationException : Exception
    {
        public BaseServerCommunicationException(string message) : base(message)
        {
        }
    }
}
