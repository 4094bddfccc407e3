using System;
using System.Collections.Generic;
using System.Configuration;

namespace VideoOS.LogServer.Communication.DRARIVEL
{
    /// <summary>
    /// Internal interface for communicating with the Environment.
    /// This allows us to simulate different Environment behavior during unit testing.
    /// </summary>
    internal interface IEnvironmentWrapper
    {
        /// <summary>
        /// Returns the registered <see cref="VideoOS.Platform.Configuration.ServiceURIInfo"/> entries
        /// for the given service type.
        /// </summary>
        IEnumerable<VideoOS.Platform.Configuration.ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType);
        
        /// <summary>
        /// Identifies the server whose environment this wrapper reports on.
        /// </summary>
        VideoOS.Platform.ServerId ServerId { get; }

        /// <summary>
        /// Settings of the current login, used when calls are made as the logged-in user.
        /// </summary>
        VideoOS.Platform.Login.LoginSettings LoginSettings { get; }
    }
}
