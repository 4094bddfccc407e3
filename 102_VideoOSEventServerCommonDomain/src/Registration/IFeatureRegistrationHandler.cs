/*
 * Registers a feature's type, address, name and description on a server and returns a Guid.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Registration
{
    public interface IFeatureRegistrationHandler
    {
        /// <summary>
        /// Leaving out instanceId passes Guid.Empty.
        /// </summary>
        Guid Register(Guid featureType, Uri featureAddress, string featureName, string featureDescription,
            ServerId serverId, Guid instanceId = new Guid());
    }
}
