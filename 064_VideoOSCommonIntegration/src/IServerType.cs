using System.Collections.ObjectModel;
using VideoOS.Common.Interfaces;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Interface specifying a server type.
    /// </summary>
    public interface IServerType
    {
        /// <summary>
        /// Get the id of this server type.
        /// </summary>
        System.Guid ServerTypeId { get; }

        /// <summary>
        /// Get the name of this server type.
        /// </summary>
        string ServerTypeName { get; }

        /// <summary>
        /// Get the default allowed authentication types.
        /// </summary>
        ConnectionAuthenticationType DefaultAuthenticationType { get; }

        /// <summary>
        /// returns a collection of the allowed authentication types with more detailed information such as auth. scheme name.
        /// </summary>
        ReadOnlyCollection<AuthenticationInfo> AuthenticationTypes { get; }

    }
}
