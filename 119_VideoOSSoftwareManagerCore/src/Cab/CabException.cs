using System;

namespace VideoOS.SoftwareManager.Core.Cab
{
    /// <summary>
    /// A cabinet could not be found or extracted.
    /// </summary>
    public class CabException : Exception
    {
        public CabException(string message) : base(message) { }

        public CabException(string message, Exception innerException) : base(message, innerException) { }
    }
}
