/*
 * Looks users up in the security service to confirm they still exist, and each call opens a fresh
 * proxy from the factory through CallWithLog. Basic users are matched by account name and SIDs by
 * SID. Credentials are matched by account name when the SID is not an Active Directory one;
 * otherwise, or when that returns null, they are matched by local SID. Every path returns the
 * first identity found or null, and any exception is logged and turned into null, so callers get
 * null both for "not found" and for a failed service call.
 */
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.WebService.Common.SecurityService;

namespace VideoOS.Common.UserAuthentication
{
    internal class IdentityVerificationHandler : IIdentityVerificationHandler
    {
        private readonly SecurityProxyFactory _securityProxyFactory;
        private readonly ILogger _logger;

        public IdentityVerificationHandler(SecurityProxyFactory securityProxyFactory, ILogger logger)
        {
            _securityProxyFactory = securityProxyFactory ?? throw new ArgumentNullException(nameof(securityProxyFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public Identity VerifyBasicUser(IUser user)
        {
            if (user == null)
            {
                return null;
            }
            return CallWithLog(
                securityProxy =>
                {
                    var result = securityProxy.ReadIdentities(SearchFactor.AccountName, new[] { user.Username }, QueryMembership.Expanded);
                    if (result == null)
                    {
                        return null;
                    }
                    return result.FirstOrDefault(); // Username is unique
                }, user.Name);
        }

        public Identity VerifyCredential(IUser user)
        {
            if (user == null)
            {
                return null;
            }
            return CallWithLog(
                securityProxy =>
                {
                    Identity[] result = null;
                    // A SID that IsActiveDirectoryUser refuses with NotSupportedException ends up
                    // in the catch of CallWithLog, so the whole call returns null.
                    if (!IdentityAccessor.IsActiveDirectoryUser(user.LocalSid, _logger))
                    {
                        _logger.LogDebug(this.GetPrefixedLogFormat("The user sid does not belong to an active directory user. Will attempt to lookup user {0}, using account name."), user.Name);
                        result = securityProxy.ReadIdentities(SearchFactor.AccountName, new[] { user.AccountName }, QueryMembership.Expanded);
                    }
                    // The SID lookup runs only when the account-name lookup was skipped or
                    // returned null. An empty array from that lookup ends in FirstOrDefault
                    // returning null.
                    if (result == null && !string.IsNullOrEmpty(user.LocalSid))
                    {
                        result = securityProxy.ReadIdentities(SearchFactor.Sid, new[] { user.LocalSid }, QueryMembership.Expanded);
                    }
                    if (result == null)
                    {
                        return null;
                    }
                    return result.FirstOrDefault(); // sid is unique
                }, user.Name);
        }

        public Identity VerifySid(string sid)
        {
            if (sid == null)
            {
                return null;
            }
            return CallWithLog(
                securityProxy =>
                {
                    var result = securityProxy.ReadIdentities(SearchFactor.Sid, new[] { sid }, QueryMembership.Expanded);
                    if (result == null)
                    {
                        return null;
                    }
                    return result.FirstOrDefault();// sid is unique
                }, sid);
        }

        /// <summary>
        /// The proxy is disposed whether the delegate returns or throws. The who argument is used
        /// only in the error log.
        /// </summary>
        private Identity CallWithLog(Func<ISecurityProxy, Identity> verifyIdentity, string who)
        {
            try
            {
                using (var securityProxy = _securityProxyFactory.CreateNew())
                {
                    return verifyIdentity.Invoke(securityProxy);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(this.GetPrefixedLogFormat("Unable to verify identity of: '{0}'. Error: {1}"), who, ex.GetInnerMessage());
                return null;
            }
        }
    }
}
