/*
 * Looks up a single account through a WCF SecurityService client and converts the first match into
 * a UserId. ReadIdentity builds a new client for each attempt with CreateSecurityServiceClient and
 * makes at most three attempts. It always closes or aborts that client. Matching identity types
 * are mapped one-to-one onto UserIdType, and no match yields null. Instances keep only the
 * address, port and credentials, so calls share no connection.
 */
using System;
using System.Security.Principal;
using System.Net;
using System.ServiceModel;
using System.Globalization;
using VideoOS.EventServer.Authentication.Data;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.EventServer.Authentication
{
    public class VMOSecurity
    {
        private string _serverAddress;
        private int _serverPort;
        private NetworkCredential _networkCredentials;
        /// <summary>
        /// Total attempts, not retries, so at most three calls are made.
        /// </summary>
        private readonly int _maxTryCount = 3;
        /// <summary>
        /// Starting per-operation timeout in ms. It is also used, unchanged, as the
        /// reliable-session inactivity timeout.
        /// </summary>
        private readonly int _bindingTimeout = 10000;

        public VMOSecurity(NetworkCredential networkCredentials, string serverAddress, int serverPort)
        {
            _serverAddress = serverAddress;
            _serverPort = serverPort;
            _networkCredentials = networkCredentials;
        }

        /// <summary>
        /// The endpoint is plain http on the stored host and port, at
        /// /ManagementServer/SecurityService.svc, with an SPN identity of host/localhost. The
        /// stored Windows credentials are attached to the client.
        /// </summary>
        private SecurityServiceClient CreateSecurityServiceClient(int timeout)
        {
            // server endpoint
            EndpointAddress endpoint = new EndpointAddress(
                new Uri(string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/ManagementServer/SecurityService.svc", 
                                _serverAddress,
                                _serverPort)),
                EndpointIdentity.CreateSpnIdentity("host/localhost"));
            // Basics HttpBinding
            System.ServiceModel.WSHttpBinding wsHttpBinding = new System.ServiceModel.WSHttpBinding();
            // Open, send, receive and close all use the timeout passed in, which ReadIdentity
            // doubles after each TimeoutException.
            wsHttpBinding.CloseTimeout = TimeSpan.FromMilliseconds(timeout);
            wsHttpBinding.OpenTimeout = TimeSpan.FromMilliseconds(timeout);
            wsHttpBinding.ReceiveTimeout = TimeSpan.FromMilliseconds(timeout);
            wsHttpBinding.SendTimeout = TimeSpan.FromMilliseconds(timeout);
            // Uses _bindingTimeout rather than the argument, so this stays at 10,000 ms across
            // retries.
            wsHttpBinding.ReliableSession.InactivityTimeout = TimeSpan.FromMilliseconds(_bindingTimeout);

            var client = new SecurityServiceClient(wsHttpBinding, endpoint);
            client.ClientCredentials.Windows.ClientCredential = _networkCredentials;

            return client;
        }

        /// <summary>
        /// Searches by account name with membership expanded. Example: three timeouts in a row run
        /// with 10,000, 20,000 and 40,000 ms, and the third TimeoutException is rethrown to the
        /// caller.
        /// </summary>
        public UserId ReadIdentity(string userName)
        {
            // Get token from service
            int tryCount = 0;
            int timeout = _bindingTimeout;

            Identity[] identities = null;
            while (tryCount < _maxTryCount)
            {
                try
                {
                    SecurityServiceClient client = CreateSecurityServiceClient(timeout);

                    try
                    {
                        client.Open();
                        identities = client.ReadIdentities(SearchFactor.AccountName, new string[] {userName}, QueryMembership.Expanded);
                    }
                    finally
                    {
                        // Always try to close client ...
                        try
                        {
                            // Close is attempted only in the Opened or Created state, and any
                            // other state, such as Faulted, is aborted. Errors during this cleanup
                            // are swallowed, so they do not replace an exception from
                            // ReadIdentities.
                            if (client.State == CommunicationState.Opened || client.State == CommunicationState.Created)
                            {
                                client.Close();
                            }
                            else
                            {
                                client.Abort();
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                    // Reached only after a successful call, and ends the retry loop.
                    break;
                }   
                catch(EndpointNotFoundException)
                {
                    // An unreachable endpoint is rethrown immediately with no retry. Its catch
                    // sits ahead of catch (Exception), which would otherwise count it as a
                    // retryable failure.
                    throw;
                }
                catch(TimeoutException exTimeout)
                {
                    tryCount++;
                    if (tryCount == _maxTryCount)
                    {
                        throw;
                    }
                    else
                    {
                        // Only timeouts double the timeout for the next attempt.
                        timeout *= 2;
                        string message = exTimeout.Message;
                        // The inner exception's message is preferred for the log when there is
                        // one.
                        if (exTimeout.InnerException != null)
                            message = exTimeout.InnerException.Message;
                        if (VideoOS.Platform.EnvironmentManager.Instance != null)
                            VideoOS.Platform.EnvironmentManager.Instance.Log(true, "WMOSecurityComm", String.Format(CultureInfo.InvariantCulture, "Error reading user identity attempt #{0}, with error: {1}", tryCount, message));
                    }
                }
                catch (Exception exError)
                {  
                    // Other errors are retried with an unchanged timeout. On the third failure the
                    // original exception is rethrown.
                    tryCount++;
                    if (tryCount == _maxTryCount)
                    {
                        throw;
                    }
                    else
                    {
                        string message = exError.Message;
                        if (exError.InnerException != null)
                            message = exError.InnerException.Message;
                        if (VideoOS.Platform.EnvironmentManager.Instance != null)
                            VideoOS.Platform.EnvironmentManager.Instance.Log(true, "WMOSecurityComm", String.Format(CultureInfo.InvariantCulture, "Error reading user identity attempt #{0}, with error: {1}", tryCount, message));
                    }
                }
            }

            Identity identity = null;
            // When several identities match, only the first is used.
            if (identities != null && identities.Length > 0)
            {
                identity = identities[0];
            }
            if (identity != null)
            {
                UserIdType type;
                // IdentityType values not listed here map to UnknownIdentityType.
                switch (identity.Type)
                {
                    case VideoOS.Management.Common.IdentityType.InvalidIdentity:
                        type = VideoOS.EventServer.Authentication.Data.UserIdType.InvalidIdentity;
                        break;
                    case VideoOS.Management.Common.IdentityType.Role:
                        type = VideoOS.EventServer.Authentication.Data.UserIdType.Role;
                        break;
                    case VideoOS.Management.Common.IdentityType.UnknownIdentityType:
                        type = VideoOS.EventServer.Authentication.Data.UserIdType.UnknownIdentityType;
                        break;
                    case VideoOS.Management.Common.IdentityType.WindowsGroup:
                       // A Windows group is mapped to WindowsGroup.
                       type = VideoOS.EventServer.Authentication.Data.UserIdType.WindowsGroup;
                        break;
                    case VideoOS.Management.Common.IdentityType.WindowsUser:
                        type = VideoOS.EventServer.Authentication.Data.UserIdType.WindowsUser;
                        break;
                    default:
                        type = VideoOS.EventServer.Authentication.Data.UserIdType.UnknownIdentityType;
                        break;
                }
                // The name is built as Domain/AccountName with a forward slash, and
                // VmoTokenValidation later overwrites it. Guid is always Guid.Empty here.
                return new UserId(identity.Domain + "/" + identity.AccountName, 
                                  identity.Sid, 
                                  "", 
                                  identity.Deleted, 
                                  identity.Description, 
                                  identity.DisplayName, 
                                  identity.DistinguishedName, 
                                  identity.MemberOf, 
                                  identity.Members, 
                                  type,
                                  Guid.Empty);
            }
            return null;
        }
    }
}
