/*
 * Connects the camera navigator to a map server and forwards its queries there. Init finds the
 * server's map service registration and picks one of three service clients from the registration's
 * XML version and the login settings. It takes the address from the config file if set there, and
 * otherwise from the registration's first URI. It then initializes the chosen client with a shared
 * converter. CommunicationReady, Close and the query methods all delegate to that client in
 * _service, so they need Init to have succeeded first. On failure, Init logs the error and returns
 * false.
 */
using System;
using System.Configuration;
using System.Collections.ObjectModel;
using System.Xml;
using System.ServiceModel;

using VideoOS.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

using VideoOS.RemoteClient.Application.Common;

using VideoOS.RemoteClient.Plugin.CameraNavigation.Resources;
using Strings = VideoOS.RemoteClient.Plugin.CameraNavigation.Resources.Strings;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Services;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.CommObjects;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication
{
    internal class CommServerCalls
    {
        /// <summary>
        /// Set by Init from the registration data. When that data is empty, the value is not
        /// changed, so it keeps whatever an earlier Init set.
        /// </summary>
        private ServiceType _serviceType;
        internal ServiceType CurrentServiceType
        {
            get { return _serviceType; }
        }

        /// <summary>
        /// One instance is created per CommServerCalls and handed to whichever service client Init
        /// builds.
        /// </summary>
        private OldConverterBase _olderConverter = new OldMapServiceCredentialsConverter();


        /// <summary>
        /// Null until Init reaches its address branch, and every forwarding method below uses it
        /// directly.
        /// </summary>
        private IMapService _service;

        /// <summary>
        /// Kept as a field so the UriFormatException handler can log the address that failed.
        /// </summary>
        private string _serverAddress;

        #region Private members

        /// <summary>
        /// Determines whether a server is running the current MapService interface.
        /// </summary>
        /// <returns></returns>
        internal ServiceType IsServerRunningNewInterface(string xmlServerInfo, IControllerManager controllerManager)
        {
            // Any exception, such as malformed XML or a null in the login settings chain, is
            // caught and gives the plain MapService type. XML with no qualifying Version node
            // gives the same result.
            try
            {
                #region Retrieve relevant infomation from login
                ILoginSettings loginSettings = controllerManager.ApplicationController.SystemInformation.LoginSettings;

                VideoOS.Shared.ServerAPI.ServerTypes serverType = loginSettings.ServerType;
                VideoOS.RemoteClient.Common.Login.AuthenticationType authType = loginSettings.AuthenticationType;
                #endregion

                XmlDocument xmlData = new System.Xml.XmlDocument();
                // With no resolver set, loading the XML does not fetch external DTDs or entities.
                xmlData.XmlResolver = null;
                xmlData.LoadXml(xmlServerInfo);

                // Only two levels are scanned: the document's top nodes and their direct children.
                // A Version element therefore has to sit directly under the root element to be
                // found.
                XmlNodeList nodeLayerOne = xmlData.ChildNodes;

                foreach (XmlNode node in nodeLayerOne)
                {
                    foreach (XmlNode innerNode in node.ChildNodes)
                    {
                        if (innerNode.Name.Equals("Version") && !string.IsNullOrEmpty(innerNode.InnerText))
                        {
                            // For example, "2.5a.1" splits into ["2","5a","1"], while a value with
                            // no dot gives one entry and is skipped.
                            string[] versionArray = innerNode.InnerText.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                            // Version attribute in the xml data has the scheme   major.minor.rev
                            if (versionArray.Length > 1)
                            {
                                string majorVersion = versionArray[0];
                                string minorVersion = versionArray[1];
                                int mainVerIndex = -1;
                                // int.TryParse writes 0 to its out argument when parsing fails, so
                                // the -1 start values are replaced even for text that is not a
                                // number.
                                int.TryParse(majorVersion, out mainVerIndex);
                                int minorVerIndex = -1;
                                // For example, "5a" becomes "5". A plain "5" becomes an empty
                                // string, which fails to parse and so leaves minorVerIndex at 0.
                                minorVersion = minorVersion.Substring(0, minorVersion.Length - 1); // Remove the revision letter.
                                int.TryParse(minorVersion, out minorVerIndex);

                                // Corporate needs major version 1 or higher. Windows default login
                                // uses the token interface; any other login uses the credential
                                // interface.
                                // The management server this client logs in to is Corporate in 135's server types.
                                if (serverType == VideoOS.Shared.ServerAPI.ServerTypes.Corporate)
                                {
                                    // continue moves on to the next sibling node instead of
                                    // returning, so a later Version node can still qualify. For
                                    // example, "0.9a" is skipped here.
                                    if (mainVerIndex < 1 || minorVerIndex < 0)
                                        continue;

                                    if (authType == VideoOS.RemoteClient.Common.Login.AuthenticationType.WindowsDefault)
                                    {
                                        return ServiceType.MapServiceToken;
                                    }
                                    else
                                    {
                                        return ServiceType.MapServiceCredential;
                                    }
                                }
                                // (Another version's separate Enterprise server type, which needed version 2, stands nowhere
                                // in 135's server types: every other type takes the token interface.)
                                else
                                {
                                    // Non-Corporate servers get the token type as soon as a
                                    // Version with at least two parts is found, whatever the
                                    // parsed numbers are.
                                    return ServiceType.MapServiceToken;
                                }
                            }
                        }
                    }
                }
            return ServiceType.MapService;
            }
            catch (Exception)
            {
                return ServiceType.MapService;
            }
        }
        #endregion

        /// <summary>
        /// Initializes the communication with the map server.
        /// </summary>
        internal bool Init(IControllerManager controllerManager, Guid serverId, ref bool noServerInfo)
        {
            try
            {
                // If any link in this chain is null, or no registration exists, the method returns
                // false without logging and without a message box.
                if (controllerManager != null && controllerManager.ApplicationController != null && controllerManager.ApplicationController.SystemInformation != null && controllerManager.ApplicationController.SystemInformation.ServerConfiguration != null)
                {
                    VideoOS.Shared.ServerAPI.IServerConfiguration svrConf = controllerManager.ApplicationController.SystemInformation.ServerConfiguration;
                    ReadOnlyCollection<VideoOS.Shared.ServerAPI.ServiceRegistration> srvRegs = svrConf.GetServiceRegistrations(serverId, Constants.ServiceTypeMapService);
                    // When several registrations come back, only the first is used.
                    if (srvRegs.Count > 0)
                    {
                        VideoOS.Shared.ServerAPI.ServiceRegistration srvRegReturn = srvRegs[0];
                        if (!string.IsNullOrEmpty(srvRegReturn.ServiceData))
                        {
                            _serviceType = IsServerRunningNewInterface(srvRegReturn.ServiceData, //check whether server is running newer MapService
                                                                          controllerManager);
                        }

                        // A MapServerURI entry in the application config takes precedence over the
                        // URIs in the registration.
                        _serverAddress = ConfigurationManager.AppSettings["MapServerURI"];
                        if (string.IsNullOrEmpty(_serverAddress))
                        {
                            if (srvRegReturn.URIs.Count > 0)
                            {
                                _serverAddress = srvRegReturn.URIs[0];
                            }
                        }
                        if (!string.IsNullOrEmpty(_serverAddress))
                        {
                            // Ensures a trailing slash: an address "X" becomes "X/", and one
                            // already ending in "/" is left unchanged.
                            if (!_serverAddress.EndsWith("/", StringComparison.OrdinalIgnoreCase)) //append "/" to serveradress
                            {
                                _serverAddress += "/";
                            }
                            // The three cases match the three values IsServerRunningNewInterface
                            // can return.
                            switch (_serviceType)
                            {
                                case ServiceType.MapService:
                                    _service = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Services.MapService();
                                    break;
                                case ServiceType.MapServiceCredential:
                                    _service = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Services.MapCredentials();
                                    break;
                                case ServiceType.MapServiceToken:
                                    _service = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Services.MapToken();
                                    break;
                            }
                            _service.Init(_serverAddress, controllerManager, serverId, _olderConverter);
                            // Clearing the flag on success means a later failure will show the
                            // message box again.
                            noServerInfo = false;
                            return true;
                        }
                        else
                        {
                            VideoOS.Diagnostics.Logging.LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: No address for the server could be found.");
                            // The caller holds this flag across Init calls, so the box appears
                            // once per run of failures, while the error is logged on every call.
                            if (!noServerInfo)
                            {
                                noServerInfo = true;//only show this message box once
                                VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, Strings.Error_Communication_NoServerInfo, Strings.Error_Communication_Title, WpfMessageBoxButton.OK, VideoOS.Common.Definition.WpfMessageBoxImage.Information);
                            }
                        }
                    }
                }
            }
            catch (ConfigurationErrorsException)
            {
                Diagnostics.Logging.LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: The address of the server could not be read from the config file.");
            }
            catch (InvalidOperationException)
            {
                Diagnostics.Logging.LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: The connection to the server could not be opened.");
            }
            catch (UriFormatException)
            {
                Diagnostics.Logging.LogManager.GetLogger(Constants.LogClientLogName).LogError(string.Format("Camera Navigator: The address of the server is invalid: {0}", _serverAddress));
            }
            catch (ServerTooBusyException)
            {
                Diagnostics.Logging.LogManager.GetLogger(Constants.LogClientLogName).LogError(string.Format("Camera Navigator: The address of the server could not be obtained.", _serverAddress));
            }
            catch (TimeoutException exc)
            {
                Diagnostics.Logging.LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: The connection timed out with this message: " + exc.Message);
            }
            catch (EndpointNotFoundException exc)
            {
                Diagnostics.Logging.LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: No endpoint was found. This was the message: " + exc.Message);
            }
            catch (CommunicationException exc)
            {
                // ServerTooBusyException and EndpointNotFoundException derive from
                // CommunicationException, so their handlers must stay above this one. C# rejects a
                // general catch placed before a more specific one.
                Diagnostics.Logging.LogManager.GetLogger(Constants.LogClientLogName).LogError("Camera Navigator: An address could not be retrieved from the server this is most likely due to the fact that no network connection was available to the server. This was the error message: " + exc.Message);
            }
            // Reached after every logged exception and on every path that did not build a service
            // client.
            return false;
        }

        #region MapService calls implementation with conversion added for backward compatibility

        /// <summary>
        /// Let's the MapService know that the communication has finished initializing.
        /// </summary>
        internal void CommunicationReady()
        {
            // Before Init has succeeded once, _service is null, and this and every forwarding
            // method below throw NullReferenceException.
            _service.CommunicationReady();
        }

        /// <summary>
        /// Closes the service.
        /// </summary>
        internal void Close()
        {
            // Close does not clear _service, so Init has to run again to build a new client.
            _service.Close();
        }

        // Public Methods
        internal VisualElement GetObject(GetObject getObject)
        {
            // Each query hands its request object to the client unchanged and returns the client's
            // result as it is.
            return _service.GetObject(getObject);
        }

        internal TypeForTree[] GetAllObjectsOfType(GetAllObjectsOfType getAllObjectsOfType)
        {
            return _service.GetAllObjectsOfType(getAllObjectsOfType);
        }

        internal VisualElement[] GetAllObjectsOnVisualElement(OnVisualElementObject onVisualElementObject)
        {
            return _service.GetAllObjectsOnVisualElement(onVisualElementObject);
        }

        internal TypeID[] GetAllObjectIdsOnVisualElement(GetAllObjectIDsOnVisualElement getAllObjectIDsOnVisualElement)
        {
            return _service.GetAllObjectIdsOnVisualElement(getAllObjectIDsOnVisualElement);
        }

        internal VisualElement[] GetObjectsWithinGPSArea(GetObjectsWithinGPSArea getObjectsWithinGpsArea)
        {
            return _service.GetObjectsWithinGPSArea(getObjectsWithinGpsArea);
        }
        #endregion
    }
}
