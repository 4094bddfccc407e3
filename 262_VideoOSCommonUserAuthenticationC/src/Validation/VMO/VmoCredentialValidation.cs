/*
 * Validates a user's credentials against the management server and keeps the outcome in a
 * credentials cache keyed by LocalSid. A cached Authenticated or Denied result is answered at
 * once. Otherwise one caller, chosen under a lock, marks the entry InProgress and calls the
 * identity verification handler, while callers that find it InProgress poll until it completes.
 * Authenticated users are rebuilt from the returned identity and written to the shared user cache,
 * denied ones yield null, and errors leave a result of Unknown so the next call tries again.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.Cache;
using VideoOS.Common.UserAuthenticationCache.Communication;
using VideoOS.Common.UserAuthenticationCache.Extensions;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.UserAuthenticationCache.Validation.VMO
{
    class VmoCredentialValidation : ValidationBase, ICredentialValidation
    {
        private readonly IMemoryCacheWrapper<VMOValidationData> _credentialsCache;
        private readonly IIdentityVerificationHandler _identityVerificationHandler;
        /// <summary>
        /// Guards only the check-and-mark step in Validate; the server call and the waiting both
        /// happen outside it.
        /// </summary>
        private object _credentialsPadlock = new object();
        private bool _disposed;

        public VmoCredentialValidation(IUserCache userCache, Uri serverUri, ILog logger, IMemoryCacheWrapper<VMOValidationData> credentialsCache, IIdentityVerificationHandler identityVerificationHandler)
            :base(userCache, serverUri, logger)
        {
            if (credentialsCache == null)
            {
                throw new ArgumentNullException(nameof(credentialsCache));
            }
            if (identityVerificationHandler == null)
            {
                throw new ArgumentNullException(nameof(identityVerificationHandler));
            }

            _credentialsCache = credentialsCache;
            _identityVerificationHandler = identityVerificationHandler;
        }

        public IUser Validate(IUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            // Fast path without the lock. The out argument reassigns user: to the identity's user
            // when Authenticated, to null when Denied, and to the same value when the result is
            // Unknown.
            var data = _credentialsCache.Get(user.LocalSid);
            if (data != null && CheckValidationState(user, data, out user))
            {
                return user;
            }

            var waitForValidation = false;
            lock (_credentialsPadlock)
            {
                // Checked again under the lock because another thread may have finished or started
                // a validation since the first read.
                data = _credentialsCache.Get(user.LocalSid);
                if (data != null && CheckValidationState(user, data, out user))
                {
                    return user;
                }
                else if (data != null)
                {
                    // Only an entry whose result is Unknown reaches here. If it is InProgress this
                    // call waits; otherwise (no entry, or Completed with Unknown after an error)
                    // it takes on the validation itself.
                    if (data.State.Equals(ValidationState.InProgress))
                    {
                        waitForValidation = true;
                    }
                }

                if (!waitForValidation)
                {
                    // Marking InProgress inside the lock makes later callers wait instead of
                    // sending a second request for the same LocalSid.
                    UpdateValidationState(user, ValidationState.InProgress);
                }
            }

            if (waitForValidation)
            {
                // A waiting caller returns a user only if the other thread's result is
                // Authenticated; Denied, Unknown or a vanished entry all end in null.
                if (WaitForValidation(user, out VideoOS.Management.Common.Identity identity).Equals(ValidationResult.Authenticated))
                {
                    user = identity?.ToUser() ?? user;
                    UserCache.AddOrUpdateUser(user);

                    return user;
                }
            }
            else
            {
                bool validationCompleted = false;
                try
                {
                    var identity = _identityVerificationHandler.VerifyCredential(user);
                    // An identity marked Deleted counts as denied, the same as no identity.
                    validationCompleted = identity != null && !identity.Deleted;
                    // The result is recorded before returning, so waiting threads see State become
                    // Completed.
                    UpdateValidationResult(user, validationCompleted ? ValidationResult.Authenticated : ValidationResult.Denied, identity);
                    if (validationCompleted)
                    {
                        user = identity?.ToUser() ?? user;
                        UserCache.AddOrUpdateUser(user);

                        return user;
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogError(this.GetPrefixedLogFormat("Failed to validate credentials of '{0}'. Error message: {1} Full error: {2}", nameof(Validate)), user.Name, exception.GetInnerMessage(), exception.ToString());
                    // If the exception came after the result was recorded, for example from the
                    // user cache, the Authenticated result stays and only null is returned.
                    // Otherwise Unknown is stored with State Completed, which releases waiters and
                    // lets the next call retry.
                    if (!validationCompleted)
                    {
                        UpdateValidationResult(user, ValidationResult.Unknown, null);
                    }
                }
            }

            return null;
        }

        private bool CheckValidationState(IUser user, VMOValidationData validationData, out IUser outUser)
        {
            outUser = user;

            switch (validationData.Result)
            {
                case ValidationResult.Authenticated:
                    {
                        outUser = validationData.Identity?.ToUser() ?? user;
                        UserCache.AddOrUpdateUser(outUser);
                        return true;
                    }
                // Returning true with a null user makes Validate return null for a denied user
                // without contacting the server, for as long as the entry stays in the credentials
                // cache.
                case ValidationResult.Denied:
                    {
                        outUser = null;
                        return true;
                    }
                case ValidationResult.Unknown:
                    // Unknown returns false, so the caller goes on to validate or to wait.
                    return false;
            }

            return false;
        }

        private void UpdateValidationState(IUser user, ValidationState newState)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            var data = _credentialsCache.Get(user.LocalSid);
            if (data != null)
            {
                // The existing entry is changed in place rather than written back with Set.
                data.State = newState;
            }
            else
            {
                // A new entry starts with result Unknown, so concurrent callers skip the fast path
                // and reach the InProgress check under the lock.
                data = new VMOValidationData
                {
                    User = user,
                    Identity = null,
                    State = newState,
                    Result = ValidationResult.Unknown,
                    UtcTimeOfLastValidation = DateTime.UtcNow
                };

                _credentialsCache.Set(user.LocalSid, data);
            }
        }

        private void UpdateValidationResult(IUser user, ValidationResult newResult, VideoOS.Management.Common.Identity identity)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            var data = _credentialsCache.Get(user.LocalSid);
            if (data != null)
            {
                data.Identity = identity;
                data.Result = newResult;
                data.State = ValidationState.Completed;
                data.UtcTimeOfLastValidation = DateTime.UtcNow;
            }
            else
            {
                data = new VMOValidationData
                {
                    User = user,
                    Identity = identity,
                    Result = newResult,
                    State = ValidationState.Completed,
                    UtcTimeOfLastValidation = DateTime.UtcNow
                };

                _credentialsCache.Set(user.LocalSid, data);
            }
        }

        /// <summary>
        /// Polls every 50 ms until the entry leaves InProgress. There is no timeout, and if the
        /// entry is gone the wait ends with the last values read.
        /// </summary>
        private ValidationResult WaitForValidation(IUser user, out VideoOS.Management.Common.Identity identity)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            var state = ValidationState.InProgress;
            var result = ValidationResult.Unknown;
            identity = null;
            while (state.Equals(ValidationState.InProgress))
            {
                var data = _credentialsCache.Get(user.LocalSid);
                if (data != null)
                {
                    state = data.State;
                    result = data.Result;
                    identity = data.Identity;
                }
                else
                {
                    // If the entry is missing on the first read, Unknown is returned and Validate
                    // returns null.
                    break;
                }

                if (state.Equals(ValidationState.InProgress))
                {
                    System.Threading.Thread.Sleep(50);
                }
            }

            return result;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the credentials cache is disposed; the identity verification handler and
                // the user cache, which the factory shares with other components, are left alone.
                _credentialsCache?.Dispose();
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

    }
}
