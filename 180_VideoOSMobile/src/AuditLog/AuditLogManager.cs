/*
 * Hands out IAuditLog instances. There is one lazily created default log on the platform's shared
 * LogClient, and one log per UserContext, keyed by its InstanceGuid, which is kept until
 * RemoveUserLog drops it.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.Mobile.AuditLog
{
	public static class AuditLogManager
	{
		private static readonly Dictionary<Guid, IAuditLog> _userLogs = new Dictionary<Guid, IAuditLog>();
		private static readonly object _lockObject = new object();
		private static IAuditLog _defaultLog;
		
		public static IAuditLog GetDefaultLog()
		{
			if (_defaultLog == null)
			{
				_defaultLog = new AuditLog(VideoOS.Platform.Log.LogClient.Instance);
			}
			
			return _defaultLog;
		}

		public static IAuditLog GetUserLog(UserContext userContext)
		{
			IAuditLog audit = null;

			// A null context gives null rather than a log.
			if (userContext == null)
			{
				return null;
			}

			var key = userContext.InstanceGuid;

			lock (_lockObject)
			{
				// The same context always gets the same instance back. Creating it under the lock
				// gives each GUID only one AuditLog.
				if (!_userLogs.ContainsKey(key))
				{
					_userLogs.Add(key, new AuditLog(userContext.LogClient));
				}

				audit = _userLogs[key];
			}

			return audit;
		}

		public static void RemoveUserLog(UserContext userContext)
		{
			lock (_lockObject)
			{
				_userLogs.Remove(userContext.InstanceGuid);
			}
		}
	}
}
