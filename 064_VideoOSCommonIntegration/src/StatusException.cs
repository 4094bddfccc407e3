using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// A status session request that cannot be served (an unknown or expired session).
    /// </summary>
    [Serializable]
    public class StatusException : Exception
    {
        public StatusException(string message) : base(message) { }
    }
}
