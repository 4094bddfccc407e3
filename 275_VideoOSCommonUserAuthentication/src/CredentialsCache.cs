/*
 * Caches validation results and, on each read, refreshes stale entries in the background. Get
 * returns whatever the inner cache holds right away. When an entry's last validation is older than
 * 60 % of the expiration time, a task re-verifies the user through the identity verification
 * handler and stores the updated entry again with Set, which restarts its expiry. The
 * ExpirationTime setter keeps the inner cache's lifetime and the refresh threshold in step, and
 * the constructor goes through that setter so both hold from the start.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Runtime.Caching;
using System.Threading.Tasks;
using VideoOS.WebService.Common.SecurityService;
using Identity = VideoOS.WebService.Common.SecurityService.Identity;

namespace VideoOS.Common.UserAuthentication
{
    internal class CredentialsCache : IMemoryCacheWrapper<VMOValidationData>, IDisposable
    {
        private readonly IMemoryCacheWrapper<VMOValidationData> _memoryCacheWrapper;
        private readonly IIdentityVerificationHandler _identityVerificationHandler;
        private readonly ILogger _logger;
        /// <summary>
        /// Milliseconds after the last validation at which Get starts a refresh. With the default 5
        /// minutes this is 300000 × 0.6 = 180000 ms, so entries are refreshed after 3 minutes,
        /// before the inner cache drops them at 5.
        /// </summary>
        private double _reAuthenticationTime;
        private readonly TimeSpan _defaultExpirationTime = TimeSpan.FromMinutes(5);
        private bool _disposed;

        public TimeSpan ExpirationTime
        {
            get => _memoryCacheWrapper.ExpirationTime;
            set
            {
                _memoryCacheWrapper.ExpirationTime = value;
                _reAuthenticationTime = value.TotalMilliseconds * 0.6;
            }
        }

        public CacheEntryRemovedCallback RemovedCallback { set => _memoryCacheWrapper.RemovedCallback = value; }

        public CredentialsCache(IMemoryCacheWrapper<VMOValidationData> memoryCacheWrapper, IIdentityVerificationHandler identityVerificationHandler, ILogger logger)
        {
            _memoryCacheWrapper = memoryCacheWrapper ?? throw new ArgumentNullException(nameof(memoryCacheWrapper));
            _identityVerificationHandler = identityVerificationHandler ?? throw new ArgumentNullException(nameof(identityVerificationHandler));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Goes through the property setter rather than the field so that _reAuthenticationTime
            // is computed too.
            ExpirationTime = _defaultExpirationTime;
        }

        public VMOValidationData Get(string id)
        {
            var validationData = _memoryCacheWrapper.Get(id);
            if (validationData != null)
            {
                // Until a refresh finishes and stamps a new time, every Get on this entry starts
                // another task.
                if (validationData.UtcTimeOfLastValidation.AddMilliseconds(_reAuthenticationTime) < DateTime.UtcNow)
                {
                    Task.Run(() =>
                    {
                        try
                        {
                            Identity identity = _identityVerificationHandler.VerifyCredential(validationData.User);

                            // When the lookup finds no identity, the previous user is kept, but
                            // the identity is still recorded as null and the result as Revoked.
                            validationData.User = identity?.ToUser() ?? validationData.User;

                            validationData.Identity = identity;
                            validationData.Result = identity != null && !identity.Deleted ? ValidationResult.Authenticated : ValidationResult.Revoked;
                            validationData.UtcTimeOfLastValidation = DateTime.UtcNow;

                            Set(id, validationData);
                        }
                        catch (Exception ex)
                        {
                            _logger.LogDebug(this.GetPrefixedLogFormat("Failed to re-authenticate the user. Error: {0}"), ex);
                            // On error, only entries that were authenticated get their expiry
                            // renewed. The time of last validation is left unchanged, so the next
                            // Get tries again.
                            if (validationData.Result.Equals(ValidationResult.Authenticated))
                            {
                                Set(id, validationData);
                            }
                        }
                    });
                }
            }
            return validationData;
        }

        public void Set(string id, VMOValidationData value)
        {
            _memoryCacheWrapper.Set(id, value);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _memoryCacheWrapper.Dispose();
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
