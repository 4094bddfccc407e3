/*
 * Talks to the management server's Configuration API over WCF in order to list alarm definition
 * names. Callers set the address, port, BasicUser flag and credentials, then call Initialize,
 * which builds a channel through InitializeClientProxy and reads the root item to set Connected.
 * GetItem and GetChildItems rebuild the channel and retry once when a call fails.
 * GetAlarmDefinitions reads the root item, checks its Version property and returns the display
 * names found under the AlarmDefinitionFolder child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Xml;
using VideoOS.ConfigurationAPI;
using VideoOS.Platform.Util;

namespace VideoOS.CustomDevelopment.AlarmMatrix.Common
{
    public class ConfigAPIClient
    {
        public string ServerAddress { get; set; }
        public int Serverport { get; set; }
        public bool BasicUser { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool Connected { get; set; }

        private IConfigurationService _client;

        /// <summary>
        /// Basic users get a BasicHttpBinding that requires HTTPS transport with Basic credentials;
        /// all others get a WSHttpBinding with Windows message credentials. Both raise the size
        /// limits to int.MaxValue so that large configuration replies are accepted.
        /// </summary>
        internal static Binding GetBinding(bool IsBasic)
        {
            var _maxint = int.MaxValue;

            if (IsBasic)
            {
                var basicBinding = new BasicHttpBinding
                {
                    MaxBufferPoolSize = _maxint,
                    MaxReceivedMessageSize = _maxint,
                    MaxBufferSize = _maxint,
                    Namespace = "VideoOS.ConfigurationAPI",
                    ReaderQuotas = { MaxStringContentLength = _maxint },
                    Security =
                    {
                        Mode = BasicHttpSecurityMode.Transport,
                        Transport = { ClientCredentialType = HttpClientCredentialType.Basic }
                    }
                };
                return basicBinding;
            }
            else
            {
                var wsBinding = new WSHttpBinding();
                wsBinding.MaxBufferPoolSize = _maxint;
                wsBinding.MaxReceivedMessageSize = _maxint;
                wsBinding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
                wsBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                wsBinding.ReaderQuotas.MaxStringContentLength = _maxint;

                return wsBinding;
            }

        }

        internal void InitializeClientProxy()
        {
            try
            {
                string ConfigurationPath = @"ManagementServer/ConfigurationApiService.svc";
                var address = ServerAddress + ":" + Serverport;

                // Port 0, or port 80 for a basic user, drops the port from the address; for
                // example, "srv" with port 8080 gives "srv:8080", while port 0 gives just "srv".
                if ((Serverport == 0) || ((BasicUser == true) && (Serverport == 80)))
                {
                    address = ServerAddress;
                }

                var scheme = BasicUser ? "https" : "http";
                var configurationUri = new UriBuilder(String.Format("{0}://{1}/{2}", scheme, address, ConfigurationPath)).Uri;
                // The endpoint identity is a service principal name derived from the URI, which
                // Windows authentication uses to identify the server.
                var identity = EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(configurationUri));
                var endpoint = new EndpointAddress(configurationUri, identity);

                var _channelFactory = new ChannelFactory<IConfigurationService>(GetBinding(BasicUser), endpoint);
                if (BasicUser)
                {
                    // Basic users are sent with a "[BASIC]\" prefix on the user name.
                    _channelFactory.Credentials.UserName.UserName = @"[BASIC]\"+Username;
                    _channelFactory.Credentials.UserName.Password = Password;
                }
                else
                {
                    _channelFactory.Credentials.Windows.ClientCredential.UserName = Username;
                    _channelFactory.Credentials.Windows.ClientCredential.Password = Password;
                }


                // Creating the channel does not contact the server, so Connected stays false until
                // Initialize makes its first call.
                _client = _channelFactory.CreateChannel();

                // This callback applies to the whole process and covers every HTTPS connection in
                // it; it accepts a certificate only when there are no policy errors.
                ServicePointManager.ServerCertificateValidationCallback = delegate(object sender,
                    X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
                {
                    return sslPolicyErrors == SslPolicyErrors.None;
                };
                Connected = false;
            }
            catch (EndpointNotFoundException)
            {
            }
        }

        public void Initialize()
        {
            try
            {

                InitializeClientProxy();

                // Reading the root item serves as the connection check; any failure clears
                // Connected and rethrows to the caller.
                _client.GetItem("/");
                Connected = true;

           }
           catch (Exception ex)
            {
                Connected = false;
                throw;
            }
        }

        /// <summary>
        /// Retries once after rebuilding the channel, and a second failure propagates to the
        /// caller. Connected is not updated here.
        /// </summary>
        internal ConfigurationItem GetItem(string path)
        {
            try
            {
                return _client.GetItem(path);
            }
            catch (Exception ex)
            {
                InitializeClientProxy();
                try
                {
                    return _client.GetItem(path);
                }
                catch (Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike GetItem, a second failure returns an empty array instead of throwing.
        /// </summary>
        internal ConfigurationItem[] GetChildItems(string path)
        {
            try
            {
                return _client.GetChildItems(path);
            }
            catch (Exception ex)
            {
                InitializeClientProxy();
                try
                {
                    return _client.GetChildItems(path);
                }
                catch (Exception e)
                {
                    return new ConfigurationItem[0];
                }
            }
        }

        public List<string> GetAlarmDefinitions()
        {

            // This call sits outside the try, so a failure to read the root propagates to the
            // caller; the child fetches below use _client directly, without the retry.
            ConfigurationItem c = GetItem("/");
            if (!c.ChildrenFilled)
            { 
                c.Children= _client.GetChildItems(c.Path);
                c.ChildrenFilled = true;
            }
            try
            {
                // A missing Version property or a missing folder throws inside the try and yields
                // null. For example, "12.1" fails the version check, while "12.2" or "13.0" passes
                // it.
                var Version = new Version(c.Properties.First(p => p.Key == "Version").Value);

                //Need 12.2 or larger
                if (Version!=null && ((Version.Major == 12 && Version.Minor >= 2) || Version.Major > 12))
                {
                    //Look for Site->AlarmDefinitionFolder
                    ConfigurationItem Folder = c.Children.First(itm => itm.ItemType == "AlarmDefinitionFolder");
                    if (!Folder.ChildrenFilled)
                    {
                        Folder.Children = _client.GetChildItems(Folder.Path);
                        Folder.ChildrenFilled = true;
                    }

                    List<string> AlarmDefinitionNames = new List<string>();
                    foreach (var alarm in Folder.Children)
                     {
                        AlarmDefinitionNames.Add(alarm.DisplayName);
                     }

                     return AlarmDefinitionNames;
                }
             }
            catch
            {

            }

            return null;
        }
    }
}
