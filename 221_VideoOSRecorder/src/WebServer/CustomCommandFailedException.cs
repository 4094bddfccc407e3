using System;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// A driver command with response that cannot be sent (the device is unknown); the SOAP
    /// handler answers it with the message as its method error.
    /// </summary>
    public class CustomCommandFailedException : Exception
    {
        public CustomCommandFailedException(string message) : base(message) { }
    }
}
