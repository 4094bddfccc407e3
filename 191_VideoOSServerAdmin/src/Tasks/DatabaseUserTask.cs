/*
 * Adds a service account to a database, gives it the admin role, or removes it. Each operation
 * goes through a DatabaseUtils instance built on a fresh SqlConnectionHelper and disposed when the
 * call ends. All three methods check the server name, database name and account in the same order
 * before touching the server. Each writes its log line only after the operation returns, so a
 * thrown error leaves no success entry.
 */
using VideoOS.Server.Admin.Utilities;
using VideoOS.Utilities.Database;
using System;
using System.Globalization;

namespace VideoOS.Server.Admin.Tasks
{
    /// <exclude/>
    public class DatabaseUserTask
    {
        /// <exclude/>
        public IServerAdminLog LogComponent { get; internal set; }
		
        /// <exclude/>
        public DatabaseUserTask(IServerAdminLog logComponent)
        {
            LogComponent = logComponent;
        }

		/// <exclude/>
		public void AddUser(IDatabaseConnectionInfo connectionInfo, AccountInfo serviceAccount)
		{
			// Null and empty names are treated alike, and this check runs before any connection
			// object is created.
			if (string.IsNullOrEmpty(connectionInfo.ServerName))
			{
				throw new ArgumentException(DatabaseUserTask_Resources.Server_name_is_null_or_empty, nameof(connectionInfo.ServerName));
            }

			if (string.IsNullOrEmpty(connectionInfo.DatabaseName))
			{
				throw new ArgumentException(DatabaseUserTask_Resources.Database_name_is_null_or_empty, nameof(connectionInfo.DatabaseName));
			}

			if (serviceAccount == null)
			{
				// A null account raises ArgumentException, not ArgumentNullException, so callers
				// that catch only the narrower type will not see it.
				throw new ArgumentException(DatabaseUserTask_Resources.Service_account_is_null, nameof(serviceAccount));
			}
			
			// The using block disposes DatabaseUtils even when AddDatabaseAccount throws; in that
			// case the log line below is skipped.
			using (DatabaseUtils databaseUtils = new DatabaseUtils(new SqlConnectionHelper(connectionInfo, LogComponent)))
			{
				databaseUtils.AddDatabaseAccount(serviceAccount);
			}

			LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, DatabaseUserTask_Resources.Added_user_to_database_User, serviceAccount.AccountName, connectionInfo.ServerName, connectionInfo.DatabaseName));
		}

		/// <exclude/>
		public void AddUserToAdmin(IDatabaseConnectionInfo connectionInfo, AccountInfo serviceAccount)
		{
			if (string.IsNullOrEmpty(connectionInfo.ServerName))
			{
				throw new ArgumentException(DatabaseUserTask_Resources.Server_name_is_null_or_empty, nameof(connectionInfo.ServerName));
			}

			if (string.IsNullOrEmpty(connectionInfo.DatabaseName))
			{
				throw new ArgumentException(DatabaseUserTask_Resources.Database_name_is_null_or_empty, nameof(connectionInfo.DatabaseName));
			}

			if (serviceAccount == null)
			{
				throw new ArgumentException(DatabaseUserTask_Resources.Service_account_is_null, nameof(serviceAccount));
			}
			
			using (DatabaseUtils databaseUtils = new DatabaseUtils(new SqlConnectionHelper(connectionInfo, LogComponent)))
			{
				databaseUtils.SetAdminRoleAccount(serviceAccount);
			}

			// This line reuses the same resource text as AddUser, so admin-role grants and plain
			// adds read the same in the log.
			LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, DatabaseUserTask_Resources.Added_user_to_database_User, serviceAccount.AccountName, connectionInfo.ServerName, connectionInfo.DatabaseName));
		}

		/// <exclude/>
		public void RemoveUser(IDatabaseConnectionInfo connectionInfo, AccountInfo serviceAccount)
        {
			if (string.IsNullOrEmpty(connectionInfo.ServerName))
			{
				throw new ArgumentException(DatabaseUserTask_Resources.Server_name_is_null_or_empty, nameof(connectionInfo.ServerName));
            }

			if (string.IsNullOrEmpty(connectionInfo.DatabaseName))
			{
				throw new ArgumentException(DatabaseUserTask_Resources.Database_name_is_null_or_empty, nameof(connectionInfo.DatabaseName));
			}
			
			if (serviceAccount == null)
			{
				throw new ArgumentException(DatabaseUserTask_Resources.Service_account_is_null, nameof(serviceAccount));
			}
			
			using (DatabaseUtils databaseUtils = new DatabaseUtils(new SqlConnectionHelper(connectionInfo, LogComponent)))
			{
				// The log line that follows records the account, server and database names, in
				// that order.
				databaseUtils.RemoveDatabaseAccount(serviceAccount);
			}

			LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, DatabaseUserTask_Resources.Removed_user_from_database, serviceAccount.AccountName, connectionInfo.ServerName, connectionInfo.DatabaseName));
		}
    }
}
