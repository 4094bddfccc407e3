using System;
using System.Linq;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain.Registration
{
    public class FeatureRegistrationHandler : IFeatureRegistrationHandler
    {
        public FeatureRegistrationHandler(
            IRegisteredServicesHandler registeredServicesHandler
        )
        {
            _registeredServicesHandler = registeredServicesHandler;
        }

        /// <summary>
        /// Keeps one registration per feature type and server and returns its instance id. The
        /// given instanceId is used only when nothing is registered yet.
        /// </summary>
        public Guid Register(Guid featureType, Uri featureAddress, string featureName,
            string featureDescription, ServerId serverId, Guid instanceId = default)
        {
            // default(Guid) means no id was supplied, so a new one is generated.
            instanceId = instanceId == default ? Guid.NewGuid() : instanceId;
            // Get currently registered services of this type
            var serviceUriInfo = _registeredServicesHandler.GetRegisteredServiceUriInfo(featureType, serverId);
            if (serviceUriInfo.Count > 0)
            {
                // Always keep the first instanceId
                var firstServiceUriInfo = serviceUriInfo[0];
                instanceId = firstServiceUriInfo.Instance;

                // Update scheme if it has changed (for instance, if the client has switched to normal mode and uses Http instead of Http2)
                var existingUri = new Uri(firstServiceUriInfo.UriArray.First());
                // Only the scheme is taken from featureAddress; the existing host, port and path
                // are kept.
                if (existingUri.Scheme != featureAddress.Scheme)
                {
                    var newUri = new UriBuilder(existingUri) { Scheme = featureAddress.Scheme }.Uri;
                    // Re-registering under the first instance id keeps the returned id stable
                    // across scheme changes.
                    _registeredServicesHandler.UnRegisterServiceUri(serverId, firstServiceUriInfo.Instance);
                    _registeredServicesHandler.RegisterServiceUri(featureType, serverId, instanceId,
                        newUri, featureName, featureDescription, string.Empty);
                }

                // Remove extra registered instances, keeping only the first one
                // Needed because each call to RegisterConfigurationChangeHandlers registers a separate service with a new Guid
                for (int i = 1; i < serviceUriInfo.Count; i++) // First service uri is always the MSP, don't touch that
                {
                    _registeredServicesHandler.UnRegisterServiceUri(serverId, serviceUriInfo[i].Instance);
                }
            }
            else
            {
                // Create a new registration if none exists
                _registeredServicesHandler.RegisterServiceUri(featureType, serverId, instanceId,
                   featureAddress, featureName, featureDescription, string.Empty);
            }

            return instanceId;
        }

        private IRegisteredServicesHandler _registeredServicesHandler;
    }
}
