/*
 * Page actions for the installer page named DatabaseExistingType. Before the page shows, they find
 * out whether the target database can already be opened and record that as InstallDatabaseExists.
 * Before the user leaves, they check the connection, the overwrite confirmation and the SQL Server
 * version. Both handlers first merge missing page parameters into GlobalData through GetSettings,
 * then work from a snapshot of it. Every connection is built from SQL_CONNECTION_STRING_MS when
 * that key is present, and otherwise from SQL_CONNECTION_STRING_LOG. Errors from
 * DatabaseErrorCheckHelper reach the caller as UIFrameworkErrorException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.UI.Framework.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// Before activate page, //Set settings and database existing parameter
	/// Before leave page, //Check settings and database existing
    /// </summary>
    public class DbExistingPageActions : PageSetupActionsBase
    {
        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        /// <value>The name of the page.</value>
        public override string PageName
        {
            // This string is the page name the base class exposes through PageName.
            get { return "DatabaseExistingType"; }
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            // True only when the key exists and its value is exactly "1".
            bool installOnly = parameters.ContainsKey("InstallNewServerChecked") && parameters["InstallNewServerChecked"] == "1";
            var isSqlInstalled = DatabaseCommon.IsDefaultInstancePresent();
            // When a new SQL Server is to be installed and no default instance is present, the
            // method returns false without reading settings or probing any database.
            if (installOnly && (!isSqlInstalled)) // User wants to install SQL server, no need to check for existing database.
            {
                return false;
            }
            
            // The snapshot is taken only after missing parameters have been copied into
            // GlobalData, so the connection-string keys below can come from either source.
            var settings = GetSettings(parameters);

            //
            // Stupid things happens when serverName==null... then you get wrong connection string so it must be checked
            //
            IDatabaseConnectionInfo info;
            // The MS connection string is preferred over the LOG one, and having neither is an
            // error.
            if (settings.ContainsKey("SQL_CONNECTION_STRING_MS"))
            {
                info = new DatabaseConnectionInfo(settings["SQL_CONNECTION_STRING_MS"]);
            }
            else if (settings.ContainsKey("SQL_CONNECTION_STRING_LOG"))
            {
                info = new DatabaseConnectionInfo(settings["SQL_CONNECTION_STRING_LOG"]);
            }
            else
            {
                throw new Exception("No connection string defined for MS and Log Server");
            }

            var sqlConnectionManager = new SqlConnectionManager(info);

            // True means the connection to the named database opened; any failed open gives False.
            if (DatabaseErrorCheckHelper.DatabaseExistsWithoutException(sqlConnectionManager))
            {
                parameters["InstallDatabaseExists"] = "True";
                GlobalData.SetValue("InstallDatabaseExists", "True", "DbExistingPageActions.BeforeActivatePage()");
            }
            else
            {
                parameters["InstallDatabaseExists"] = "False";
                GlobalData.SetValue("InstallDatabaseExists", "False", "DbExistingPageActions.BeforeActivatePage()");
            }
            return true;
        }

        /// <summary>
        /// Returns a GlobalData snapshot after ValidateParameters has filled in keys that
        /// GlobalData lacks. GlobalData values always win over parameters, and the snapshot is read
        /// again only when something was written.
        /// </summary>
        private Dictionary<string, string> GetSettings(Dictionary<string, string> parameters)
        {
            Dictionary<string, string> settings = GlobalData.ToDict();
             if (ValidateParameters(settings, parameters))
            {
                // A second snapshot is taken so that the values just written are included.
                settings = GlobalData.ToDict();
            }

             return settings;
        }        

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public override bool BeforeLeavePage(Dictionary<string, string> parameters)
        {
            // ValidateParameters reads parameters["SQL-KEEP-DATA"] and
            // parameters["SQL-CREATE-DATABASE"] whenever GlobalData lacks those keys, so one of
            // the two sources must supply each key or the indexer throws KeyNotFoundException; the
            // lookup of SQL-CREATE-DATABASE below also depends on this.
            var settings = GetSettings(parameters);

            // Check if user does not want us to create a new database.
            if (settings["SQL-CREATE-DATABASE"] == "no")
            {
                // Verify user did confirm overwrite
                if (settings.ContainsKey("SQL_CONFIRM_OVERWRITE") && settings["SQL_CONFIRM_OVERWRITE"] == bool.FalseString)
                {
                    // Blocks leaving only when the confirmation is present and equals "False"; a
                    // missing confirmation key does not block.
                    return false;
                }
                
                // CheckConnection either returns true or throws, so leaving is blocked here
                // through an exception.
                if (!CheckConnection(settings))
                {
                    return false;
                }
            }
            else // Check connection and SQL server version
            {
                // Here a new database is requested, so the code checks whether one already answers
                // at the target before allowing the user to go on.
                using (new ShowWaitCursor())
                {
                    IDatabaseConnectionInfo info;
                    if (settings.ContainsKey("SQL_CONNECTION_STRING_MS"))
                    {
                        info = new DatabaseConnectionInfo(settings["SQL_CONNECTION_STRING_MS"]);
                    }
                    else if (settings.ContainsKey("SQL_CONNECTION_STRING_LOG"))
                    {
                        info = new DatabaseConnectionInfo(settings["SQL_CONNECTION_STRING_LOG"]);
                    }
                    else
                    {
                        throw new Exception("No connection string defined for MS and Log Server");
                    }                    
                
                    ISqlConnectionManager sqlConnectionManager = new SqlConnectionManager(info);
                    // A reachable database triggers the defaults and checks below.
                    if (DatabaseErrorCheckHelper.DatabaseExistsWithoutException(sqlConnectionManager))
                    {
                        // Without an installation mode, defaults are filled in and the connection
                        // is checked; any key already in the snapshot is left unchanged.
                        if (!settings.ContainsKey("INSTALLATION_MODE"))
                        {
                            if (!settings.ContainsKey("SQL-CREATE-DATABASE"))
                            {
                                GlobalData.SetValue("SQL-CREATE-DATABASE", "no", "DbExistingPageActions.BeforeLeavePage()");
                            }

                            if (!settings.ContainsKey("SQL-KEEP-DATA"))
                            {
                                GlobalData.SetValue("SQL-KEEP-DATA", "yes", "DbExistingPageActions.BeforeLeavePage()");
                            }

                            // On a failed connection the helper throws, so this return is not
                            // reached in that case.
                            if (!CheckConnection(settings))
                            {                                
                                return false;
                            }
                        }
                        
                        // Check minimum version of SQL server.
                        var error = DatabaseErrorCheckHelper.CheckSelectedDB(sqlConnectionManager);
                        // Only the version error is raised here; a missing sysadmin role or a
                        // connection error from CheckSelectedDB is ignored on this path.
                        if (error == DataBaseErrorString.SQLServerNotSupported)
                        {
                            Logging.LogManager.Write(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.Database_NotSupportedSQLVersion, DatabaseErrorCheckHelper.MinimumSupportedSqlVersionYear));
                            DatabaseErrorCheckHelper.ThrowErrorMessage(error);
                        }
                    }
                    else // The database doesn't exist.
                    {
                        // A second probe of the same database: if it now opens, this throws the
                        // "database exists" error; if the open still fails it returns false, and
                        // leaving the page continues.
                        if (DatabaseErrorCheckHelper.DatabaseExists(sqlConnectionManager, true))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a connection manager from the preferred connection string and checks that the
        /// existing database opens. It returns true on success; on failure the helper throws
        /// UIFrameworkErrorException, which reaches the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private bool CheckConnection(Dictionary<string, string> settings)
        {
            // Check connection
            using (new ShowWaitCursor())
            {
                IDatabaseConnectionInfo info;
                if (settings.ContainsKey("SQL_CONNECTION_STRING_MS"))
                {
                    info = new DatabaseConnectionInfo(settings["SQL_CONNECTION_STRING_MS"]);
                }
                else if (settings.ContainsKey("SQL_CONNECTION_STRING_LOG"))
                {
                    info = new DatabaseConnectionInfo(settings["SQL_CONNECTION_STRING_LOG"]);
                }
                else
                {
                    throw new Exception("No connection string defined for MS and Log Server");
                }                    
                
                ISqlConnectionManager sqlConnectionManager = new SqlConnectionManager(info);

                // CheckConnectionToExistingDatabase also clears the stored driver message before
                // it tries, so a thrown error shows only this attempt's detail.
                if (!DatabaseErrorCheckHelper.CheckConnectionToExistingDatabase(sqlConnectionManager))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Copies each listed key from parameters into GlobalData only when GlobalData does not
        /// have it yet, and reports whether anything was written. For example, if GlobalData lacks
        /// SQL_CONNECTION_STRING_MS and parameters has it, the value is written, the method returns
        /// true, and GetSettings reads the snapshot again.
        /// </summary>
        private bool ValidateParameters(Dictionary<string,string> settings, Dictionary<string, string> parameters)
        {
            bool anyUpdates = false;
            if (!settings.ContainsKey("SQL_CONNECTION_STRING_MS") && parameters.ContainsKey("SQL_CONNECTION_STRING_MS"))
            {
                GlobalData.SetValue("SQL_CONNECTION_STRING_MS", parameters["SQL_CONNECTION_STRING_MS"], "dbExistSetupActions.BeforeLeavePageValidateParams()");
                anyUpdates = true;
            }
            if (!settings.ContainsKey("SQL_CONNECTION_STRING_LOG") && parameters.ContainsKey("SQL_CONNECTION_STRING_LOG"))
            {
                GlobalData.SetValue("SQL_CONNECTION_STRING_LOG", parameters["SQL_CONNECTION_STRING_LOG"], "dbExistSetupActions.BeforeLeavePageValidateParams()");
                anyUpdates = true;
            }
            if (!settings.ContainsKey("IS_EXTERNALLY_MANAGED") && parameters.ContainsKey("IS_EXTERNALLY_MANAGED"))
            {
                GlobalData.SetValue("IS_EXTERNALLY_MANAGED", parameters["IS_EXTERNALLY_MANAGED"], "dbExistSetupActions.BeforeLeavePageValidateParams()");
                anyUpdates = true;
            }
            // Unlike the connection strings, these two keys are copied without checking parameters
            // first, so parameters must contain them whenever GlobalData does not.
            if (!settings.ContainsKey("SQL-KEEP-DATA"))
            {
                GlobalData.SetValue("SQL-KEEP-DATA", parameters["SQL-KEEP-DATA"], "dbExistSetupActions.BeforeLeavePageValidateParams()");
                anyUpdates = true;
            }
            if (!settings.ContainsKey("SQL-CREATE-DATABASE"))
            {
                GlobalData.SetValue("SQL-CREATE-DATABASE", parameters["SQL-CREATE-DATABASE"], "dbExistSetupActions.BeforeLeavePageValidateParams()");
                anyUpdates = true;
            }
            // INSTALLATION_MODE is copied only when parameters supplies it, so when it is absent
            // from both, BeforeLeavePage applies its defaults.
            if (parameters.ContainsKey("INSTALLATION_MODE") &&
                !settings.ContainsKey("INSTALLATION_MODE"))
            {
                GlobalData.SetValue("INSTALLATION_MODE", parameters["INSTALLATION_MODE"], "dbExistSetupActions.BeforeLeavePageValidateParams()");
                anyUpdates = true;
            }
            // False means GlobalData was not changed, so the first snapshot is still current.
            return anyUpdates;
        }
    }
}
