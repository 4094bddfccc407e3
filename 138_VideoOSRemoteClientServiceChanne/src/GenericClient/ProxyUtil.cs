/*
 * Builds endpoint addresses for the three service-channel managers and creates their proxies for a
 * given GenericClient. Each Get...Proxy call reads the client's communication settings and fails
 * if the base URL is empty. It then appends the manager's file name to the base path, with a
 * scheme and a name suffix chosen by the authentication type. Small helpers also check credentials
 * for null and split a backslash-qualified user name into domain and name.
 */
using System;
using System.Globalization;
using System.Security;
using VideoOS.WebService.Common;
using VideoOS.SCH.Base;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient 
{
    internal sealed class ProxyUtil
    {
        /// <summary>
        /// The {0} slot receives "OAuth" for the OAuth authentication types and an empty string for
        /// the legacy ones.
        /// </summary>
        private const string SCHMessageWatchManagerPath = "SCHMessageWatchManager{0}.1.svc";
        private const string SCHMessageCreatorManagerPath = "SCHMessageCreatorManager{0}.1.svc";
        private const string SCHOperationInfoManagerPath = "SCHOperationInfoManager{0}.1.svc";
        private const string OAuthPath   = "OAuth";

        public static SCHMessageWatchManagerProxy GetMessageWatchManagerProxy(GenericClient genericClient)
        {
            CommunicationSettings commSetting = GetCommunicationSettings(genericClient);
            Uri endpointUri = CreateEndpointUri(genericClient.ServerAuthenticationType, commSetting.ServiceChannelBaseUrl, SCHMessageWatchManagerPath);

            return SCHMessageWatchManagerProxy.CreateSchMessageWatchManagerProxy(genericClient, endpointUri);
        }

        public static SCHMessageCreatorManagerProxy GetMessageCreatorManagerProxy(GenericClient genericClient)
        {
            CommunicationSettings commSetting = GetCommunicationSettings(genericClient);
            Uri endpointUri = CreateEndpointUri(genericClient.ServerAuthenticationType, commSetting.ServiceChannelBaseUrl, SCHMessageCreatorManagerPath);

            return SCHMessageCreatorManagerProxy.CreateSchMessageCreatorManagerProxy(genericClient, endpointUri);
        }

        public static SCHOperationInfoManagerProxy GetOpInfoManagerProxy(GenericClient genericClient)
        {
            CommunicationSettings commSetting = GetCommunicationSettings(genericClient);
            Uri endpointUri = CreateEndpointUri(genericClient.ServerAuthenticationType, commSetting.ServiceChannelBaseUrl, SCHOperationInfoManagerPath);

            return SCHOperationInfoManagerProxy.CreateSchOperationInfoManagerProxy(genericClient, endpointUri);
        }

        /// <summary>
        /// A user name that is only whitespace is rejected as well; both checks throw
        /// ArgumentNullException naming the parameter at fault.
        /// </summary>
        public static void VerifyUserNameAndPasswordNotNull(string userName, SecureString password)
        {
            if (string.IsNullOrWhiteSpace(userName))
            {
                throw new ArgumentNullException(nameof(userName));
            }
            if (password == null)
            {
                throw new ArgumentNullException(nameof(password));
            }
        }

        public static string GetDomainFromUserName(string userName)
        {
            string[] domainAndName = userName.Split('\\');
            if (domainAndName.Length == 1)
            {
                return Environment.MachineName;
            }
            return domainAndName[0];
        }

        public static string GetNameFromUserName(string userName)
        {
            string[] domainAndName = userName.Split('\\');
            if (domainAndName.Length == 1)
            {
                return userName;
            }
            return domainAndName[1];
        }

        /// <summary>
        /// Only null and empty are rejected here; a malformed URL gets through and fails later in
        /// CreateEndpointUri's Uri constructor with UriFormatException.
        /// </summary>
        private static CommunicationSettings GetCommunicationSettings(GenericClient genericClient)
        {
            CommunicationSettings commSetting = genericClient.CommSettings;
            if(string.IsNullOrEmpty(commSetting.ServiceChannelBaseUrl))
            {
                string error = "ServiceChannelBaseUrl cannot be null or empty when calling the service.";
                throw new ServiceChannelException(error);
            }

            return commSetting;
        }

        /// <summary>
        /// The formatted file name is appended to the existing path with no separator, so the base
        /// path should end in a slash. Example: a base path of /sch/ with OAuthSecure and the watch
        /// manager path becomes /sch/SCHMessageWatchManagerOAuth.1.svc with scheme https. With
        /// LegacyWindows the same base becomes /sch/SCHMessageWatchManager.1.svc with scheme http.
        /// </summary>
        private static Uri CreateEndpointUri(ServerAuthentication authenticationType, string serverUri, string path)
        {
            UriBuilder endpoint = new UriBuilder(new Uri(serverUri));

            // The scheme of the configured base URL is overwritten in every case, so only the
            // authentication type decides between http and https.
            switch (authenticationType)
            {
                case ServerAuthentication.OAuthSecure:
                    endpoint.Path += string.Format(CultureInfo.InvariantCulture, path, OAuthPath);
                    endpoint.Scheme = Uri.UriSchemeHttps;
                    break;
                case ServerAuthentication.OAuthUnsecure:
                    endpoint.Path += string.Format(CultureInfo.InvariantCulture, path, OAuthPath);
                    endpoint.Scheme = Uri.UriSchemeHttp;
                    break;
                case ServerAuthentication.LegacyWindows:
                case ServerAuthentication.LegacyWindowsCurrentUser:
                    endpoint.Path += string.Format(CultureInfo.InvariantCulture, path, string.Empty);
                    endpoint.Scheme = Uri.UriSchemeHttp;
                    break;
                case ServerAuthentication.LegacyBasic:
                    endpoint.Path += string.Format(CultureInfo.InvariantCulture, path, string.Empty);
                    endpoint.Scheme = Uri.UriSchemeHttps;
                    break;
                // Any other authentication value stops here, before a proxy is created.
                default:
                    throw new InvalidOperationException("Authentication type not supported.");
            }
            return endpoint.Uri;
        }
    }
}
