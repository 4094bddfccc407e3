using System;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// A configuration item path that the item type called does not accept; a bad argument, so
    /// the REST API answers it with 400.
    /// </summary>
    [Serializable]
    public class PathInvalidException : ArgumentException
    {
        public PathInvalidException()
            : base("Invalid path")
        {
        }

        public PathInvalidException(string message)
            : base(message)
        {
        }

        public PathInvalidException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
