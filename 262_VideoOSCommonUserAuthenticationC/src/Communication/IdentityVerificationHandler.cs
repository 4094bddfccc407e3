/*
 * Finds a user's identity on the management server's security service and converts it to the
 * management Identity type. Both public methods run through CallWithLog, which opens a new proxy
 * to the server URI's host and port, runs the given query and disposes the proxy afterwards. Only
 * the first identity of a result is used. Any exception, including one from the conversion, is
 * logged as an error and turned into null, so callers never see exceptions from the service.
 */
using System;
using System.Linq;
using VideoOS.Common.UserAuthenticationCache.ActiveDirectory;
using VideoOS.Common.UserAuthenticationCache.Extensions;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;
using SecurityService = VideoOS.WebService.Common.SecurityService;

namespace VideoOS.Common.UserAuthenticationCache.Communication
{
    /// <summary>
    /// Looks identities up in the security service of the management server at the server URI.
    /// Every failure is logged and gives null.
    /// </summary>
    internal class IdentityVerificationHandler : IIdentityVerificationHandler
    {
        private readonly Uri _serverUri;
        private readonly ILog _logger;

        public IdentityVerificationHandler(Uri serverUri, ILog logger)
        {
            _serverUri = serverUri ?? throw new ArgumentNullException(nameof(serverUri));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public Identity VerifyBasicUser(IUser user)
        {
            if (user == null)
            {
                return null;
            }
            // Searches by the user's Username as an account name; user.Name only labels the log
            // message.
            return CallWithLog(proxy => proxy.ReadIdentities(SecurityService.SearchFactor.AccountName, new[] { user.Username }, SecurityService.QueryMembership.Expanded), user.Name);
        }

        public Identity VerifyCredential(IUser user)
        {
            if (user == null)
            {
                return null;
            }
            return CallWithLog(proxy =>
            {
                // Stays null when the account-name search is skipped, which lets the SID search
                // below run.
                SecurityService.Identity[] result = null;
                // Accounts outside Active Directory are looked up by account name first; the SID
                // search runs when that gives nothing.
                if (!IdentityAccessor.IsActiveDirectoryUser(user.LocalSid, _logger))
                {
                    result = proxy.ReadIdentities(SecurityService.SearchFactor.AccountName, new[] { user.AccountName }, SecurityService.QueryMembership.Expanded);
                }
                // Only a null result leads to the SID search, and only if a local SID is present.
                if (result == null && !string.IsNullOrEmpty(user.LocalSid))
                {
                    result = proxy.ReadIdentities(SecurityService.SearchFactor.Sid, new[] { user.LocalSid }, SecurityService.QueryMembership.Expanded);
                }
                return result;
            }, user.Name);
        }

        private Identity CallWithLog(Func<SecurityService.ISecurityProxy, SecurityService.Identity[]> readIdentities, string who)
        {
            try
            {
                using (var proxy = SecurityService.SecurityProxy.CreateNew(_serverUri.Host, _serverUri.Port))
                {
                    // A null or empty result array gives null through FirstOrDefault and
                    // ToIdentity.
                    return ToIdentity(readIdentities(proxy)?.FirstOrDefault());
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(this.GetPrefixedLogFormat("Failed to verify the identity of '{0}'. Error: {1}", nameof(CallWithLog)), who, ex.GetInnerMessage());
                return null;
            }
        }

        /// <summary>
        /// The service's identity contract and VideoOS.Management.Common.Identity are the same data
        /// contract; the identity type is carried over by name.
        /// </summary>
        private static Identity ToIdentity(SecurityService.Identity identity)
        {
            if (identity == null)
            {
                return null;
            }
            return new Identity
            {
                Sid = identity.Sid,
                Type = (IdentityType)Enum.Parse(typeof(IdentityType), identity.Type.ToString()),
                AccountName = identity.AccountName,
                DisplayName = identity.DisplayName,
                Domain = identity.Domain,
                DistinguishedName = identity.DistinguishedName,
                Deleted = identity.Deleted,
                Description = identity.Description,
                MemberOf = identity.MemberOf,
                Members = identity.Members
            };
        }
    }
}
