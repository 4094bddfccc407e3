/*
 * Validates a Windows user against a management server's security service and caches each outcome
 * per local SID for reuse. Validate answers from a cached entry when it can. Otherwise exactly one
 * caller marks the entry Checking and queries the service through GetIdentity, while concurrent
 * callers for the same SID poll in WaitForValidation until the entry leaves Checking. Each entry
 * pairs an outcome (ValidationType) with a progress flag (ValidationState) and two timestamps. A
 * background loop started by Start evicts entries unused for five minutes and flags entries last
 * checked over three minutes ago for a fresh check.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.ActiveDirectory;
using VideoOS.Event.Server.Utils;

using VideoOS.EventServer.UserValidation;
using VideoOS.EventServer.UserValidation.Data;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.Utils.Loggers;

using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.UserValidation
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
	public class VmoCredentialValidation : CredentialValidation, IDisposable
	{
		/// <summary>
		/// Attempts per GetIdentity call; the exception from the last attempt is rethrown.
		/// </summary>
		private readonly int _maxTryCount = 3;
		/// <summary>
		/// Starting timeout given to the security client factory; each TimeoutException doubles it,
		/// so the three attempts use 15000, 30000 and 60000.
		/// </summary>
		private readonly int BINDING_TIMEOUT = 15000;

		/// <summary>
		/// Milliseconds: an entry whose LastAccess is older than 5 minutes is evicted by the sweep
		/// unless it is Checking.
		/// </summary>
		private readonly int VALIDATION_CACHE_TIMEOUT = 300000;
		/// <summary>
		/// An Error outcome is answered as a denial for 30 seconds after its LastCheck; after that
		/// Validate asks the service again.
		/// </summary>
		private readonly int ERROR_RECHECK_TIMER = 30000;
		/// <summary>
		/// Idle entries whose LastCheck is older than 3 minutes are set to Recheck, which makes
		/// CheckValidationState refuse to answer from them.
		/// </summary>
		private readonly int VALIDATION_RECHECK_TIMEOUT = 180000;

		private VideoOS.EventServer.Common.Domain.ConfigHost _configHost;

		/// <summary>
		/// Recursive because Validate calls CheckValidationState while holding the read or write
		/// lock, and calls UpdateValidationState while holding the write lock; both methods take
		/// the lock again.
		/// </summary>
		private ReaderWriterLockSlim _validationsLock;
		/// <summary>
		/// Keyed by UserId.LocalSid.
		/// </summary>
		private Dictionary<string, VMOValidationData> _validations;

		private bool _disposed = false;
		CancellationTokenSource _cancellationToken = null;

		public VmoCredentialValidation(IUserIdCache userIdCache, VideoOS.EventServer.Common.Domain.ConfigHost configHost)
			: base(userIdCache)
		{
			_configHost = configHost;

			_validationsLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
			_validations = new Dictionary<string, VMOValidationData>();
		}

		/// <summary>
		/// Under the write lock it first evicts stale entries, then flags Idle entries for recheck,
		/// and afterwards reschedules itself with a 5000 delay. Entries in Checking are never
		/// evicted, since a waiting caller reads them. Errors are logged and the loop continues;
		/// cancellation ends it silently.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Since this method is called in a Task, we want to catch all exceptions")]
		private void CheckForObsoleteValidations(CancellationToken cancellationToken)
		{
			try
			{
				cancellationToken.ThrowIfCancellationRequested();

				try
				{
					_validationsLock.EnterWriteLock();
					try
					{
						// Keys are gathered before removal because the dictionary cannot be
						// modified while it is being enumerated.
						List<string> obsolete = new List<string>();
						DateTime check;

						foreach (KeyValuePair<string, VMOValidationData> pair in _validations)
						{
							check = pair.Value.LastAccess;
							check = check.AddMilliseconds(VALIDATION_CACHE_TIMEOUT);
							if (check.CompareTo(DateTime.UtcNow) < 0)
							{
								if (!pair.Value.ValidationState.Equals(ValidationState.Checking))
								{
									obsolete.Add(pair.Key);
								}
							}
						}
						foreach (string key in obsolete)
						{
							_validations.Remove(key);
						}

						foreach (var value in _validations.Values)
						{
							check = value.LastCheck;
							check = check.AddMilliseconds(VALIDATION_RECHECK_TIMEOUT);
							if (check.CompareTo(DateTime.UtcNow) < 0)
							{
								if ((value.ValidationState.Equals(ValidationState.Idle)))
								{
									value.ValidationState = ValidationState.Recheck;
								}
							}
						}
					}
					finally
					{
						_validationsLock.ExitWriteLock();
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception exception)
				{
					Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in VMOCredentialValidation main inner loop with message: {0}", exception.GetInnerMessage()), exception);
				}

				cancellationToken.ThrowIfCancellationRequested();

				Task.Factory.StartNew(() => { }).ContinueAfterDelay(5 * 1000, x => CheckForObsoleteValidations(cancellationToken));
			}
			catch (OperationCanceledException)
			{ }
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception exception)
			{
				Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error in VMOCredentialValidation main loop with message: {0}", exception.GetInnerMessage()), exception);
			}
		}


		/// <summary>
		/// True means the cached entry alone settles the request. outUserId is then the enriched
		/// user on Authenticated, or null on Denied or on an Error younger than
		/// ERROR_RECHECK_TIMER. False, for null data, Recheck, Unknown or an older Error, means the
		/// service must be asked. Example: an Error checked 20 s ago gives true with null; checked
		/// 40 s ago it gives false.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
		protected bool CheckValidationState(UserId userId, VMOValidationData validationData, out UserId outUserId)
		{
			// Preset so a false result leaves the caller's variable unchanged.
			outUserId = userId;

			_validationsLock.EnterReadLock();
			try
			{
				if (validationData != null && validationData.ValidationState != ValidationState.Recheck)
				{
					switch (validationData.ValidationType)
					{
						case ValidationType.Authenticated:
							{
								outUserId = CreateUserId(userId, validationData.Identity);
								UserIdCache.UserValidated(outUserId);

								return true;
							}
						case ValidationType.Denied:
							{
								outUserId = null;
								return true;
							}
						case ValidationType.Unknown:
							{
								return false;
							}
						case ValidationType.Error:
							{
								DateTime check;

								check = validationData.LastCheck;
								check = check.AddMilliseconds(ERROR_RECHECK_TIMER);
								if (check.CompareTo(DateTime.UtcNow) >= 0)
								{
									outUserId = null;
									return true;
								}

								return false;
							}
					}
				}

				return false;
			}
			finally
			{
				_validationsLock.ExitReadLock();
			}
		}

		/// <summary>
		/// Opens a fresh security client per attempt. If the ActiveDirectoryAccessor query throws,
		/// the service is searched by account name; if no result exists after that and a LocalSid
		/// is present, it is searched by SID. The first identity found is returned, or null.
		/// EndpointNotFoundException is rethrown at once; other exceptions are retried until
		/// _maxTryCount attempts have failed.
		/// </summary>
		protected Identity GetIdentity(UserId userId)
		{
			int tryCount = 0;
			int timeout = BINDING_TIMEOUT;

			while (tryCount < _maxTryCount)
			{
				try
				{
					SecurityServiceClient securityClient = Utils.SecurityServiceClientFactory.CreateSecurityServiceClient(_configHost.Address, _configHost.Port,
						_configHost.CreateCredentials() as NetworkCredential, timeout);

					try
					{
						securityClient.Open();

						Identity[] result = null;
						try
						{
							ActiveDirectoryAccessor accessor = new ActiveDirectoryAccessor(userId.LocalSid, userId.Domain, userId.AccountName,
								VideoOS.EventServer.Common.Infrastructure.ActiveDirectory.NativeMethods.AccountType.SidTypeUser);

							accessor.QueryIdentity(true);
						}
						catch (Exception)
						{
							Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Error getting identity for user: '{0}' using SID. Will attempt to lookup using account name.", userId.Name));

							result = securityClient.ReadIdentities(SearchFactor.AccountName, new string[] { userId.AccountName }, QueryMembership.Direct);
						}

						if (result == null && !string.IsNullOrEmpty(userId.LocalSid))
						{
							result = securityClient.ReadIdentities(SearchFactor.Sid, new string[] { userId.LocalSid }, QueryMembership.Direct);
						}
						if (result != null && result.Length > 0 && result[0] != null)
						{
							return result[0];
						}

						return null;
					}
					finally
					{
						try
						{
							// Close is only attempted from Opened or Created; any other state is
							// aborted. Cleanup exceptions are swallowed so they cannot replace the
							// lookup's result or exception.
							if (securityClient.State == CommunicationState.Opened || securityClient.State == CommunicationState.Created)
							{
								securityClient.Close();
							}
							else
							{
								securityClient.Abort();
							}
						}
						catch (Exception)
						{
						}
					}
				}
				catch (EndpointNotFoundException)
				{
					// An unreachable endpoint is not retried.
					throw;
				}
				catch (TimeoutException exception)
				{
					tryCount++;
					if (tryCount == _maxTryCount)
					{
						throw;
					}

					timeout = timeout * 2;

					string text = exception.Message;
					if (exception.InnerException != null)
					{
						text = exception.InnerException.Message;
					}

					Log.Debug("VMOCredentialValidation", string.Format(CultureInfo.InvariantCulture, "Error validating credentials: {0} attempt #{1} with error: {2}", userId.Name, tryCount, text));
				}
				catch (Exception exception)
				{
					tryCount++;
					if (tryCount == _maxTryCount)
					{
						throw;
					}

					string text = exception.Message;
					if (exception.InnerException != null)
					{
						text = exception.InnerException.Message;
					}

					Log.Debug("VMOCredentialValidation", string.Format(CultureInfo.InvariantCulture, "Error validating credentials: {0} attempt #{1} with error: {2}", userId.Name, tryCount, text));
				}
			}

			return null;
		}

		/// <summary>
		/// Records an outcome and refreshes both timestamps, creating the entry if needed. It does
		/// not change the state of an existing entry. Throws on a null userId.
		/// </summary>
		protected void UpdateValidationType(UserId userId, ValidationType validationType, Identity identity)
		{
			if (userId == null)
			{
				throw new ArgumentNullException("userId");
			}

			_validationsLock.EnterWriteLock();
			try
			{
				VMOValidationData validationData;

				if (_validations.TryGetValue(userId.LocalSid, out validationData))
				{
					validationData.LastAccess = DateTime.UtcNow;
					validationData.LastCheck = DateTime.UtcNow;
					validationData.ValidationType = validationType;
					validationData.Identity = identity;
				}
				else
				{
					validationData = new VMOValidationData();
					validationData.LastAccess = DateTime.UtcNow;
					validationData.LastCheck = DateTime.UtcNow;
					validationData.ValidationType = validationType;
					validationData.UserId = userId;
					validationData.Identity = identity;

					_validations.Add(userId.LocalSid, validationData);
				}
			}
			finally
			{
				_validationsLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Changes only the state of an existing entry. A new entry starts as Unknown, which
		/// CheckValidationState never answers from.
		/// </summary>
		protected void UpdateValidationState(UserId userId, ValidationState validationState)
		{
			if (userId == null)
			{
				throw new ArgumentNullException("userId");
			}

			_validationsLock.EnterWriteLock();
			try
			{
				VMOValidationData validationData;

				if (_validations.TryGetValue(userId.LocalSid, out validationData))
				{
					validationData.ValidationState = validationState;
				}
				else
				{
					validationData = new VMOValidationData();
					validationData.LastAccess = DateTime.UtcNow;
					validationData.LastCheck = DateTime.UtcNow;
					validationData.ValidationState = validationState;
					validationData.ValidationType = ValidationType.Unknown;
					validationData.UserId = userId;
					validationData.Identity = null;

					_validations.Add(userId.LocalSid, validationData);
				}
			}
			finally
			{
				_validationsLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Polls every 50 ms, each read under the read lock, with no time limit, and returns the
		/// stored outcome and identity once the state read is no longer Checking.
		/// </summary>
		protected ValidationType WaitForValidation(UserId userID, out Identity identity)
		{
			VMOValidationData validationData;

			ValidationState validationState = ValidationState.Checking;
			ValidationType validationType = ValidationType.Unknown;
			identity = null;

			while (validationState.Equals(ValidationState.Checking))
			{
				_validationsLock.EnterReadLock();
				try
				{
					if (_validations.TryGetValue(userID.LocalSid, out validationData))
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
					Thread.Sleep(50);
				}
			}

			return validationType;
		}

		/// <summary>
		/// Writes the identity's fields onto the given object itself and returns that same object;
		/// a null identity leaves it untouched. Identity types map one-to-one, and any other value
		/// maps to UnknownIdentityType.
		/// </summary>
		protected static UserId CreateUserId(UserId userId, Identity identity)
		{
			// Without userId = null checking, FxCop will warn CA1062. However, a null parameter should
			// never be passed here
			if (userId == null)
			{
				throw new ArgumentNullException("userId");
			}

			if (identity != null)
			{
				userId.Name = identity.DomainAccountName;
				userId.Sid = identity.Sid;
				userId.Deleted = identity.Deleted;
				userId.Description = identity.Description;
				userId.DisplayName = identity.DisplayName;
				userId.DistinguishedName = identity.DistinguishedName;
				userId.MemberOf = identity.MemberOf;
				userId.Members = identity.Members;

				switch (identity.Type)
				{
					case IdentityType.InvalidIdentity:
						{
							userId.Type = UserIdType.InvalidIdentity;
							break;
						}
					case IdentityType.Role:
						{
							userId.Type = UserIdType.Role;
							break;
						}
					case IdentityType.UnknownIdentityType:
						{
							userId.Type = UserIdType.UnknownIdentityType;
							break;
						}
					case IdentityType.WindowsGroup:
						{
							userId.Type = UserIdType.WindowsGroup;
							break;
						}
					case IdentityType.WindowsUser:
						{
							userId.Type = UserIdType.WindowsUser;
							break;
						}
					case IdentityType.BasicUser:
						{
							userId.Type = UserIdType.BasicUser;
							break;
						}
					default:
						{
							userId.Type = UserIdType.UnknownIdentityType;
							break;
						}
				}
			}

			return userId;
		}

		#region IDisposable Members
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The cancellation source is handled here only if Close has not already disposed and
		/// cleared it.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_validationsLock.Dispose();

					if (_cancellationToken != null)
					{
						_cancellationToken.Cancel();
						_cancellationToken.Dispose();
					}
				}

				_disposed = true;
			}
		}
		#endregion

		/// <summary>
		/// The first lookup, under the read lock, serves the common cached case. If that cannot
		/// answer, the write lock is taken and the caller either waits on a check already in
		/// progress or marks the entry Checking itself. Throws on a null userId.
		/// </summary>
		public override UserId Validate(UserId userId)
		{
			if (userId == null)
			{
				throw new ArgumentNullException("userId");
			}

			VMOValidationData validationData;

			bool waitForValidation = false;
			Identity identity = null;

			_validationsLock.EnterReadLock();
			try
			{
				if (_validations.TryGetValue(userId.LocalSid, out validationData))
				{
					// Refreshing LastAccess on each lookup keeps entries in use from being evicted
					// by the sweep.
					validationData.LastAccess = DateTime.UtcNow;

					if (CheckValidationState(userId, validationData, out userId))
					{
						return userId;
					}
				}
			}
			finally
			{
				_validationsLock.ExitReadLock();
			}

			_validationsLock.EnterWriteLock();
			try
			{
				// Repeated under the write lock because another thread may have completed or
				// started a check between releasing the read lock and acquiring this one.
				if (_validations.TryGetValue(userId.LocalSid, out validationData))
				{
					validationData.LastAccess = DateTime.UtcNow;

					if (CheckValidationState(userId, validationData, out userId))
					{
						return userId;
					}
				}

				if (_validations.TryGetValue(userId.LocalSid, out validationData))
				{
					if (validationData.ValidationState.Equals(ValidationState.Checking))
					{
						waitForValidation = true;
					}
				}

				if (!waitForValidation)
				{
					UpdateValidationState(userId, ValidationState.Checking);
				}
			}
			finally
			{
				_validationsLock.ExitWriteLock();
			}

			if (waitForValidation)
			{
				ValidationType validationType = WaitForValidation(userId, out identity);
				if (validationType == ValidationType.Authenticated)
				{
					userId = CreateUserId(userId, identity);
					UserIdCache.UserValidated(userId);

					return userId;
				}

				return null;
			}

			bool tempDenied = false;
			try
			{
				identity = GetIdentity(userId);

				// tempDenied is true when an identity was found, is not marked deleted and passes
				// AdditionalValidationCheck.
				tempDenied = ((identity != null) && !identity.Deleted && AdditionalValidationCheck(identity));

				UpdateValidationType(userId, tempDenied ? ValidationType.Authenticated : ValidationType.Denied, identity);

				if (tempDenied)
				{
					userId = CreateUserId(userId, identity);
					UserIdCache.UserValidated(userId);

					return userId;
				}
			}
			catch (Exception exception)
			{
				string text = exception.Message;
				if (exception.InnerException != null)
				{
					text = exception.InnerException.Message;
				}

				Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error validating credentials: {0} with error: {1}", userId.Name, text), exception);

				// If the lookup failed, an earlier Authenticated result still stored for this SID
				// is returned, so a user already validated stays valid while the service cannot be
				// reached. This path does not report the user to UserIdCache.
				_validationsLock.EnterReadLock();
				try
				{
					if (_validations.TryGetValue(userId.LocalSid, out validationData))
					{
						if (validationData.ValidationType.Equals(ValidationType.Authenticated))
						{
							userId = CreateUserId(userId, validationData.Identity);

							return userId;
						}
					}
				}
				finally
				{
					_validationsLock.ExitReadLock();
				}

				// tempDenied is true here only if the exception came after the outcome was
				// recorded, and that outcome is then kept.
				if (!tempDenied)
				{
					UpdateValidationType(userId, ValidationType.Error, null);
				}
			}
			finally
			{
				// Runs on every exit, including the early return in the catch block, so callers in
				// WaitForValidation are always released.
				UpdateValidationState(userId, ValidationState.Idle);
			}

			return null;
		}

		/// <summary>
		/// Extension point letting subclasses reject an identity the service returned; the default
		/// accepts it.
		/// </summary>
		public virtual bool AdditionalValidationCheck(Identity identity)
		{
			return true;
		}

		public override void Start()
		{
			if (_cancellationToken == null)
			{
				_cancellationToken = new CancellationTokenSource();
				Task.Factory.StartNew(() => CheckForObsoleteValidations(_cancellationToken.Token));
			}
		}

		/// <summary>
		/// Stops the sweep only; cached validations are kept.
		/// </summary>
		public override void Close()
		{
			if (_cancellationToken != null)
			{
				_cancellationToken.Cancel();
				_cancellationToken.Dispose();
				_cancellationToken = null;
			}
		}
	}
}
