/*
 * Validates a user's credentials with the identity verification handler and lets only one thread
 * at a time verify a given LocalSid. Results are kept in the credentials cache as
 * VMOValidationData keyed by LocalSid. A read without the lock comes first, then a second read
 * under the lock. That read either finds a result, finds another thread's InProgress entry to wait
 * on, or marks the entry InProgress for this thread. The remote check runs outside the lock and
 * records Authenticated, Denied or Unknown, which also releases any waiters.
 */
namespace VideoOS.Common.UserAuthentication
{
    using System;
    using System.Threading;
    using Microsoft.Extensions.Logging;

    internal class VmoCredentialValidation : Validation, ICredentialValidation
    {
        /// <summary>
        /// Guards only the check-and-mark step; the remote verification and the waiting happen
        /// outside it.
        /// </summary>
        private readonly object _credentialsPadlock = new object();
        private readonly IMemoryCacheWrapper<VMOValidationData> _credentialsCache;
        private readonly IIdentityVerificationHandler _identityVerificationHandler;
        private bool _disposed;

        public VmoCredentialValidation(
            IUserCache userCache,
            ILogger logger,
            IMemoryCacheWrapper<VMOValidationData> credentialsCache,
            IIdentityVerificationHandler identityVerificationHandler)
            : base(userCache, logger)
        {
            _credentialsCache = credentialsCache ?? throw new ArgumentNullException(nameof(credentialsCache));
            _identityVerificationHandler = identityVerificationHandler ?? throw new ArgumentNullException(nameof(identityVerificationHandler));
        }

        public IUser Validate(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            // Fast path without the lock: a stored Authenticated or Denied result answers at once.
            var validationEntry = _credentialsCache.Get(user.LocalSid);

            // CheckValidationState overwrites user: with the verified user on Authenticated, with
            // null on Denied, and with the same user when it returns false.
            if (validationEntry != null && CheckValidationState(user, validationEntry, out user))
            {
                return user;
            }

            var waitingForInProgressActivity = false;
            lock (_credentialsPadlock)
            {
                // Reads again under the lock, because another thread may have stored a result or
                // claimed the work after the first read.
                validationEntry = _credentialsCache.Get(user.LocalSid);

                if (validationEntry != null && CheckValidationState(user, validationEntry, out user))
                {
                    return user;
                }

                if (validationEntry != null)
                {
                    // An entry without a final result that is InProgress means another thread is
                    // verifying right now.
                    if (validationEntry.State.Equals(ValidationState.InProgress))
                    {
                        waitingForInProgressActivity = true;
                    }
                }

                // With no entry, or with an Unknown entry left Completed by an earlier exception,
                // this thread claims the work, so later callers wait instead of verifying too.
                if (!waitingForInProgressActivity)
                {
                    // Update validation state to indicate we are currently validating
                    UpdateValidationState(user, ValidationState.InProgress);
                }
            }

            // Denied, Unknown, or an entry that vanished during the wait all end in null for the
            // waiting caller.
            if (waitingForInProgressActivity)
            {
                // We cannot keep the lock busy while waiting for validation as we will then block all other users
                if (WaitForValidation(user, out var identity) == ValidationResult.Authenticated)
                {
                    // Uses the identity stored by the verifying thread and falls back to the
                    // caller's user.
                    user = identity?.ToUser() ?? user;
                    UserCache.AddOrUpdateUser(user);
                    return user;
                }

                return null;
            }

            var valid = false;
            try
            {
                // The remote call runs without the lock, so callers with other LocalSids are not
                // blocked.
                var identity = _identityVerificationHandler.VerifyCredential(user);
                // A deleted identity counts as a denial. For example, an identity found with
                // Deleted true gives Denied, and later calls then read that from the cache and
                // answer null without another remote call.
                valid = identity != null && !identity.Deleted;
                // The result is stored before returning, so waiters polling this entry see
                // Completed and stop.
                UpdateValidationResult(user, valid ? ValidationResult.Authenticated : ValidationResult.Denied, identity);
                if (valid)
                {
                    user = identity?.ToUser() ?? user;
                    UserCache.AddOrUpdateUser(user);
                    return user;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(this.GetPrefixedLogFormat("Failed to validate credentials of '{0}'. Error message: {1} Full error: {2}"), user.Name, e.GetInnerMessage(), e.ToString());
                // If the exception came after Authenticated was stored, that result stands.
                // Otherwise Unknown with Completed releases the waiters and lets the next call
                // retry.
                if (!valid)
                {
                    UpdateValidationResult(user, ValidationResult.Unknown, null);
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a cached result to an answer: true means the cached result is final, false means
        /// the caller must verify or wait.
        /// </summary>
        private bool CheckValidationState(IUser user, VMOValidationData validationData, out IUser outUser)
        {
            outUser = user;

            switch (validationData.Result)
            {
                case ValidationResult.Authenticated:
                    outUser = validationData.Identity?.ToUser() ?? user;
                    UserCache.AddOrUpdateUser(outUser);
                    return true;
                case ValidationResult.Denied:
                    outUser = null;
                    return true;
                case ValidationResult.Unknown:
                    return false;
            }

            // Any other result value also counts as not final.
            return false;
        }

        /// <summary>
        /// Changes the State of an existing entry in place without storing it again. If there is no
        /// entry, it creates one with result Unknown and stores it.
        /// </summary>
        private void UpdateValidationState(IUser user, ValidationState newState)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            var value = _credentialsCache.Get(user.LocalSid);
            if (value != null)
            {
                value.State = newState;
            }
            else
            {
                value = new VMOValidationData
                {
                    User = user,
                    Identity = null,
                    State = newState,
                    Result = ValidationResult.Unknown,
                    UtcTimeOfLastValidation = DateTime.UtcNow,
                };
                _credentialsCache.Set(user.LocalSid, value);
            }
        }

        /// <summary>
        /// Marks the entry Completed with the given result and identity and stamps the time. If no
        /// entry exists, it creates and stores one.
        /// </summary>
        private void UpdateValidationResult(IUser user, ValidationResult newResult, VideoOS.WebService.Common.SecurityService.Identity identity)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            var value = _credentialsCache.Get(user.LocalSid);
            if (value != null)
            {
                value.Identity = identity;
                value.Result = newResult;
                value.State = ValidationState.Completed;
                value.UtcTimeOfLastValidation = DateTime.UtcNow;
            }
            else
            {
                value = new VMOValidationData
                {
                    User = user,
                    Identity = identity,
                    Result = newResult,
                    State = ValidationState.Completed,
                    UtcTimeOfLastValidation = DateTime.UtcNow,
                };
                _credentialsCache.Set(user.LocalSid, value);
            }
        }

        /// <summary>
        /// Polls every 50 ms until the entry leaves InProgress; if the entry expires the wait ends
        /// with Unknown, and if it is never completed, this loop has no timeout of its own.
        /// </summary>
        private ValidationResult WaitForValidation(IUser user, out VideoOS.WebService.Common.SecurityService.Identity identity)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            // Starting as InProgress makes the loop read the cache at least once.
            var state = ValidationState.InProgress;
            var result = ValidationResult.Unknown;
            identity = null;

            while (state.Equals(ValidationState.InProgress))
            {
                var value = _credentialsCache.Get(user.LocalSid);
                if (value != null)
                {
                    state = value.State;
                    result = value.Result;
                    identity = value.Identity;
                }
                else
                {
                    // A missing entry, for example one that expired, ends the wait with result
                    // Unknown.
                    break;
                }

                if (state.Equals(ValidationState.InProgress))
                {
                    Thread.Sleep(50);
                }
            }

            return result;
        }

        /// <summary>
        /// Disposes the credentials cache only when disposing is true; the handler and the user
        /// cache are not disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _credentialsCache?.Dispose();
                _disposed = true;
            }
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
