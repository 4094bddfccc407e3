/*
 * Wraps one connection from the map plugin to a server's map service or its status service. Init
 * reads the server's service registration and picks credential or token transport from the login's
 * authentication kind. It also reads the event server version from the registration data and
 * resolves the address from the config file or the registration. It then creates and initialises
 * either an IMapService or an IStatusService. The _isStatusCalls flag stored by Init decides which
 * of the two CommunicationReady and Close use. The map methods forward only to _service and the
 * status methods only to _statusService, so a successful Init in the matching mode must come
 * first.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.ServiceModel;
using System.Xml;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.RemoteClient.Plugin.Map.Communication.Converters;
using VideoOS.RemoteClient.Plugin.Map.Communication.Services;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.WebService.Common;

namespace VideoOS.RemoteClient.Plugin.Map.Communication
{
    internal class CommServerCalls
    {
        /// <summary>
        /// Built in the field initializer, so a null process logger factory fails when the object
        /// is constructed, not when it first logs.
        /// </summary>
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance!.CreateLogger(Constants.LogClientLogName);
        /// <summary>
        /// Token is the default until Init overwrites it, so CurrentServiceType reports token
        /// before any Init.
        /// </summary>
        private ServiceType _serviceType = ServiceType.MapServiceToken;
        /// <summary>
        /// One converter instance is handed to whichever service object Init creates.
        /// </summary>
        private OldConverterBase _olderConverter = new OldMapServiceCredentialsConverter();

        /// <summary>
        /// Set only by an Init with isStatusCalls false; until then it is null and every map
        /// forwarding method would throw NullReferenceException.
        /// </summary>
        private IMapService _service;
        /// <summary>
        /// Set only by an Init with isStatusCalls true; the status forwarding methods and a
        /// status-mode CommunicationReady or Close depend on it.
        /// </summary>
        private IStatusService _statusService;
        /// <summary>
        /// Holds the resolved address with a trailing slash added; the UriFormatException handler
        /// in Init logs this value.
        /// </summary>
        private string _serverAddress;
        /// <summary>
        /// Remembers the mode of the last Init so CommunicationReady and Close reach the right
        /// service object.
        /// </summary>
        private bool _isStatusCalls;

        /// <summary>
        /// Contains bits with EventServer 1.0.4.18 - Format is: ReleaseVersion.BuildDate.BuildID in int string representation
        /// </summary>
        private int _evsMajorVersion;

        /// <summary>
        /// Contains bits with EventServer 1.0.4.18 - Format is: ReleaseVersion.BuildDate.BuildID in int string representation
        /// </summary>
        private int _evsMinorVersion;

        /// <summary>
        /// Reports the transport that the last Init chose.
        /// </summary>
        internal ServiceType CurrentServiceType { get { return _serviceType; } }
        /// <summary>
        /// Stays 0 until ParseEventServerVersion finds a Version element with at least two
        /// dot-separated parts.
        /// </summary>
        internal int EVSMajorVersion { get { return _evsMajorVersion; } }
        /// <summary>
        /// Same rule as the major version; a minor part that cannot be parsed ends up as 0.
        /// </summary>
        internal int EVSMinorVersion { get { return _evsMinorVersion; } }

        /// <summary>
        /// Maps the login's authentication kind to a transport: the OAuth kinds give token, the
        /// legacy Windows and legacy basic kinds give credential, and every other kind gives token.
        /// </summary>
        internal ServiceType GetMapServiceType(IControllerManager controllerManager)
        {
            try
            {
                ILoginSettings loginSettings = controllerManager.ApplicationController.SystemInformation.LoginSettings;
                ServerAuthentication serverAuthentication = loginSettings.Credentials.ServerAuthentication;
                switch (serverAuthentication)
                {
                    // OAuth logins (claims, OpenID) have no user name and password to send, so
                    // they always use the token service.
                    case (ServerAuthentication.OAuthUnsecure):
                    case (ServerAuthentication.OAuthSecure):
                        return (ServiceType.MapServiceToken); //No Authentication
                }
                // Only these three legacy kinds send user credentials; anything not matched so far
                // falls through to the token service.
                if (serverAuthentication == ServerAuthentication.LegacyWindows || serverAuthentication == ServerAuthentication.LegacyWindowsCurrentUser ||          //Windows AD
                    serverAuthentication == ServerAuthentication.LegacyBasic)            //Maybe not used
                    return (ServiceType.MapServiceCredential);
                //This is standard
                return (ServiceType.MapServiceToken);
            }
            catch (Exception)
            {
                // Any failure while reading the login settings, such as a null link in the chain,
                // falls back to the token service instead of failing Init.
                return (ServiceType.MapServiceToken);
            }
        }

        /// <summary>
        /// Reads a Version element from the registration's XML and stores its first two numeric
        /// parts. For example, "12.3a.100" gives major 12 and minor 3, because the trailing letter
        /// is dropped and the third part is ignored. Any exception, including malformed XML, is
        /// swallowed and leaves the earlier values in place.
        /// </summary>
        internal void ParseEventServerVersion(string xmlServerInfo)
        {
            try
            {
                // Null or blank data returns at once and leaves both version fields unchanged.
                if (string.IsNullOrWhiteSpace(xmlServerInfo))
                    return;
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlServerInfo);
                // Only the grandchildren of the document are checked, so a Version element must
                // sit directly under a top-level element; deeper ones are ignored. When several
                // match, the last one wins.
                XmlNodeList nodes = doc.ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        if (childNode.Name.Equals("Version") && !string.IsNullOrEmpty(childNode.InnerText))
                        {
                            string[] parts = childNode.InnerText.Split(new[] { "." },
                                StringSplitOptions.RemoveEmptyEntries);
                            // A version with a single part, such as "12", is skipped and changes
                            // nothing.
                            if (parts.Length > 1)
                            {
                                string evsMajorVersion = parts[0];
                                string evsMinorVersion = parts[1];
                                // TryParse sets the out value to 0 on failure, so a non-numeric
                                // major part stores 0.
                                int.TryParse(evsMajorVersion, out var evsMajorBits);
                                int evsMinorBits = -1;
                                // Only one trailing letter is removed: "3ab" becomes "3a", which
                                // then fails to parse and stores 0.
                                if (char.IsLetter(evsMinorVersion[evsMinorVersion.Length - 1]))
                                    evsMinorVersion = evsMinorVersion.Substring(0, evsMinorVersion.Length - 1);
                                // A failed parse overwrites the -1 set above with 0, so -1 is
                                // never stored.
                                int.TryParse(evsMinorVersion, out evsMinorBits);
                                _evsMajorVersion = evsMajorBits;
                                _evsMinorVersion = evsMinorBits;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns true only when an address was found and the chosen service object was
        /// initialised. noServerInfo works as an "already warned" flag across calls: the message
        /// box appears only while it is false, and a success resets it. userNotAllowedOnServer is
        /// only ever set to true here. Failures that match the caught exception types are logged
        /// and give false; other exceptions propagate.
        /// </summary>
        internal bool Init(IControllerManager controllerManager, Guid serverId, ref bool noServerInfo, bool isStatusCalls, ref bool userNotAllowedOnServer)
        {
            _isStatusCalls = isStatusCalls;
            try
            {
                ReadOnlyCollection<ServiceRegistration> serviceRegistrations =
                    controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServiceRegistrations(serverId,
                        Constants.ServiceTypeMapService);

                // With no map service registration, the server's recorded error decides whether to
                // flag the user.
                if (serviceRegistrations.Count > 0)
                {
                    // Only the first registration is used, both for the version data and for the
                    // fallback address.
                    ServiceRegistration serviceRegistration = serviceRegistrations[0];
                    // The transport must be chosen before the service object is created below.
                    _serviceType = GetMapServiceType(controllerManager);
                    ParseEventServerVersion(serviceRegistration.ServiceData);

                    // An address from the config file takes precedence over the registration;
                    // reading it can throw ConfigurationErrorsException, which is caught below.
                    if (isStatusCalls)
                        _serverAddress = ClientApplicationConfiguration.StatusServerURI;
                    else
                        _serverAddress = ClientApplicationConfiguration.MapServerURI;

                    // Fall back to the registered address when the config file gives none
                    if (string.IsNullOrEmpty(_serverAddress) && serviceRegistration.URIs.Count>0)
                        _serverAddress = serviceRegistration.URIs[0];

                    // Server connection address found
                    if (!string.IsNullOrEmpty(_serverAddress))
                    {
                        // Address must end with a "/"
                        if (!_serverAddress.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                            _serverAddress += "/";

                        // Init communication object
                        if (isStatusCalls)
                        {
                            // GetMapServiceType returns only these two values, so one of the cases
                            // always assigns _statusService before Init is called on it.
                            switch (_serviceType)
                            {
                                case (ServiceType.MapServiceCredential):
                                    _statusService = new StatusCredentials();
                                    break;
                                case (ServiceType.MapServiceToken):
                                    _statusService = new StatusToken();
                                    break;
                            }
                            // The service's own Init can raise the connection exceptions handled
                            // below; by then _serverAddress already holds the normalised address.
                            _statusService.Init(_serverAddress, controllerManager, serverId, _olderConverter);
                        }
                        else
                        {
                            // Same choice as the status branch, applied to the map service object.
                            switch (_serviceType)
                            {
                                case (ServiceType.MapServiceCredential):
                                    _service = new MapCredentials();
                                    break;
                                case (ServiceType.MapServiceToken):
                                    _service = new MapToken();
                                    break;
                            }
                            _service.Init(_serverAddress, controllerManager, serverId, _olderConverter);
                        }

                        // Clearing the flag lets a later failure show the warning again.
                        noServerInfo = false;
                        return (true);
                    }
                    // No server address is not allowed
                    _logger.LogError("MAP: No address for the server could be found.");
                    // Shows the warning only once across repeated failures until a success clears
                    // the flag.
                    if (!noServerInfo)
                    {
                        noServerInfo = true;
                        WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, MapResources.Error_Communication_NoServerInfo, MapResources.Error_Communication_Title,
                            WpfMessageBoxButton.OK, VideoOS.Common.Definition.WpfMessageBoxImage.Warning);
                    }
                }
                else
                {
                    // This path logs nothing and shows no message; it only sets the flag when the
                    // error is UnauthorizedAccess.
                    ServerInfo.ErrorTypes errorType = controllerManager.ServerCommandController.GetServerError(serverId);
                    if (errorType == ServerInfo.ErrorTypes.UnauthorizedAccess)
                        userNotAllowedOnServer = true;
                }
            }
            catch (ConfigurationErrorsException)
            {
                // Each handler picks its message by mode so the logs show whether the map or the
                // status connection failed.
                if (isStatusCalls)
                    _logger.LogError("MAP: The address of the status server could not be read from the config file.");
                else
                    _logger.LogError("MAP: The address of the server could not be read from the config file.");
            }
            catch (InvalidOperationException)
            {
                // For example, a connection object that cannot be opened in its current state ends
                // here.
                if (isStatusCalls)
                    _logger.LogError("MAP: The connection to the status server could not be opened.");
                else
                    _logger.LogError("MAP: The connection to the server could not be opened.");
            }
            catch (UriFormatException)
            {
                // The logged address is whatever Init had resolved before the failure; it can be
                // null if the exception came earlier.
                if (isStatusCalls)
                    _logger.LogError("MAP: The address of the status server is invalid: {ServerAddress}", _serverAddress);
                else
                    _logger.LogError("MAP: The address of the server is invalid: {ServerAddress}", _serverAddress);
            }
            catch (ServerTooBusyException)
            {
                // A busy server is reported as an address that could not be obtained.
                if (isStatusCalls)
                    _logger.LogError("MAP: The address of the status server could not be obtained.");
                else
                    _logger.LogError("MAP: The address of the server could not be obtained.");
            }
            catch (TimeoutException timeException)
            {
                // Timeouts log the exception message for both modes.
                if (isStatusCalls)
                    _logger.LogError("MAP: The status connection timed out with this message: {ExceptionMessage}", timeException.Message);
                else
                    _logger.LogError("MAP: The connection timed out with this message: {ExceptionMessage}", timeException.Message);
            }
            catch (EndpointNotFoundException exception)
            {
                // This handler has to stay ahead of the CommunicationException handler, because
                // EndpointNotFoundException derives from it.
                if (isStatusCalls)
                    _logger.LogError("Map: An address could not be retrieved from the server this is most likely due to the fact that no network connection was available to the server. This was the error message: {ExceptionMessage}", exception.Message);
                else
                    _logger.LogError("MAP: No endpoint was found. This was the message: {ExceptionMessage}", exception.Message);

            }
            catch (CommunicationException commException)
            {
                // Kept last among the connection handlers, since ServerTooBusyException and
                // EndpointNotFoundException derive from CommunicationException and C# rejects a
                // base-type catch placed before them.
                if (isStatusCalls)
                    _logger.LogError("Map: An address could not be retrieved from the status server this is most likely due to the fact that no network connection was available to the server. This was the error message: {ExceptionMessage}", commException.Message);
                else
                    _logger.LogError("Map: An address could not be retrieved from the server this is most likely due to the fact that no network connection was available to the server. This was the error message: {ExceptionMessage}", commException.Message);
            }
            // Reached by every failure path: a missing address, a missing registration and every
            // caught exception.
            return (false);
        }

        /// <summary>
        /// Uses the mode of the last Init; calling this before a successful Init reaches a null
        /// service object.
        /// </summary>
        internal void CommunicationReady()
        {
            if (_isStatusCalls)
                _statusService.CommunicationReady();
            else
                _service.CommunicationReady();
        }

        /// <summary>
        /// Closes only the service object for the current mode; after a second Init in the other
        /// mode, the earlier object is not closed here.
        /// </summary>
        internal void Close()
        {
            if (_isStatusCalls)
                _statusService.Close();
            else
                _service.Close();
        }

        /// <summary>
        /// This and the following map methods forward directly to _service with no null check or
        /// error handling, so exceptions from the service reach the caller.
        /// </summary>
        internal VisualElement CreateObject(CreateObject createObject)
        {
            return (_service.CreateObject(createObject));
        }

        /// <summary>
        /// Batch form of CreateObject; results come back in whatever order the service returns
        /// them.
        /// </summary>
        internal VisualElement[] CreateObjects(CreateObjects createObjects)
        {
            return (_service.CreateObjects(createObjects));
        }

        /// <summary>
        /// Returns the DateTime the map service gives back for the update.
        /// </summary>
        internal DateTime UpdateObject(UpdateObject updateObject)
        {
            return (_service.UpdateObject(updateObject));
        }

        internal DateTime[] UpdateObjects(UpdateObjects updateObjects)
        {
            return (_service.UpdateObjects(updateObjects));
        }

        /// <summary>
        /// Forwards renames to the same map service object as the other updates.
        /// </summary>
        internal DateTime UpdateName(UpdateNameObject updateNameObject)
        {
            return (_service.UpdateName(updateNameObject));
        }

        internal VisualElement GetObject(GetObject getObject)
        {
            return (_service.GetObject(getObject));
        }

        /// <summary>
        /// Objects come back as TypeForTree entries as returned by the service.
        /// </summary>
        internal TypeForTree[] GetAllObjectsOfType(GetAllObjectsOfType getAllObjectsOfType)
        {
            return (_service.GetAllObjectsOfType(getAllObjectsOfType));
        }

        internal VisualElement[] GetAllObjectsOnVisualElement(OnVisualElementObject onVisualElementObject)
        {
            return (_service.GetAllObjectsOnVisualElement(onVisualElementObject));
        }

        /// <summary>
        /// Returns only identifiers, not the full VisualElement objects that
        /// GetAllObjectsOnVisualElement returns.
        /// </summary>
        internal TypeID[] GetAllObjectIdsOnVisualElement(GetAllObjectIDsOnVisualElement getAllObjectIDsOnVisualElement)
        {
            return (_service.GetAllObjectIdsOnVisualElement(getAllObjectIDsOnVisualElement));
        }

        internal VisualElement[] GetObjectsWithinGPSArea(GetObjectsWithinGPSArea getObjectsWithinGpsArea)
        {
            return (_service.GetObjectsWithinGPSArea(getObjectsWithinGpsArea));
        }

        /// <summary>
        /// The delete methods return nothing, so failures show up only as exceptions from the
        /// service.
        /// </summary>
        internal void DeleteObject(DeleteObject deleteObject)
        {
            _service.DeleteObject(deleteObject);
        }

        internal void DeleteObjects(DeleteObjects deleteObjects)
        {
            _service.DeleteObjects(deleteObjects);
        }

        internal void DeleteObjectAndChildObjects(DeleteObjectAndChildObjects deleteObjectAndChildObjects)
        {
            _service.DeleteObjectAndChildObjects(deleteObjectAndChildObjects);
        }

        /// <summary>
        /// Change queries forward their request object unchanged; any incremental state lives in
        /// that request or in the service.
        /// </summary>
        internal VisualElementChange[] GetVisualElementChanges(GetVisualElementChanges getVisualElementChanges)
        {
            return (_service.GetVisualElementChanges(getVisualElementChanges));
        }

        internal TypeChanged GetTypeChanged(GetTypeChanged getTypeChanged)
        {
            return (_service.GetTypeChanged(getTypeChanged));
        }

        /// <summary>
        /// Plugin queries share the map service object with the map object calls.
        /// </summary>
        internal MapPlugIn[] GetPlugins(GetPlugIns getPlugIns)
        {
            return (_service.GetPlugins(getPlugIns));
        }

        internal MapPlugInItems GetPluginItems(GetPlugInItems getPlugInItems)
        {
            return (_service.GetPluginItems(getPlugInItems));
        }

        /// <summary>
        /// Returns the icon bytes exactly as the service delivers them.
        /// </summary>
        internal byte[] GetIconData(GetIconData getIconData)
        {
            return (_service.GetIconData(getIconData));
        }

        internal MapPlugInItems GetPluginItemChanges(GetPlugInItemChanges getPlugInItemChanges)
        {
            return (_service.GetPluginItemChanges(getPlugInItemChanges));
        }

        internal void ActivatePlugInAction(ActivatePlugInAction activatePlugInAction)
        {
            _service.ActivatePlugInAction(activatePlugInAction);
        }

        /// <summary>
        /// The wrapper's "Plugin" spelling forwards to the service's "PlugIn" member; callers keep
        /// the wrapper name.
        /// </summary>
        internal MapPlugInItems GetPluginItemChangesExtended(GetPlugInItemChangesExtended getPlugInItemChangesExtended)
        {
            return (_service.GetPlugInItemChangesExtended(getPlugInItemChangesExtended));
        }

        internal MapPlugInItems GetPluginItemsExtended(GetPlugInItemsExtended getPlugInItemsExtended)
        {
            return (_service.GetPlugInItemsExtended(getPlugInItemsExtended));
        }

        
        /// <summary>
        /// Extended plugin list, forwarded like the non-extended GetPlugins.
        /// </summary>
        internal MapPlugIn[] GetPluginsExtended(GetPlugInsExtended getPlugInsExtended)
        {
            return (_service.GetPlugInsExtended(getPlugInsExtended));
        }

        /// <summary>
        /// This and the following methods use _statusService, so they need an Init with
        /// isStatusCalls true.
        /// </summary>
        internal MapObjectState[] GetStatus(GetStatus getStatus)
        {
            return (_statusService.GetStatus(getStatus));
        }

        internal MapObjectState[] GetStatusTranslated(GetStatusTranslated getStatusTranslated)
        {
            return (_statusService.GetStatusTranslated(getStatusTranslated));
        }

        internal MapObjectStateTreeNode[] GetStatusForAllObjectsOfType(GetStatusForAllObjectsOfType getStatusForAllObjectsOfType)
        {
            return (_statusService.GetStatusForAllObjectsOfType(getStatusForAllObjectsOfType));
        }

        /// <summary>
        /// Details come back as a plain string from the status service.
        /// </summary>
        internal string GetStatusDetails(GetStatusDetails getStatusDetails)
        {
            return (_statusService.GetStatusDetails(getStatusDetails));
        }

        /// <summary>
        /// Visualization state is set and read through the status service, not the map service.
        /// </summary>
        internal DateTime SetVisualization(SetVisualization setVisualization)
        {
            return (_statusService.SetVisualization(setVisualization));
        }

        internal VisualizationState GetVisualization(GetVisualization getVisualization)
        {
            return (_statusService.GetVisualization(getVisualization));
        }

        /// <summary>
        /// Forwards the change query to the status service unchanged.
        /// </summary>
        internal VisualizationState GetVisualizationChanges(GetVisualizationChanges getVisualizationChanges)
        {
            return (_statusService.GetVisualizationChanges(getVisualizationChanges));
        }
    }
}
