/*
 * Validates users against the management server's security service and caches each outcome per
 * SID, so repeat calls seldom reach the server. Validate answers from a cached Authenticated,
 * Denied or recent Error result. Otherwise it marks the entry Checking, looks the identity up over
 * WCF with retries, records the outcome through UpdateValidationType, then sets the entry back to
 * Idle. Other callers for the same SID meanwhile poll in WaitForValidation. A thread started by
 * Start sweeps the cache every 50 ms, and a configuration change empties it. Every cache access
 * uses one recursive reader-writer lock, so Close should run before Dispose.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.ServiceModel;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.Common;
using VideoOS.EventServer.Authentication.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform;
using System.Globalization;

namespace VideoOS.EventServer.Authentication
{
    /// <summary>
    /// This class implements the credential validation.
    /// </summary>
    public class VmoCredentialValidation : CredentialValidation, IDisposable
    {
        /// <summary>
        /// Maximum stack size in bytes for the sweep thread, passed to the Thread constructor in
        /// Start.
        /// </summary>
        private static readonly Int32 DefaultThreadStackSize = 262144;

        /// <summary>
        /// Windows credentials set on every security service client that
        /// CreateSecurityServiceClient builds.
        /// </summary>
        private NetworkCredential _networkCredentials;

        /// <summary>
        /// Guards _validations and every ValidationData in it. Recursion is enabled because
        /// Validate calls UpdateValidationState while already holding the upgradeable and write
        /// locks.
        /// </summary>
        private System.Threading.ReaderWriterLockSlim _validationsLock;
        /// <summary>
        /// Cache of validation results keyed by the user's SID.
        /// </summary>
        private Dictionary<string, ValidationData> _validations;

        private Thread _thread;
        /// <summary>
        /// Set by Close and read by the sweep loop on another thread, so it is volatile.
        /// </summary>
        private volatile bool _exit = false;
        private bool _disposed = false;

        /// <summary>
        /// Token returned by RegisterReceiver, kept so Close can unregister the same receiver.
        /// </summary>
        private object _configurationChangeReceiver;

        private string _serverAddress;
        private int _serverPort;
        /// <summary>
        /// Total attempts GetIdentity makes before rethrowing a timeout or other error.
        /// </summary>
        private Int32 _maxTryCount = 3;
        /// <summary>
        /// Starting WCF timeout in milliseconds. GetIdentity doubles it after each timeout, so
        /// attempts use 10000, 20000 and 40000 ms.
        /// </summary>
        private Int32 _bindingTimeout = 10000;
        private Int32 _validationCacheTimeout = 600000; //10 Minutes
        private Int32 _errorRecheckTimer = 30000; //30 Seconds
        private Int32 _validationRecheckTimeout = 180000; //3 Minutes

        private ICredentials Credentials { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="networkCredentials">The network credentials used to create the Management Client.</param>
        /// <param name="serverAddress">Address of the current management server.</param>
        /// <param name="serverPort">The server port number used by the current management server.</param>
        public VmoCredentialValidation(NetworkCredential networkCredentials, string serverAddress, int serverPort)
        {
            _serverAddress = serverAddress;
            _serverPort = serverPort;

            _networkCredentials = networkCredentials;

            _validationsLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
            _validations = new Dictionary<string, ValidationData>();

            // Update is invoked on every system configuration change, and each change discards all
            // cached results.
            _configurationChangeReceiver = EnvironmentManager.Instance.RegisterReceiver(Update, new MessageIdFilter(MessageId.System.SystemConfigurationChangedIndication));
        }

        /// <summary>
        /// The receiver signature requires an object result, so this returns null. Emptying the
        /// cache forces the next Validate for every user to query the server again.
        /// </summary>
        private Object Update(Message message, FQID dest, FQID source)
        {
            _validationsLock.EnterWriteLock();
            try
            {
                foreach (var data in _validations.Values)
                {
                    // Only users who were reported as validated get a matching removal event.
                    // Denied, Error and Unknown entries are dropped silently.
                    if (data.ValidationType.Equals(ValidationType.Authenticated))
                    {
                        FireUserRemovedEvent(data.UserID);
                    }
                }
                _validations.Clear();
            }
            finally
            {
                _validationsLock.ExitWriteLock();
            }

            return null;
        }

        /// <summary>
        /// Sweeps the cache until Close sets _exit. Each pass takes the write lock, evicts stale
        /// entries, then flags old results for recheck. Exceptions are logged and the loop keeps
        /// going.
        /// </summary>
        private void Run()
        {
            while (!_exit)
            {
                try
                {
                    _validationsLock.EnterWriteLock();
                    try
                    {
                        // Keys are collected first and removed afterwards, because removing from a
                        // Dictionary while enumerating it would throw.
                        List<string> toBeDeleted = new List<string>();
                        foreach (KeyValuePair<string, ValidationData> kvp in _validations)
                        {
                            //Check if the validation is not access for 10 Minutes, if so remove it
                            DateTime lastAccess = kvp.Value.LastAccess;
                            // An entry last accessed at time T is evicted on the first pass after
                            // T plus 600000 ms. Entries still Checking are kept so a running
                            // validation and its waiters still find them.
                            if (lastAccess.AddMilliseconds(_validationCacheTimeout).CompareTo(DateTime.UtcNow) < 0 && !kvp.Value.ValidationState.Equals(ValidationState.Checking))
                            {
                                toBeDeleted.Add(kvp.Key);
                            }
                        }

                        foreach (string sid in toBeDeleted)
                        {
                            // Removal is announced only for users whose cached result was
                            // Authenticated.
                            if (_validations[sid].ValidationType.Equals(ValidationType.Authenticated))
                            {
                                FireUserRemovedEvent(_validations[sid].UserID);
                            }

                            _validations.Remove(sid);
                        }

                        foreach (ValidationData validationData in _validations.Values)
                        {
                            //Check if the validation is longer then 3 Minutes, if so request a recheck
                            DateTime lastCheck = validationData.LastCheck;
                            // Only Idle entries are flagged. An entry checked at T becomes Recheck
                            // on the first pass after T plus 180000 ms, and Validate then queries
                            // the server again on its next call.
                            if (lastCheck.AddMilliseconds(_validationRecheckTimeout).CompareTo(DateTime.UtcNow) < 0 && validationData.ValidationState.Equals(ValidationState.Idle))
                            {
                                validationData.ValidationState = ValidationState.Recheck;
                            }
                        }
                    }
                    finally
                    {
                        _validationsLock.ExitWriteLock();
                    }
                }
                catch (Exception ex)
                {
                    if (EnvironmentManager.Instance != null)
                    {
                        EnvironmentManager.Instance.Log(true, "VMOCredentialValidation", string.Format(CultureInfo.InvariantCulture, "Error in vmo credential validation main loop with message: {0}", ex.Message));
                    }
                }

                // The 50 ms pause runs outside the lock, so Validate and Update can take it
                // between passes.
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Create the client that talks with the management server's security service.
        /// </summary>
        /// <param name="timeout">The timout used while binding the service.</param>
        /// <returns>The client that talks with the management server's security service.</returns>
        protected SecurityServiceClient CreateSecurityServiceClient(int timeout)
        {
            EndpointAddress endPointAddress = new EndpointAddress(new Uri(String.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/ManagementServer/SecurityService.svc", _serverAddress, _serverPort)),
                EndpointIdentity.CreateSpnIdentity("host/localhost"));

            // One timeout value is applied to close, open, receive and send, so a single slow step
            // can't exceed the budget GetIdentity chose for this attempt.
            WSHttpBinding endpointBinding =
                new WSHttpBinding()
                {
                    CloseTimeout = TimeSpan.FromMilliseconds(timeout),
                    OpenTimeout = TimeSpan.FromMilliseconds(timeout),
                    ReceiveTimeout = TimeSpan.FromMilliseconds(timeout),
                    SendTimeout = TimeSpan.FromMilliseconds(timeout)
                };

            endpointBinding.ReliableSession.InactivityTimeout = TimeSpan.FromMilliseconds(timeout);

            // The returned client is not opened. The caller owns it and must close or abort it, as
            // GetIdentity does.
            SecurityServiceClient securityServiceClient = new SecurityServiceClient(endpointBinding, endPointAddress);
            securityServiceClient.ClientCredentials.Windows.ClientCredential = _networkCredentials;

            return securityServiceClient;
        }

        /// <summary>
        /// Gets an identity based on its SID or account name.
        /// </summary>
        /// <param name="userID">The UserId that is used to filter out the identity.</param>
        /// <returns>The identity found.</returns>
        protected Identity GetIdentity(UserId userID)
        {
            // Each pass of the loop builds a fresh client, because a client that timed out or
            // faulted can't be reused.
            Int32 currentTry = 0;
            Int32 currentTimeout = _bindingTimeout;

            while (currentTry < _maxTryCount)
            {
                try
                {
                    SecurityServiceClient securityServiceClient = CreateSecurityServiceClient(currentTimeout);
                    try
                    {
                        // Opening here lets a connection failure surface inside the retry handlers
                        // below.
                        securityServiceClient.Open();

                        Identity[] identities = null;

                        // The Sid is preferred. The account name is used only when the Sid is null
                        // or empty. Expanded membership is requested so that CreateUserID can copy group
                        // membership.
                        if (!String.IsNullOrEmpty(userID.Sid))
                        {
                            identities = securityServiceClient.ReadIdentities(SearchFactor.Sid, new String[] { userID.Sid }, QueryMembership.Expanded);
                        }
                        else if (!String.IsNullOrEmpty(userID.Name))
                        {
                            identities = securityServiceClient.ReadIdentities(SearchFactor.AccountName, new String[] { userID.Name }, QueryMembership.Expanded);
                        }

                        // Only the first identity returned is used. An empty or null result means
                        // the user was not found and is returned as null without a retry.
                        if (identities != null && identities.Length > 0)
                        {
                            return identities[0];
                        }

                        return null;
                    }
                    finally
                    {
                        try
                        {
                            // Close is used only in states where it can succeed. A faulted client
                            // is aborted instead. Cleanup errors are swallowed so they never hide
                            // the result or the original exception.
                            if (securityServiceClient.State == CommunicationState.Opened || securityServiceClient.State == CommunicationState.Created)
                            {
                                securityServiceClient.Close();
                            }
                            else
                            {
                                securityServiceClient.Abort();
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (EndpointNotFoundException)
                {
                    // An unreachable endpoint is rethrown at once without a retry, since repeating
                    // the call would not help.
                    throw;
                }
                catch (TimeoutException ex)
                {
                    currentTry++;

                    // Third timeout: attempts ran at 10000, 20000 and 40000 ms, and the last
                    // exception goes to the caller.
                    if (currentTry == _maxTryCount)
                        throw;

                    currentTimeout = currentTimeout * 2;

                    // The inner exception's message is logged when there is one, as it usually
                    // names the actual cause.
                    string message = ex.Message;

                    if(ex.InnerException != null)
                    {
                        message = ex.InnerException.Message;
                    }

                    if (EnvironmentManager.Instance != null)
                    {
                        EnvironmentManager.Instance.Log(true, "VMOCredentialValidation", string.Format(CultureInfo.InvariantCulture, "Error validating credentials: {0} attempt #{1} with error: {2}", userID.Name, currentTry, message));
                    }
                }
                catch (Exception ex)
                {
                    // Other errors are retried with the same timeout, up to _maxTryCount attempts
                    // in total.
                    currentTry++;

                    if (currentTry == _maxTryCount)
                        throw;

                    string message = ex.Message;

                    if (ex.InnerException != null)
                    {
                        message = ex.InnerException.Message;
                    }

                    if (EnvironmentManager.Instance != null)
                    {
                        EnvironmentManager.Instance.Log(true, "VMOCredentialValidation", string.Format(CultureInfo.InvariantCulture, "Error validating credentials: {0} attempt #{1} with error: {2}", userID.Name, currentTry, message));
                    }
                }
            }


            // Every loop exit either returns or rethrows, so this line is reached only if
            // _maxTryCount is zero or less.
            return null;
        }

        /// <summary>
        /// Records a lookup result and refreshes both timestamps. Events fire only on transitions:
        /// Unknown to Authenticated raises the validated event, Authenticated to Denied or Error
        /// raises the removed event, and Authenticated to Authenticated raises nothing.
        /// </summary>
        protected void UpdateValidationType(UserId userID, ValidationType validationType, Identity identity)
        {
            _validationsLock.EnterWriteLock();
            try
            {
                ValidationData validationData;
                if (_validations.TryGetValue(userID.Sid, out validationData))
                {
                    validationData.LastAccess = DateTime.UtcNow;
                    validationData.LastCheck = DateTime.UtcNow;
                    ValidationType currentValidationType = validationData.ValidationType;
                    validationData.ValidationType = validationType;
                    validationData.Identity = identity;

                    // The events are raised while the write lock is held.
                    if (currentValidationType.Equals(ValidationType.Authenticated) && !validationType.Equals(ValidationType.Authenticated))
                    {
                        FireUserRemovedEvent(userID);
                    }
                    else if (!currentValidationType.Equals(ValidationType.Authenticated) && validationType.Equals(ValidationType.Authenticated))
                    {
                        FireUserSuccesfullyValidatedEvent(userID);
                    }
                }
                else
                {
                    // A new entry keeps its ValidationState at the type's default, and Validate's
                    // finally sets it to Idle afterwards.
                    validationData = new ValidationData();
                    validationData.LastAccess = DateTime.UtcNow;
                    validationData.LastCheck = DateTime.UtcNow;
                    validationData.ValidationType = validationType;
                    validationData.UserID = userID;
                    validationData.Identity = identity;

                    _validations.Add(userID.Sid, validationData);

                    if (validationType.Equals(ValidationType.Authenticated))
                    {
                        FireUserSuccesfullyValidatedEvent(userID);
                    }
                }
            }
            finally
            {
                _validationsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Sets only the state, creating an entry when none exists. It is reached both with no lock
        /// held and nested inside Validate's write lock, which the recursive lock permits.
        /// </summary>
        protected void UpdateValidationState(UserId userID, ValidationState validationState)
        {
            _validationsLock.EnterWriteLock();
            try
            {
                ValidationData validationData;
                if (_validations.TryGetValue(userID.Sid, out validationData))
                {
                    validationData.ValidationState = validationState;
                }
                else
                {
                    validationData = new ValidationData();
                    validationData.LastAccess = DateTime.UtcNow;
                    validationData.LastCheck = DateTime.UtcNow;
                    validationData.ValidationState = validationState;
                    // Unknown makes Validate's cache check fall through for this entry, so it
                    // can't be mistaken for a cached result.
                    validationData.ValidationType = ValidationType.Unknown;
                    validationData.UserID = userID;
                    validationData.Identity = null;

                    _validations.Add(userID.Sid, validationData);
                }
            }
            finally
            {
                _validationsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Polls every 100 ms until the entry leaves Checking, then returns the type and identity
        /// the validating thread recorded. If no entry is found, the last values read are kept and
        /// polling continues.
        /// </summary>
        protected ValidationType WaitForValidation(UserId userID, out Identity identity)
        {
            ValidationData validationData;
            ValidationState validationState = ValidationState.Checking;
            ValidationType validationType = ValidationType.Unknown;
            identity = null;

            while (validationState.Equals(ValidationState.Checking))
            {
                _validationsLock.EnterReadLock();
                try
                {
                    if (_validations.TryGetValue(userID.Sid, out validationData))
                    {
                        validationState = validationData.ValidationState;
                        validationType = validationData.ValidationType;
                        identity = validationData.Identity;
                    }
                }
                finally
                {
                    _validationsLock.ExitReadLock();
                }

                if (validationState.Equals(ValidationState.Checking))
                {
                    // The lock is released before sleeping, so the validating thread can take the
                    // write lock to publish its result.
                    Thread.Sleep(100);
                }
            }

            return validationType;
        }

        /// <summary>
        /// Changes the passed UserId in place and returns that same object. With a null identity it
        /// is returned unchanged.
        /// </summary>
        protected UserId CreateUserID(UserId userID, Identity identity)
        {
            if (identity != null)
            {
                userID.Deleted = identity.Deleted;
                userID.Description = identity.Description;
                userID.DisplayName = identity.DisplayName;
                userID.DistinguishedName = identity.DistinguishedName;
                // Group membership comes from the identity read with expanded membership in
                // GetIdentity.
                userID.MemberOf = identity.MemberOf;
                userID.Members = identity.Members;

                switch (identity.Type)
                {
                    case IdentityType.InvalidIdentity:
                        userID.Type = UserIdType.InvalidIdentity;
                        break;
                    case IdentityType.Role:
                        userID.Type = UserIdType.Role;
                        break;
                    case IdentityType.UnknownIdentityType:
                        userID.Type = UserIdType.UnknownIdentityType;
                        break;
                    case IdentityType.WindowsGroup:
                        userID.Type = UserIdType.WindowsGroup;
                        break;
                    case IdentityType.WindowsUser:
                        userID.Type = UserIdType.WindowsUser;
                        break;
                    // Identity types without a matching case map to UnknownIdentityType rather
                    // than failing.
                    default:
                        userID.Type = UserIdType.UnknownIdentityType;
                        break;
                }
            }

            return userID;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases only the lock. Close must already have stopped the sweep thread, which enters
        /// this lock every 50 ms.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _validationsLock.Dispose();
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Validates the credentials of the given user information, returning a user details object
        /// on a validate.
        /// A null value indicates a failure.
        /// </summary>
        /// <param name="userID">The identity of the user to validate. Includes Sid and Logon name.</param>
        /// <returns>A UserId object if the identity of the user is validated, otherwise null is returned to indicate a failure.</returns>
        public override UserId Validate(UserId userID)
        {
            ValidationData validationData;
            bool inCheckingState = false;

            Identity identity = null;

            // The upgradeable lock lets this thread read the cache and then take the write lock
            // without releasing it in between. Only one thread can hold the upgradeable lock at a
            // time.
            _validationsLock.EnterUpgradeableReadLock();
            try
            {
                if (_validations.TryGetValue(userID.Sid, out validationData))
                {
                    // Any lookup counts as access, which keeps frequently used entries from being
                    // evicted.
                    validationData.LastAccess = DateTime.UtcNow;
                    // An entry flagged Recheck skips the cached answer and is validated again. An
                    // entry already being checked still returns its previous Authenticated or
                    // Denied result without waiting.
                    if (!validationData.ValidationState.Equals(ValidationState.Recheck))
                    {
                        switch (validationData.ValidationType)
                        {
                            case ValidationType.Authenticated:
                                return CreateUserID(userID, validationData.Identity);
                            case ValidationType.Denied:
                                return null;
                            case ValidationType.Error:
                                // An Error result is reused for 30000 ms. An error recorded at T
                                // returns null until T plus 30 s, and after that the server is
                                // tried again.
                                DateTime lastCheck = validationData.LastCheck;
                                if (lastCheck.AddMilliseconds(_errorRecheckTimer).CompareTo(DateTime.UtcNow) >= 0)
                                {
                                    return null;
                                }
                                break;
                            case ValidationType.Unknown:
                            default:
                                break;
                        }
                    }
                }

                // Reached for unknown users, expired errors and rechecks. If another thread is
                // already checking this SID, this call waits for that result rather than querying
                // the server itself.
                if (_validations.TryGetValue(userID.Sid, out validationData) && validationData.ValidationState.Equals(ValidationState.Checking))
                {
                    inCheckingState = true;
                }
                else
                {
                    _validationsLock.EnterWriteLock();
                    try
                    {
                        // The state is read again under the write lock before this thread claims
                        // the check.
                        if (_validations.TryGetValue(userID.Sid, out validationData) && validationData.ValidationState.Equals(ValidationState.Checking))
                        {
                            inCheckingState = true;
                        }
                        else
                        {
                            // Marking the entry Checking makes every later caller for this SID
                            // wait in WaitForValidation until the finally below sets it to Idle.
                            UpdateValidationState(userID, ValidationState.Checking);
                        }
                    }
                    finally
                    {
                        _validationsLock.ExitWriteLock();
                    }
                }
            }
            finally
            {
                _validationsLock.ExitUpgradeableReadLock();
            }


            // Locks are released here, so the waiting loop and the server call do not hold them.
            if (inCheckingState)
            {
                ValidationType validationType = WaitForValidation(userID, out identity);
                if (validationType == ValidationType.Authenticated)
                {
                    return CreateUserID(userID, identity);
                }
                else
                {
                    return null;
                }
            }

            bool identityValid = false;

            try
            {
                identity = GetIdentity(userID);
                // A null identity or one flagged as deleted is treated as Denied.
                identityValid = identity != null ? !identity.Deleted : false;
                UpdateValidationType(userID, identityValid ? ValidationType.Authenticated : ValidationType.Denied, identity);
                return identityValid ? CreateUserID(userID, identity) : null;
            }
            catch (Exception ex)
            {
                string message = ex.Message;

                if(ex.InnerException != null)
                {
                    message = ex.InnerException.Message;
                }

                if (EnvironmentManager.Instance != null)
                {
                    EnvironmentManager.Instance.Log(true, "VMOCredentialValidation", string.Format(CultureInfo.InvariantCulture, "Error validating credentials: {0} with error: {1}", userID.Name, message));
                }

                _validationsLock.EnterReadLock();
                try
                {
                    // If the server can't be reached but the user was authenticated earlier, the
                    // cached identity is still returned. A failed recheck therefore keeps the user
                    // signed in until eviction or a configuration change.
                    if (_validations.TryGetValue(userID.Sid, out validationData) && validationData.ValidationType.Equals(ValidationType.Authenticated))
                    {
                        return CreateUserID(userID, validationData.Identity);
                    }
                }
                finally
                {
                    _validationsLock.ExitReadLock();
                }

                // With no valid identity, the entry becomes Error, so calls within the next 30 s
                // return null without contacting the server.
                if (!identityValid)
                {
                    UpdateValidationType(userID, ValidationType.Error, null);
                }
            }
            finally
            {
                // This always runs, on success and on failure, so threads waiting on this SID are
                // released and the entry can be flagged for recheck later.
                UpdateValidationState(userID, ValidationState.Idle);
            }

            return null;
        }

        /// <summary>
        /// Starts the respective I/O tasks, returning when ready.
        /// </summary>
        public override void Start()
        {
            // Start should be called once. Close stops and clears the thread it creates.
            _thread = new Thread(Run, DefaultThreadStackSize);
            _thread.Name = string.Format(CultureInfo.InvariantCulture, "VMOCredentialValidation_{0}", _serverAddress);
            _thread.Start();
        }

        /// <summary>
        /// Closes and disposes of current objects.
        /// </summary>
        public override void Close()
        {
            // Unregistering first stops configuration changes from clearing the cache while the
            // thread shuts down.
            EnvironmentManager.Instance.UnRegisterReceiver(_configurationChangeReceiver);
            if (_thread != null && _thread.IsAlive)
            {
                // Join waits for the current pass and up to one 50 ms pause before returning.
                _exit = true;
                _thread.Join();
                _thread = null;
            }
        }
    }
}
