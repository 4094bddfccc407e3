/*
 * Checks a SQL Server connection and turns each failure into a localized
 * UIFrameworkErrorException, and also starts, stops or restarts Windows services. The check
 * methods open a connection through ISqlConnectionManager and map a DatabaseException number to a
 * DataBaseErrorString. ThrowErrorMessage then turns that value into the exception text.
 * ThrowErrorMessage always throws, so a check method that calls it ends by throwing rather than by
 * returning false. The static _sqlErrorMessage is shared by all the checks: it keeps the driver
 * message from the last failed check and is added to the next thrown error, so callers that want a
 * fresh message must clear it first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Globalization;
using System.ServiceProcess;
using VideoOS.Installer.Logging;
using VideoOS.Installer.UI.Framework.Properties;
using Environment = System.Environment;

namespace VideoOS.Installer.UI.Framework
{
    public static class DatabaseErrorCheckHelper
    {
        /// <summary>
        /// Raw driver message from the most recent failed connection or query.
        /// CheckConnectionToExistingDatabase and CheckServerConnection reset it to empty,
        /// CheckSelectedDB sets it only on failure, and DatabaseExists never touches it, so
        /// ThrowErrorMessage may append a message left over from an earlier call.
        /// </summary>
        private static string _sqlErrorMessage = null;
        /// <summary>
        /// Lowest SQL Server major version accepted by IsSQLServerSupported; it is also the key
        /// looked up in sqlServerVersions to get the year shown to the user, so any value used here
        /// must have an entry in that dictionary.
        /// </summary>
        private const int MINIMUM_SUPPORTED_SQL_MAJOR_VERSION = 13;

        // Dictionary containing the any SQL Server major versions with the matching release year.
        //
        // Guidelines for updating this list:
        // https://learn.microsoft.com/en-us/sql/database-engine/install-windows/database-engine-versions?view=sql-server-2017#example
        //
        // Known versions:
        // - 13.0 - SQL Server 2016
        // - 14.0 - SQL Server 2017
        // - 15.0 - SQL Server 2019
        // - 16.0 - SQL Server 2022
        private static readonly ReadOnlyDictionary<int, int> sqlServerVersions = new ReadOnlyDictionary<int, int>(
                new Dictionary<int, int> {
                    { 13, 2016 },            // SQL Server 2016
                    { 14, 2017 },            // SQL Server 2017
                    { 15, 2019 },            // SQL Server 2019
                    { 16, 2022 }             // SQL Server 2022
                }
            );

        /// <summary>
        /// Gets the minimum supported SQL server version year. 
        /// </summary>
        /// <value>
        /// The minimum supported year version.
        /// </value>
        public static int MinimumSupportedSqlVersionYear => sqlServerVersions[DatabaseErrorCheckHelper.MINIMUM_SUPPORTED_SQL_MAJOR_VERSION];

        /// <summary>
        /// Builds the message for the given error and always throws UIFrameworkErrorException, in
        /// both branches below, so code after a call to it is not reached. The text is the
        /// connection-error headline, then the error-specific resource, then _sqlErrorMessage when
        /// that is set.
        /// </summary>
        public static void ThrowErrorMessage(DataBaseErrorString errorString)
        {
            // DataBaseErrorString.Empty and any other value without a case keep this empty text,
            // so the exception then holds only the headline plus any stored driver message.
            string errorMessage = String.Empty;
            switch (errorString)
            {
                case DataBaseErrorString.DatabaseNotFound:
                    errorMessage = Resources.Database_ErrorDbNotFound;
                    break;

                case DataBaseErrorString.LoginDoesNotHaveSysAdmin:
                    errorMessage = Resources.Database_ErrorAdminRights;
                    break;

                case DataBaseErrorString.LoginError:
                    errorMessage = Resources.Database_ErrorLogin;
                    break;

                case DataBaseErrorString.ImpossibleOverwrite:
                    errorMessage = Resources.Database_ErrorOverwriteImpossible;
                    break;

                // UnknownError has no resource of its own and shows the same server-not-found
                // text.
                case DataBaseErrorString.ServerNotFound:
                case DataBaseErrorString.UnknownError:
                    errorMessage = Resources.Database_ErrorServerNotFound;
                    break;

                case DataBaseErrorString.CannotStartService:
                    errorMessage = Resources.Database_CoundNotRestartService;
                    break;

                case DataBaseErrorString.DbupdateExceprion:
                    errorMessage = Resources.Database_dbupdateException;
                    break;
                case DataBaseErrorString.DbupdateFailed:
                    errorMessage = Resources.Database_dbupdateFailed;
                    break;

                case DataBaseErrorString.NeedRestartService:
                    errorMessage = Resources.Database_RestartSQLServerNeededText;
                    break;

                case DataBaseErrorString.DatabaseExists:
                    errorMessage = Resources.Database_Exists;
                    break;
                case DataBaseErrorString.SQLServerNotSupported:
                    // The message is filled in with the minimum supported year; with a minimum
                    // major version of 13 that is sqlServerVersions[13], which is 2016.
                    errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.Database_NotSupportedSQLVersion, DatabaseErrorCheckHelper.MinimumSupportedSqlVersionYear);
                    break;
            }

            // The driver detail is appended only when an earlier check left a non-empty message;
            // null and empty both give the two-part form.
            if (!string.IsNullOrEmpty(_sqlErrorMessage))
            {
                throw new UIFrameworkErrorException(string.Format("{0}{1}{2}",
                    Resources.DatabaseInstallType_ConnectionErrorHeadLine + Environment.NewLine,
                    errorMessage + Environment.NewLine, _sqlErrorMessage), true);
            }
            else
            {
                throw new UIFrameworkErrorException(string.Format("{0}{1}",
                    Resources.DatabaseInstallType_ConnectionErrorHeadLine + Environment.NewLine, errorMessage), true);
            }
        }

        /// <summary>
        /// Opens a connection to the configured database. It returns true when the connection
        /// opens, and otherwise throws through ThrowErrorMessage, so callers never see false. The
        /// stored driver message is reset first, so a thrown error carries only this attempt's
        /// message.
        /// </summary>
        public static bool CheckConnectionToExistingDatabase(VideoOS.Utilities.Database.ISqlConnectionManager sqlConnectionManager)
        {
            if (sqlConnectionManager == null)
            {
                throw new ArgumentNullException("sqlConnectionManager");
            }

            // clear error string
            _sqlErrorMessage = string.Empty;
            // Empty marks success; only the catch block below changes it.
            DataBaseErrorString errorString = DataBaseErrorString.Empty;

            using (var sqlConnection = sqlConnectionManager.GetSqlConnection())
            {
                try
                {
                    sqlConnection.Open();
                }
                catch (VideoOS.Utilities.Database.DatabaseException dbException)
                {
                    _sqlErrorMessage = dbException.Message;
                    // Driver error numbers 17 and 4060 count as DatabaseNotFound; every other
                    // number is treated as a login error.
                    switch (dbException.Number)
                    {
                        case 17:
                            errorString = DataBaseErrorString.DatabaseNotFound;
                            break;
                        case 4060:
                            errorString = DataBaseErrorString.DatabaseNotFound;
                            break;
                        default:
                            errorString = DataBaseErrorString.LoginError;
                            break;
                    }
                }
            }

            // ThrowErrorMessage throws, so the return false below is never reached.
            if (errorString != DataBaseErrorString.Empty)
            {
                ThrowErrorMessage(errorString);
                return (false);
            }
            return (true);
        }

        /// <summary>
        /// Calls DatabaseExists with throwDbExist set to true, which throws only when the
        /// connection opens. That exception is caught and reported as true, so the result is true
        /// when the database can be opened and false when opening fails with a DatabaseException.
        /// </summary>
        public static bool DatabaseExistsWithoutException(VideoOS.Utilities.Database.ISqlConnectionManager sqlConnectionManager)
		{
            try
			{
                return DatabaseErrorCheckHelper.DatabaseExists(sqlConnectionManager, true);
			}
            catch (UIFrameworkErrorException)
			{
                return true;
			}
		}

        /// <summary>
        /// Probes the database by opening a connection and logs the server, the database name and
        /// the mapped result. With throwDbExist true, a successful open throws the "database
        /// exists" error and a failed open returns false. With throwDbExist false, a failed open
        /// throws the mapped error and a successful open returns false. It does not set
        /// _sqlErrorMessage, so any appended detail comes from an earlier check.
        /// </summary>
        public static bool DatabaseExists(VideoOS.Utilities.Database.ISqlConnectionManager sqlConnectionManager, bool throwDbExist)
        {
            if (sqlConnectionManager == null)
            {
                throw new ArgumentNullException("sqlConnectionManager");
            }

            DataBaseErrorString errorString = DataBaseErrorString.Empty;

            using (var sqlConnection = sqlConnectionManager.GetSqlConnection())
            {
                try
                {
                    sqlConnection.Open();
                }
                catch (VideoOS.Utilities.Database.DatabaseException dbException)
                {
                    // The error-number mapping matches CheckConnectionToExistingDatabase: 17 and
                    // 4060 mean DatabaseNotFound, and anything else means LoginError.
                    switch (dbException.Number)
                    {
                        case 17:
                        case 4060:
                            errorString = DataBaseErrorString.DatabaseNotFound;
                            break;

                        default:
                            errorString = DataBaseErrorString.LoginError;
                            break;
                    }
                }
            }

            LogManager.Write("Check DatabaseExists() Data Server: " + sqlConnectionManager.ServerName + " Database Name: " +
                             sqlConnectionManager.DatabaseName);
            LogManager.Write("Check DatabaseExists() result: " + errorString);

            // The flag reverses which outcome is treated as the error: an existing database, or a
            // failed connection.
            if (throwDbExist)
            {
                if (errorString == DataBaseErrorString.Empty)
                {
                    ThrowErrorMessage(DataBaseErrorString.DatabaseExists);
                    return true;
                }
            }
            else
            {
                if (errorString != DataBaseErrorString.Empty)
                {
                    ThrowErrorMessage(errorString);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs two checks in order on the selected server: whether the login holds the sysadmin
        /// role, then whether the server's major version is supported. It returns the first problem
        /// found, or Empty when both pass. Driver failures are mapped to an error value instead of
        /// being thrown, and their message is kept in _sqlErrorMessage.
        /// </summary>
        public static DataBaseErrorString CheckSelectedDB(VideoOS.Utilities.Database.ISqlConnectionManager sqlConnectionManager)
        {
            if (sqlConnectionManager == null)
            {
                throw new ArgumentNullException("sqlConnectionManager");
            }

            string query;

            using (var sqlConnection = sqlConnectionManager.GetSqlConnection())
            {
                try
                {
                    // The batch always selects exactly one int, 1 or 0, so the cast of
                    // ExecuteScalar below gets a boxed int.
                    query = @"IF IS_SRVROLEMEMBER('sysadmin') = 1 SELECT 1 ELSE SELECT 0";
                    using (var cmd = sqlConnection.CreateCommand(query))
                    {
                        // A login without sysadmin returns at once, before the version is checked.
                        if ((int)cmd.ExecuteScalar() == 0)
                        {
                            return DataBaseErrorString.LoginDoesNotHaveSysAdmin;
                        }

                        // Starts as NotSupported, so a version string that fails to parse is
                        // rejected, not passed.
                        var isSupported = SQLServer.NotSupported;
                        try
                        {
                            isSupported = IsSQLServerSupported(sqlConnection.ServerVersion);
                        }
                        catch (FormatException)
                        {
                            LogManager.Write(string.Format(CultureInfo.CurrentCulture, "Check for SQL server version failed due to the wrong format of the input version parameter: '{0}'", sqlConnection.ServerVersion));
                        }
                        // Example: ServerVersion "15.00.2000" has major 15, which is at least 13,
                        // so it is Supported and the method goes on to return Empty.
                        if (isSupported != SQLServer.Supported)
                        {
                            return DataBaseErrorString.SQLServerNotSupported;
                        }
                    }
                }
                catch (VideoOS.Utilities.Database.DatabaseException dbException)
                {
                    // The message is stored so that a later ThrowErrorMessage call can show the
                    // driver detail.
                    _sqlErrorMessage = dbException.Message;
                    // Numbers 2 and 17 map to ServerNotFound, 18452 and 18456 to LoginError, and
                    // all others to UnknownError.
                    switch (dbException.Number)
                    {
                        case 2:
                        case 17:
                            return DataBaseErrorString.ServerNotFound;

                        case 18452:
                        case 18456:
                            return DataBaseErrorString.LoginError;

                        default:
                            return DataBaseErrorString.UnknownError;
                    }
                }
            }
            // Reached only when the login is sysadmin and the version is supported.
            return (DataBaseErrorString.Empty);
        }

        /// <summary>
        /// Clears the stored driver message, logs the target, and runs CheckSelectedDB. It returns
        /// true when that check finds nothing; otherwise ThrowErrorMessage throws with the mapped
        /// error, so false is never returned.
        /// </summary>
        public static bool CheckServerConnection(VideoOS.Utilities.Database.ISqlConnectionManager sqlConnectionManager)
        {
            if (sqlConnectionManager == null)
            {
                throw new ArgumentNullException("sqlConnectionManager");
            }

            // clear error string
            _sqlErrorMessage = string.Empty;
            LogManager.Write("Check CheckServerConnection() Data Server: " + sqlConnectionManager.ServerName + " Database Name: " + sqlConnectionManager.DatabaseName + " ");

            // The clear above must come first, so that only a failure from this call adds detail
            // to the thrown message.
            var error = CheckSelectedDB(sqlConnectionManager);
            if (error != DataBaseErrorString.Empty)
            {
                ThrowErrorMessage(error);
                return (false);
            }

            return (true);
        }

        /// <summary>
        /// Starts the named service and blocks until it reports Running. Any exception from the
        /// controller, including the timeout from WaitForStatus, is rethrown to the caller.
        /// </summary>
        public static void StartService(string serviceName, int timeoutMilliseconds)
        {
            System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController(serviceName);
            try
            {
                var timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                service.Start();
                // WaitForStatus throws System.ServiceProcess.TimeoutException if Running is not
                // reached within the timeout.
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Stops the named service and blocks until it reports Stopped, with the same error
        /// handling as StartService.
        /// </summary>
        public static void StopService(string serviceName, int timeoutMilliseconds)
        {
            System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController(serviceName);
            try
            {
                var timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Stops and then starts the service within one shared timeout budget. It returns true when
        /// both steps finish, and false when any step throws, instead of passing the exception on.
        /// </summary>
        public static bool RestartService(string serviceName, int timeoutMilliseconds)
        {
            System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController(serviceName);
            try
            {
                int millisec1 = Environment.TickCount;
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                service.Stop();
                service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                // count the rest of the timeout
                int millisec2 = Environment.TickCount;
                // The start step gets only the time the stop step left. For example, with a 30000
                // ms budget and a stop that took 4000 ticks, the start waits up to 26000 ms.
                timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - (millisec2 - millisec1));

                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (Exception ex)
            {
                var ex2 = new UIFrameworkErrorException(ex.Message, false);
                // Any failure, in either the stop step or the start step, ends here as false.
                return false;
            }
            return true;
        }

        public enum SQLServer
        {
            /// <summary>
            /// Supported SQL version
            /// </summary>
            Supported,

            /// <summary>
            /// Unsupported SQL version
            /// </summary>
            NotSupported,
        }

        /// <summary>
        /// Parses a "major.minor[.build[.revision]]" string and compares its major part with the
        /// minimum. A null input gives NotSupported. A string that System.Version cannot parse
        /// throws, and CheckSelectedDB catches only FormatException from it.
        /// </summary>
        public static SQLServer IsSQLServerSupported(string version)
        {
            if (version != null)
            {
                // Example: "12.0.6024" parses with Major 12, which is below 13, so the method
                // returns NotSupported.
                var value = new Version(version);
                if (value.Major >= DatabaseErrorCheckHelper.MINIMUM_SUPPORTED_SQL_MAJOR_VERSION)
                {
                    return SQLServer.Supported;
                }
            }
            return SQLServer.NotSupported;
        }
    }
}
