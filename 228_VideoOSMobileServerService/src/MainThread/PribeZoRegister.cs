/*
 * Keeps this mobile server's entry in the DRARIVEL server's service registry in step with its
 * current settings. RegisterMobileService builds the current ServerData and looks among the
 * registered mobile services for an entry with the XpmoInstance GUID. Through
 * RegUnregMobileService it then removes a differing entry and registers the current data, or does
 * nothing when they are equal. LoginData.ServerFqid must already be set, as
 * PribeZoWrapper.ServerLogIn does, because both the lookup and the registration use its ServerId.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Xml.Serialization;
using VideoOS.Mobile.Encryption;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.SDK.Server.Registration;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.Server.Service.MainThread
{
    //  Services registration in the DRARIVEL Server.
    internal class PribeZoRegister
    {
        private const string SystemInfoKey = "<SYSTEM_INFO_KEY_PLACEHOLDER>";
        /// <summary>
        /// One serializer is reused both for reading registered ServerData and for writing the
        /// current data as XML.
        /// </summary>
        private readonly XmlSerializer _xmlSerializer = new XmlSerializer(typeof (ServerData));

        public PribeZoRegister(LoginData data)
        {
            LoginData = data;
        }

        //mobile server's login data
        public LoginData LoginData { get; private set; }

        public void RegisterMobileService()
        {
            try
            {
                bool bUnregister = false;
                // These defaults mean register without unregistering, which is the case when no
                // entry carries this instance GUID.
                bool bRegister = true;

                //get actual server data
                ServerData actualServerData = GetServerData();

                //get actual server
                ServerId serverId = LoginData.ServerFqid.ServerId;
                var netCredential = new NetworkCredential(LoginData.Username, LoginData.Password);

                //found all registered mobile services within the server
                List<VideoOS.Platform.Configuration.ServiceURIInfo> registeredMobileServices =
                    VideoOS.Platform.Util.ServiceUtil.GetRegisteredServiceUriInfo(
                        VideoOS.Mobile.SDK.Server.Constants.MobileServiceType, serverId, netCredential);

                foreach (VideoOS.Platform.Configuration.ServiceURIInfo _serviceURIInfo in registeredMobileServices)
                {
                    // Entries are matched by instance GUID only, so entries of other mobile
                    // servers on the same system are left alone.
                    if (_serviceURIInfo.Instance == LoginData.XpmoInstance)
                    {
                        //service is already registered

                        //get regisstered server data
                        var registeredServerData = ServerData.FromXml(_serviceURIInfo.ServiceData, _xmlSerializer);
                        // When ServerData.Equals reports a difference, the stored entry is removed
                        // and registered again with the current data.
                        if (actualServerData.Equals(registeredServerData) == false)
                        {
                            //registered service has different data then actual service
                            bUnregister = true;
                        }
                        else
                        {
                            //registered service is same as actual service - no action needed
                            bRegister = false;
                        }
                        // Only the first entry with this GUID is examined.
                        break;
                    }
                }
                //modify mobile server service's actual registration
                RegUnregMobileService(bUnregister, bRegister, actualServerData);
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Log.Log.Error("MainThread.RegisterMobileService()", ex.Message);
            }
        }

        public void UnregisterMobileService()
        {
            try
            {
                //unregister mobile server service
                RegUnregMobileService(true, false, null);
            }
            catch (Exception ex)
            {
                VideoOS.Mobile.Log.Log.Error("MainThread.UnregisterMobileService()", ex.Message);
            }
        }

        #region Internal functions

        //used when submitting server data are changed
        private void RegUnregMobileService(bool unregister, bool register, ServerData serverData)
        {
            Guid guid = LoginData.XpmoInstance; //NOTE: it is important to use the same service GUID as old server version to register mobile servers!
            ServerId serverId = LoginData.ServerFqid.ServerId;
            var netCredential = new NetworkCredential(LoginData.Username, LoginData.Password);

            // Unregister runs before register, both under the same GUID. If registering then
            // throws, the exception reaches the caller's catch and the old entry is already gone.
            if (unregister)
            {
                //unregister mobile server service
                VideoOS.Platform.Util.ServiceUtil.UnRegisterServiceUri(serverId, guid, netCredential);
            }

            if (register)
            {
                //register mobile server service with new server date
                string strActualData = serverData.ToXml(_xmlSerializer);
                VideoOS.Platform.Util.ServiceUtil.RegisterServiceUri(VideoOS.Mobile.SDK.Server.Constants.MobileServiceType,
                                                                     serverId, guid, netCredential, (GetServerUri()),
                                                                     Environment.MachineName, "Mobile Server Service",
                                                                     strActualData);
            }
        }

        /// <summary>
        /// Create server uri.
        /// </summary>
        /// <returns>Mobile server uri</returns>
        public static Uri GetServerUri()
        {
            var serverUri = new StringBuilder();
            serverUri.Append("http://");
            serverUri.Append(Environment.MachineName);
            serverUri.Append(":");
            serverUri.Append(InternalConfig.Config.HttpMetaChannel.Address.Port);
            serverUri.Append("/");
            serverUri.Append("MeltaLioMobile/Communication");

            return new Uri(serverUri.ToString());
        }


        //build server info 
        public static ServerData GetServerData()
        {
            // The PBE instance is keyed with the UTF-8 bytes of SystemInfoKey. It encrypts the
            // system-info user name and password before they go into the registered data.
            var pbe = new PBE(Encoding.UTF8.GetBytes(SystemInfoKey));

            // This object is both what gets registered and what RegisterMobileService compares
            // against the stored entry.
            var serverData = new ServerData()
            {
                ComputerName = Environment.MachineName,
                HttpPort = InternalConfig.Config.HttpMetaChannel.Address.Port,
                HttpSecurePort = InternalConfig.Config.HttpSecureMetaChannel.Address.Port,
                ServerVersion = VideoOS.Mobile.SDK.Version.Constants.ServerVersion,
                S = pbe.GetEncryptedValue(InternalConfig.Config.SystemInfoUserName),
                T = pbe.GetEncryptedValue(InternalConfig.Config.SystemInfoPassword)
            };
            return serverData;
        }

        #endregion //
    }
}
