/*
 * Reads camera lists from the map command web service, using a token and server address fixed at
 * construction. Each public call builds a fresh client with CreateMapCommandEndpoint, sends one
 * request and releases the client in a finally block through CloseEndpoint, so no connection
 * outlives a call. Service faults of type MapServiceFault are rethrown as plain exceptions
 * carrying the server's error description. Tree results arrive as TypeForTree arrays and are
 * converted recursively into TypeForTreeStructureWrapper arrays. PingService sends a request only
 * to see whether it succeeds, and logs failures instead of throwing them.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices
{
    /// <summary>
    /// Call Management Client MapCommand web service to retrieve list of cameras associated with maps.
    /// </summary>
    public class MapCommandService : IDisposable
    {
        // asmx on Map.Server
        private const string ServicePath = @"3.0b/CentralServer/MapCommand.asmx";

        /// <summary>
        /// Name of token associated with logged on user.
        /// </summary>
        public string Token { get; protected set; }

        /// <summary>
        ///  Management Client Uri
        /// </summary>
        public string ServerUri { get; protected set; }

        /// <summary>
        /// Constructor.
        /// Uses the token and server name received from the  "login"  to ManagementClient
        /// </summary>
        public MapCommandService(string token, string managementClientUri)
        {
            Token = token;
            ServerUri = managementClientUri;
        }

        /// <summary>
        /// The endpoint is supplied by the caller and is not closed here, so the caller owns its
        /// lifetime.
        /// </summary>
        private MapCommandCredentials.VisualElement[] GetAllObjectsOnVisualElement(MapCommandCredentials.IMapCommandCredentials endpoint, string mapId)
        {
            try
            {
                return endpoint.GetAllObjectsOnVisualElement(mapId);
            }
            catch (FaultException<MapCommandCredentials.MapServiceFault> ex)
            {
                throw new Exception("MapService: GetAllObjectsOnVisualElement: " + ex.Detail.ErrorDescription);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private MapCommandCredentials.IMapCommandCredentials CreateMapCommandEndpoint()
        {
            Uri serverUri =
                    EnvironmentManager.Instance.GetFullDiscoveryServerUri(new Uri("http://" + ServerUri + "/" + ServicePath));

            MapCommandCredentials.CredentialsElement credentialsElement =
                new MapCommandCredentials.CredentialsElement()
                {
                    Token = Token,
                    Version = new System.Version(2, 0, 0, 0)
                };

            // The binding is picked from the lower-cased scheme of the resolved URI, so an http or
            // https address gets the matching Credentials-adapted binding.
            var mapCommandCredentialsHttpBindingEndPoint = EnvironmentManager.Instance.CreateAdaptedBinding(serverUri.Scheme.ToLower(), EnvironmentManager.AdapterType.Credentials);

            return new MapCommandCredentials.MapCommandCredentialsClient(
                    mapCommandCredentialsHttpBindingEndPoint,
                    new EndpointAddress(serverUri));
        }

        /// <summary>
        /// A faulted channel cannot be closed cleanly, so it is aborted. If Close itself throws,
        /// the channel is aborted as well, which keeps a cleanup error from replacing the result or
        /// exception of the call in the caller's finally block.
        /// </summary>
        private static void CloseEndpoint(MapCommandCredentials.IMapCommandCredentials endpoint)
        {
            var channel = endpoint as ICommunicationObject;
            // Clients that are not communication objects have nothing to release.
            if (channel == null)
                return;
            try
            {
                if (channel.State == CommunicationState.Faulted)
                    channel.Abort();
                else
                    channel.Close();
            }
            catch (Exception)
            {
                channel.Abort();
            }
        }

        private TypeForTreeStructureWrapper[] GetAllObjectsOfType(Guid type, Guid relationType, string mapId, int levels, bool root = true)
        {
            try
            {
                // A new client is created for every call and closed when the call ends.
                var mapCommandCredentialsEndPoint = CreateMapCommandEndpoint();
                try
                {
                    // A null or empty reply from the service becomes null here, not an empty
                    // array.
                    return ConvertTypeForTreeToTreeStructureWrapper(mapCommandCredentialsEndPoint.GetAllObjectsOfType(type, relationType, mapId, levels, root));
                }
                finally
                {
                    CloseEndpoint(mapCommandCredentialsEndPoint);
                }
            }
            catch (FaultException<MapCommandCredentials.MapServiceFault> ex)
            {
                // Only the fault's ErrorDescription is kept, with no method prefix, unlike the two
                // endpoint-taking helpers.
                throw new Exception(ex.Detail.ErrorDescription);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// As with GetAllObjectsOnVisualElement, the caller supplies and closes the endpoint.
        /// </summary>
        private MapCommandCredentials.TypeID[] GetAllObjectIDsOnVisualElement(MapCommandCredentials.IMapCommandCredentials endpoint, string mapId)
        {
            try
            {
                return endpoint.GetAllObjectIDsOnVisualElement(mapId);
            }
            catch (FaultException<MapCommandCredentials.MapServiceFault> ex)
            {
                throw new Exception("MapService: GetAllObjectIDsOnVisualElement: " + ex.Detail.ErrorDescription);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns all cameras associated with a map item. 
        /// </summary>
        public TypeForTreeStructureWrapper[] GetAllObjectsOfType(string mapId, bool root = true)
        {
            // The camera type and BelongsToMap relation are parsed from string constants, so a
            // malformed constant throws FormatException before any request is made. -1 is passed
            // as the level count.
            return (GetAllObjectsOfType(Guid.Parse(MapCommandLibrary.CameraType), Guid.Parse(CameraNavigationDefinition.BelongsToMap), mapId, -1, root));
        }

        /// <summary>
        /// Callback to periodically check connection with Map.Server.
        /// </summary>
        public void PingService()
        {
            try
            {
                var mapCommandCredentialsEndPoint = CreateMapCommandEndpoint();
                try
                {
                    // The reply is discarded: only whether the call completes matters. The query
                    // asks for folder objects under a fixed ID, two levels deep.
                    mapCommandCredentialsEndPoint.GetAllObjectsOfType(Guid.Parse(MapCommandLibrary.FolderType), Guid.Parse(CameraNavigationDefinition.BelongsToMap), "6cc8c8ba-b33a-4ce2-9aac-ec57d3472cf7", 2, true);
                }
                finally
                {
                    CloseEndpoint(mapCommandCredentialsEndPoint);
                }
            }
            catch (FaultException<MapCommandCredentials.MapServiceFault> ex)
            {
                // Errors are written to debug output with the plugin ID prefix and are never
                // rethrown, so a periodic caller keeps running after a failed ping.
                Debug.WriteLine(WrappedPlugin.ID.ToString() + " " + ex.Detail.ErrorDescription);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(WrappedPlugin.ID.ToString() + " " + ex.ToString());
            }
        }

        private TypeForTreeStructureWrapper[] ConvertTypeForTreeToTreeStructureWrapper(TypeForTree[] typeForTreeArray)
        {
            // Both null and empty input return null, which also ends the recursion at leaf nodes.
            if (typeForTreeArray == null || typeForTreeArray.Length == 0)
                return null;

            TypeForTreeStructureWrapper[] typeForTreeWrapper = new TypeForTreeStructureWrapper[typeForTreeArray.Length];

            for (int i = 0; i < typeForTreeArray.Length; i++)
            {
                // Children are converted first by the same method, so the whole subtree is built
                // before its parent wrapper.
                var chidWrapper = ConvertTypeForTreeToTreeStructureWrapper(typeForTreeArray[i].levelledValues);

                // The child count is the raw levelledValues length, or 0 when it is null. For
                // example, a node with three children gets count 3 and a three-element child
                // array, while a leaf gets count 0 and a null child array.
                typeForTreeWrapper[i] = new TypeForTreeStructureWrapper(typeForTreeArray[i].levelledValues == null ? 0 : typeForTreeArray[i].levelledValues.Length,
                                                                        chidWrapper,
                                                                        typeForTreeArray[i].id,
                                                                        typeForTreeArray[i].name,
                                                                        typeForTreeArray[i].enabled,
                                                                        typeForTreeArray[i].type,
                                                                        typeForTreeArray[i].relationType);
            }

            return typeForTreeWrapper;
        }

        #region IDisposable implementation

        /// <summary>
        /// Nothing is held between calls, because every client is created and closed within its own
        /// method.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
