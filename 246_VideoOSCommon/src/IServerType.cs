using System;
using System.Collections.ObjectModel;

namespace VideoOS.Common
{
    /// <summary>
    /// Describes a server type. It gives the id, the name, the default authentication type and the
    /// list of supported authentication types.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Interface is part of standard Platform API")]
    public interface IServerType
    {
        /// <summary>
        /// gets server type id
        /// </summary>
        Guid ServerTypeId { get; }

        /// <summary>
        /// gets server type name
        /// </summary>
        string ServerTypeName { get; }

        /// <summary>
        /// gets default authentication type for server on connect
        /// </summary>
        AuthenticationType DefaultAuthenticationType { get; }

        /// <summary>
        /// gets authentication types supported by the server
        /// </summary>
        ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes { get; }
    }
}
