using System;

namespace VideoOS.Administration
{
    /// <summary>
    /// A sites tree node that does not carry the site information the operation needs.
    /// </summary>
    public class InvalidNodeException : Exception
    {
        public InvalidNodeException(string message) : base(message) { }
    }

    /// <summary>
    /// A slave site whose master site is not in the sites tree.
    /// </summary>
    public class NoMasterSiteException : Exception
    {
        public NoMasterSiteException(string message) : base(message) { }
    }

    /// <summary>
    /// A site that could not be reached or changed for a site operation.
    /// </summary>
    public class ServerException : Exception
    {
        public ServerException(string message) : base(message) { }
    }
}
