/*
 * Calls management server WCF services on another site to read its version or server information,
 * or to check whether an account is an administrator there. Each call uses WSHttpBinding with
 * Windows message credentials and an SPN identity taken from the physical service URI. It first
 * sends straight to siteUri plus the service path. If that endpoint is not found, it retries with
 * a fixed urn as the logical address, and ClientViaBehavior routes the message to the same
 * physical URI. Failures of the service calls give null or false instead of throwing.
 * CheckIfMasterSiteHasHomeSiteAsSlave instead goes through the site connector and throws when the
 * master cannot be reached or does not list the home site.
 */
using System;
using System.Linq;
using System.Management;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;
using System.Runtime.CompilerServices;
using System.Globalization;
using VideoOS.Management.VmoClient;
using VideoOS.IdentityServer.Common.Client;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Sites Utilities class, a wrapper for all extra logic frequently use
    /// </summary>
    internal sealed class SitesUtil
    {
        /// <summary>
        /// Queries the server version of the target site, first on the direct address and,
        /// if the endpoint is not found, through a via address.
        /// </summary>
        /// <param name="siteUri">Uri points to target site's server service endpoint</param>
        /// <returns>Server version or null</returns>
        public static Version GetServerVersionFromSite(Uri siteUri)
        {
            // Stays null unless one of the two remote calls succeeds, so callers get null for a
            // null uri or a failed call.
            Version result = null;
            ChannelFactory<IServerService> channelFactory = null;

            // The finally closes whichever channel factory was assigned last.
            try
            {
                // A null uri returns before any network work, and the finally then sees a null
                // factory.
                if (siteUri == null)
                {
                    return result;
                }

                // With Windows message credentials, the client authenticates as the Windows
                // identity of the current security context.
                WSHttpBinding httpBinding = new WSHttpBinding();
                httpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                NetworkCredential credential = (NetworkCredential)CredentialCache.DefaultCredentials;

                Uri finalUri = new UriBuilder(new Uri(siteUri, "ManagementServer/ServerService.svc").OriginalString).Uri;
                Uri viaUri = new Uri("urn:videoos:management:server:serverservice");
                // The SPN comes from the physical URI and is reused in the fallback, so both
                // attempts authenticate against the same host.
                string currentSpn = SpnFactory.GetSpn(finalUri);

                // Records the first attempt's failure. Only an EndpointNotFoundException leads to
                // the fallback; any other error leaves result null.
                Exception ex = null;
                try
                {
                    EndpointAddress endpointAddress = new EndpointAddress(finalUri, EndpointIdentity.CreateSpnIdentity(currentSpn));
                    channelFactory = new ChannelFactory<IServerService>(httpBinding, endpointAddress);
                    channelFactory.Credentials.Windows.ClientCredential = credential;
                    channelFactory.Credentials.SupportInteractive = false;

                    // GetServerVersion is the remote call. The proxy is not closed here; closing
                    // the factory in the finally closes the channels it created.
                    result = channelFactory.CreateChannel().GetServerVersion();
                }
                catch (Exception exception)
                {
                    // The exception is kept only to choose the fallback and is never rethrown.
                    ex = exception;
                }

                if (ex is EndpointNotFoundException)
                {
                    ex = null;
                    try
                    {
                        EndpointAddress endpointAddressWithVia = new EndpointAddress(viaUri, EndpointIdentity.CreateSpnIdentity(currentSpn));
                        // Reassigning the factory means the finally closes this second factory.
                        channelFactory = new ChannelFactory<IServerService>(httpBinding, endpointAddressWithVia);
                        // The message carries viaUri as its To address, while the transport
                        // physically sends it to finalUri.
                        channelFactory.Endpoint.Behaviors.Add(new ClientViaBehavior(finalUri));
                        channelFactory.Credentials.Windows.ClientCredential = credential;
                        channelFactory.Credentials.SupportInteractive = false;

                        result = channelFactory.CreateChannel().GetServerVersion();
                        // Returning from inside the try still runs the finally that closes the
                        // factory.
                        return result;
                    }
                    catch (Exception exception)
                    {
                        // A failed fallback is swallowed too, so the method returns null.
                        ex = exception;
                    }
                }
            }
            finally
            {
                // Close throws if the factory is faulted, for example after a failed call. Abort
                // then tears it down without throwing, so cleanup never replaces the method's
                // result.
                if (channelFactory != null)
                {
                    try
                    {
                        channelFactory.Close();
                    }
                    catch (Exception)
                    {
                        channelFactory.Abort();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Follows the same direct-then-via flow as GetServerVersionFromSite, but calls
        /// GetServerInformation. It returns null for a null uri or when both attempts fail.
        /// </summary>
        public static ServerInformationOld GetServerInformationFromSite(Uri siteUri)
        {
            ServerInformationOld result = null;
            ChannelFactory<IServerService> channelFactory = null;

            try
            {
                if (siteUri == null)
                {
                    return result;
                }

                WSHttpBinding httpBinding = new WSHttpBinding();
                httpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                NetworkCredential credential = (NetworkCredential)CredentialCache.DefaultCredentials;

                // Resolves against siteUri by the same rules as the version query, so both methods
                // reach the same ServerService endpoint.
                Uri finalUri = new UriBuilder(new Uri(siteUri, "ManagementServer/ServerService.svc").OriginalString).Uri;
                Uri viaUri = new Uri("urn:videoos:management:server:serverservice");
                string currentSpn = SpnFactory.GetSpn(finalUri);

                Exception ex = null;
                try
                {
                    EndpointAddress endpointAddress = new EndpointAddress(finalUri, EndpointIdentity.CreateSpnIdentity(currentSpn));
                    channelFactory = new ChannelFactory<IServerService>(httpBinding, endpointAddress);
                    channelFactory.Credentials.Windows.ClientCredential = credential;
                    channelFactory.Credentials.SupportInteractive = false;

                    result = channelFactory.CreateChannel().GetServerInformation();
                }
                catch (Exception exception)
                {
                    ex = exception;
                }

                // Only a missing endpoint triggers the via retry; security or timeout errors end
                // with null.
                if (ex is EndpointNotFoundException)
                {
                    ex = null;
                    try
                    {
                        EndpointAddress endpointAddressWithVia = new EndpointAddress(viaUri, EndpointIdentity.CreateSpnIdentity(currentSpn));
                        channelFactory = new ChannelFactory<IServerService>(httpBinding, endpointAddressWithVia);
                        channelFactory.Endpoint.Behaviors.Add(new ClientViaBehavior(finalUri));
                        channelFactory.Credentials.Windows.ClientCredential = credential;
                        channelFactory.Credentials.SupportInteractive = false;

                        result = channelFactory.CreateChannel().GetServerInformation();
                        return result;
                    }
                    catch (Exception exception)
                    {
                        ex = exception;
                    }
                }
            }
            finally
            {
                if (channelFactory != null)
                {
                    try
                    {
                        channelFactory.Close();
                    }
                    catch (Exception)
                    {
                        channelFactory.Abort();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true if any identity's MemberOf lists the administrator role GUID, or a SID that
        /// is the built-in Administrators SID. An empty array gives false.
        /// </summary>
        private static bool CheckIfIdentitiesAreAdmin(Identity[] identities)
        {
            bool isMemberOfAdmin = false;
            foreach (Identity identity in identities)
            {
                // Null entries are skipped rather than failing the whole check.
                if (identity == null) continue;
                foreach (string identityId in identity.MemberOf)
                {
                    Guid guid;
                    // Entries that parse as GUIDs are compared as role ids, and only other entries
                    // are tried as SIDs.
                    if (Guid.TryParse(identityId, out guid))
                    {
                        if (guid == SecurityManager.AdministratorRoleId)
                        {
                            isMemberOfAdmin = true;
                            // Leaves only the inner loop. The outer loop keeps running, but
                            // nothing resets the flag to false.
                            break;
                        }
                    }
                    else
                    {
                        // Here is for AD SID support
                        try
                        {
                            // Parses SID strings such as "S-1-5-32-544", which IsWellKnown matches
                            // as BuiltinAdministratorsSid. A malformed string throws
                            // ArgumentException, which the catch below absorbs so later entries
                            // are still checked.
                            var sid = new System.Security.Principal.SecurityIdentifier(identityId);
                            if (sid.IsWellKnown(System.Security.Principal.WellKnownSidType.BuiltinAdministratorsSid))
                            {
                                isMemberOfAdmin = true;
                                break;
                            }
                        }
                        catch (ArgumentException)
                        {
                            // do nothing, but continue checking with other identities
                        }
                    }
                }
            }

            return isMemberOfAdmin;
        }

        /// <summary>
        /// throws if master site does not have home site as child. Basically used for push configuration to make sure it is still configured as child i.e. MC did not remove it.
        /// </summary>
        /// <param name="masterSite"></param>
        /// <param name="homeSite"></param>
        internal static void CheckIfMasterSiteHasHomeSiteAsSlave(Site masterSite, Site homeSite)
        {
            // Declared outside the try so the finally can dispose the client whether the check
            // passes or throws.
            IVmoClient masterVmoClient = null;
            try
            {
                string errorMessage = string.Empty;
                // new Guid inside RemoteSite throws if masterSite.Id is not a GUID string, and a
                // malformed address URL also throws before any connection is made.
                RemoteSite remoteSite = new RemoteSite(masterSite.Id, masterSite.Addresses, new ServerVersion(masterSite.Version));
                // The token cache store is disposed when the using block ends, including when an
                // exception is thrown inside it.
                using (var tokenCacheStore = new SiteTokenCacheStore())
                {
                    ISiteConnectionResult siteConnectionResult = new SiteConnectorFactory(tokenCacheStore, new ClientTokenSettings("GrantValidatorClient")).Create()
                        .GetSiteConnection(new SiteConnectionInfoWindows(remoteSite, true, true));
                    // A failed connection becomes a SiteToSiteConnectionFailureException naming
                    // both sites. The message embeds the high-priority exception if one exists,
                    // otherwise the formatted list of all exceptions.
                    if (siteConnectionResult.IsFail)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture,
                            "CheckIfMasterHasHomeSite: Server-to-Server connection error. Failed to connect to master site '{0}','{1}' from home site '{2}','{3}' using the addresses configured for the master site. Exception='{4}'",
                            masterSite.Id,
                            masterSite.Name,
                            homeSite.Id,
                            homeSite.Name,
                            siteConnectionResult.HighPriorityException?.ExceptionFound?.ToString() ?? siteConnectionResult.FormatExceptions());

                        // The inner exception is set only when a high-priority exception was
                        // found; otherwise it is null.
                        if (siteConnectionResult.HighPriorityException?.ExceptionFound != null)
                        {
                            throw new SiteToSiteConnectionFailureException(errorMessage, siteConnectionResult.HighPriorityException.ExceptionFound);
                        }
                        throw new SiteToSiteConnectionFailureException(errorMessage, null);
                    }

                    masterVmoClient = siteConnectionResult.VmoClient;

                    // Looks the home site up among the master's child sites by its GUID. A null
                    // result means the master does not list it.
                    ChildSite childSite = masterVmoClient.ManagementServer.ChildSites[new Guid(homeSite.Id)];

                    if (childSite == null)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "CheckIfMasterHasHomeSite: Master site '{0}' does not have home site '{1}' as its slave site", masterSite.Name, homeSite.Name);
                        // Thrown inside the using, so the token store is disposed and the finally
                        // still disposes the client.
                        throw new SiteMasterSiteDoesNotHaveHomeSiteAsChildException(errorMessage, null);
                    }
                }
            }
            finally
            {
                // The client is disposed on success and on every exception thrown after the
                // connection succeeded.
                if (masterVmoClient != null)
                {
                    masterVmoClient.Dispose();
                }
            }
        }

        /// <summary>
        /// Checks if the provided service account is an administrator on the 'siteUri'
        /// </summary>
        /// <param name="siteUri">Uri points to target site's security service endpoint</param>
        /// <param name="username">username of the service account that has write permission of the homesite object in master site's DB or null if it is upgrade.</param>
        /// <returns>true if service is admin on remote site, false otherwise.</returns>
        public static bool IsIISServerAccountAdminOnSite(Uri siteUri, string username)
        {
            // Stays false for a null uri, an empty username, or any failure of the remote calls.
            bool result = false;
            ChannelFactory<ISecurityService> channelFactory = null;

            try
            {
                // A null or empty username returns false without contacting the site.
                if (siteUri == null || string.IsNullOrEmpty(username))
                {
                    return result;
                }

                WSHttpBinding httpBinding = new WSHttpBinding();
                httpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                NetworkCredential credential = (NetworkCredential)CredentialCache.DefaultCredentials;

                // Targets SecurityService.svc, resolved against siteUri by the same rules as the
                // ServerService path.
                Uri finalUri = new UriBuilder(new Uri(siteUri, "ManagementServer/SecurityService.svc").OriginalString).Uri;
                // Logical address used only when the direct endpoint is not found.
                Uri viaUri = new Uri("urn:videoos:management:server:securityservice");
                string currentSpn = SpnFactory.GetSpn(finalUri);

                try
                {
                    EndpointAddress endpointAddress = new EndpointAddress(finalUri, EndpointIdentity.CreateSpnIdentity(currentSpn));
                    channelFactory = new ChannelFactory<ISecurityService>(httpBinding, endpointAddress);
                    channelFactory.Credentials.Windows.ClientCredential = credential;
                    channelFactory.Credentials.SupportInteractive = false;

                    // Reads the identity by account name with expanded membership requested, and
                    // passes the result to CheckIfIdentitiesAreAdmin.
                    result = CheckIfIdentitiesAreAdmin(channelFactory.CreateChannel().ReadIdentities(SearchFactor.AccountName, new string[] { username }, QueryMembership.Expanded));
                }
                catch (EndpointNotFoundException)
                {
                    // Retries through the via address only after an EndpointNotFoundException on
                    // the direct call.
                    try
                    {
                        EndpointAddress endpointAddressWithVia = new EndpointAddress(viaUri, EndpointIdentity.CreateSpnIdentity(currentSpn));
                        // Reassigned so the finally closes this fallback factory.
                        channelFactory = new ChannelFactory<ISecurityService>(httpBinding, endpointAddressWithVia);
                        channelFactory.Endpoint.Behaviors.Add(new ClientViaBehavior(finalUri));
                        channelFactory.Credentials.Windows.ClientCredential = credential;
                        channelFactory.Credentials.SupportInteractive = false;

                        result = CheckIfIdentitiesAreAdmin(channelFactory.CreateChannel().ReadIdentities(SearchFactor.AccountName, new string[] { username }, QueryMembership.Expanded));
                    }
                    catch (Exception e)
                    {
                        // The error text is captured but not used, so a failed fallback returns
                        // false.
                        string error = e.ToString();
                    }
                }
                catch (Exception e)
                {
                    // Any other failure of the direct call, including a thrown result check, ends
                    // with false and no fallback.
                    string error = e.ToString();
                }
            }
            finally
            {
                // Close can throw on a faulted factory. Abort then releases it without throwing,
                // so the admin result is still returned.
                if (channelFactory != null)
                {
                    try
                    {
                        channelFactory.Close();
                    }
                    catch (Exception)
                    {
                        channelFactory.Abort();
                    }
                }
            }

            return result;
        }
    }
}
