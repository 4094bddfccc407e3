/*
 * Wraps a typed cache of credential validation results and refreshes stale entries without making
 * the caller wait. Get always returns what the inner cache holds, even when it is past the
 * re-authentication threshold; it then starts a background Revalidate. Revalidate asks
 * IIdentityVerificationHandler for the identity again, rewrites the same data object and stores it
 * again through Set. Expiration time and the removal callback are passed through to the inner
 * wrapper, which owns the entries and their absolute expiry.
 */
using System;
using System.Runtime.Caching;
using System.Threading.Tasks;
using VideoOS.Common.UserAuthenticationCache.Communication;
using VideoOS.Common.UserAuthenticationCache.Extensions;
using VideoOS.Common.UserAuthenticationCache.Validation;
using VideoOS.Common.UserAuthenticationCache.Validation.VMO;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.UserAuthenticationCache.Cache
{
    /// <summary>
    /// Credential results per local SID. An entry older than 60% of the expiration time is still
    /// returned, and is checked again against the server in the background.
    /// </summary>
    internal class CredentialsCache : IMemoryCacheWrapper<VMOValidationData>
    {
        private readonly IMemoryCacheWrapper<VMOValidationData> _memoryCacheWrapper;
        private readonly IIdentityVerificationHandler _identityVerificationHandler;
        private readonly ILog _logger;
        /// <summary>
        /// Threshold in milliseconds after the last validation, always kept at 0.6 of
        /// ExpirationTime by the property setter.
        /// </summary>
        private double _reAuthenticationTime;
        private bool _disposed;

        public CredentialsCache(IMemoryCacheWrapper<VMOValidationData> memoryCacheWrapper, IIdentityVerificationHandler identityVerificationHandler, ILog logger)
        {
            _memoryCacheWrapper = memoryCacheWrapper ?? throw new ArgumentNullException(nameof(memoryCacheWrapper));
            _identityVerificationHandler = identityVerificationHandler ?? throw new ArgumentNullException(nameof(identityVerificationHandler));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Assigning through the property rather than the field makes the setter compute
            // _reAuthenticationTime. Left at 0, every cache hit would start a revalidation.
            ExpirationTime = _memoryCacheWrapper.ExpirationTime;
        }

        public TimeSpan ExpirationTime
        {
            get { return _memoryCacheWrapper.ExpirationTime; }
            set
            {
                _memoryCacheWrapper.ExpirationTime = value;
                // Example: an expiration of 5 minutes is 300000 ms, so the threshold is 180000 ms,
                // or 3 minutes.
                _reAuthenticationTime = value.TotalMilliseconds * 0.6;
            }
        }

        public CacheEntryRemovedCallback RemovedCallback { set { _memoryCacheWrapper.RemovedCallback = value; } }

        public VMOValidationData Get(string id)
        {
            var data = _memoryCacheWrapper.Get(id);
            // Each Get past the threshold starts its own task until a Revalidate stores a fresh
            // UtcTimeOfLastValidation.
            if (data != null && data.UtcTimeOfLastValidation.AddMilliseconds(_reAuthenticationTime) < DateTime.UtcNow)
            {
                Task.Run(() => Revalidate(id, data));
            }
            return data;
        }

        public void Set(string id, VMOValidationData value)
        {
            _memoryCacheWrapper.Set(id, value);
        }

        private void Revalidate(string id, VMOValidationData data)
        {
            try
            {
                var identity = _identityVerificationHandler.VerifyCredential(data.User);
                // When no identity comes back, the previous user is kept so the entry still names
                // who it was for.
                data.User = identity?.ToUser() ?? data.User;
                data.Identity = identity;
                // A missing or deleted identity turns the entry into a denial.
                data.Result = identity != null && !identity.Deleted ? ValidationResult.Authenticated : ValidationResult.Denied;
                data.UtcTimeOfLastValidation = DateTime.UtcNow;
                // The same object is stored again, so the inner wrapper gives it a new absolute
                // expiry from now. Denied results are cached as well.
                Set(id, data);
            }
            catch (Exception ex)
            {
                _logger.LogDebug(this.GetPrefixedLogFormat("Failed to re-authenticate the user. Error: {0}", nameof(Revalidate)), ex);
                // An authenticated entry is kept alive while the server cannot be reached.
                if (data.Result == ValidationResult.Authenticated)
                {
                    Set(id, data);
                }
            }
        }

        public void Dispose()
        {
            // Safe to call more than once; only the first call disposes the inner cache.
            if (!_disposed)
            {
                _memoryCacheWrapper.Dispose();
                _disposed = true;
            }
        }
    }
}
