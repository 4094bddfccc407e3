/*
 * Builds the update actions that the configurator runs, each from the subset of installer
 * parameters named by its filter list. Every Get method filters the parameters, reads each value
 * it needs with an empty string for a missing key, and constructs the action with a new
 * SqlExecuteHelper. A constructor failure is logged and replaced by an exception carrying that
 * step's resource message. The update and restart actions also need the edition, which GetSKU
 * takes from BASESYSTEM or detects through the service registration URI; if it can do neither, it
 * throws. The interface lets the configurator take any factory that supplies the four actions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EventServerDatabasePlugin.Resources;
using EventServerDbUpdate;
using EventServerDbUpdate.ScriptHelpers;
using EventServerDbUpdate.SqlHelpers;
using EventServerDbUpdate.UpdateActions;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;

namespace EventServerDatabasePlugin
{
    /// <summary>
    /// Each method returns an action that has not run yet; the caller decides when to call Update.
    /// </summary>
    public interface IUpdateProviderFactory
    {
        IUpdateAction GetCreateDbAction(List<IPackageParameter> installParameters);
        IUpdateAction GetAddDbUserAction(List<IPackageParameter> installParameters);
        IUpdateAction GetUpdateDbAction(List<IPackageParameter> installParameters);
        IUpdateAction GetRestartDbEngine(List<IPackageParameter> installParameters, bool singleUserMode);
    }


    public class UpdateProviderFactory : IUpdateProviderFactory
    {
        /// <summary>
        /// Subfolder next to this assembly, passed to the update action as its script root.
        /// </summary>
        private const string _dbScriptRootFolder = "DB";

        #region filters
        /// <summary>
        /// Only parameters whose Target is listed here are read for database creation.
        /// </summary>
        private List<string> _createDbParamFilter = new List<string>
            {
                InstallationParmeters.ConnectionString,
                InstallationParmeters.DatabaseSource,
                InstallationParmeters.DatabseName
            };

        /// <summary>
        /// The creation set plus the user and service accounts handed to the user action.
        /// </summary>
        private List<string> _addUserParamFilter = new List<string>
            {
                InstallationParmeters.ConnectionString,
                InstallationParmeters.DatabaseSource,
                InstallationParmeters.DatabseName,
                InstallationParmeters.UserAccount,
                InstallationParmeters.ServiceAccount,
            };


        private List<string> _updateDbParamFilter = new List<string>
             {
                 InstallationParmeters.ConnectionString,
                 InstallationParmeters.DatabaseSource,
                 InstallationParmeters.DatabseName,
                 InstallationParmeters.Sku
             };

        /// <summary>
        /// Omits the database name, because the restart action is given only the connection string,
        /// source, edition and mode.
        /// </summary>
        private List<string> _restartDbEngineParamFilter = new List<string>
             {
                 InstallationParmeters.ConnectionString,
                 InstallationParmeters.DatabaseSource,
                 InstallationParmeters.Sku
             };

        #endregion

        public IUpdateAction GetCreateDbAction(List<IPackageParameter> installParameters)
        {
            var parameterSet = InstallParamerterHelper.FilterParameters(installParameters, _createDbParamFilter);
            // A missing key yields an empty string instead of an exception. For example, with no
            // DBSERVERS parameter, dataBaseSource is passed as "".
            string dataBaseSource = parameterSet.ContainsKey(InstallationParmeters.DatabaseSource) ? parameterSet[InstallationParmeters.DatabaseSource] : "";
            string databaseName = parameterSet.ContainsKey(InstallationParmeters.DatabseName) ? parameterSet[InstallationParmeters.DatabseName] : "";
            string connectionString = parameterSet.ContainsKey(InstallationParmeters.ConnectionString) ? parameterSet[InstallationParmeters.ConnectionString] : "";
            try
            {
                // Only construction is guarded here. Failures inside Update are wrapped by
                // ServerConfigurator.
                return new CreateDatabaseAction(connectionString, databaseName, dataBaseSource, new SqlExecuteHelper());
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                // The original exception is only logged, and the thrown one carries just the
                // resource message.
                throw new Exception(EventServerDatabasePlugin.Resources.EventServerDatabasePlugin.DatabaseInstallationFailed);
            }
        }

        public IUpdateAction GetAddDbUserAction(List<IPackageParameter> installParameters)
        {
            var parameterSet = InstallParamerterHelper.FilterParameters(installParameters, _addUserParamFilter);
            string connectionString = parameterSet.ContainsKey(InstallationParmeters.ConnectionString) ? parameterSet[InstallationParmeters.ConnectionString] : "";
            string dataBaseSource = parameterSet.ContainsKey(InstallationParmeters.DatabaseSource) ? parameterSet[InstallationParmeters.DatabaseSource] : "";
            string databaseName = parameterSet.ContainsKey(InstallationParmeters.DatabseName) ? parameterSet[InstallationParmeters.DatabseName] : "";
            string userAccount = parameterSet.ContainsKey(InstallationParmeters.UserAccount) ? parameterSet[InstallationParmeters.UserAccount] : "";
            string serviceAccount = parameterSet.ContainsKey(InstallationParmeters.ServiceAccount) ? parameterSet[InstallationParmeters.ServiceAccount] : "";
            try
            {
                return new AddDbUserAction(connectionString, databaseName, dataBaseSource, userAccount, serviceAccount, new SqlExecuteHelper());
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                throw new Exception(EventServerDatabasePlugin.Resources.EventServerDatabasePlugin.AddDbUserFailed);
            }
        }

        public IUpdateAction GetUpdateDbAction(List<IPackageParameter> installParameters)
        {
            var parameterSet = InstallParamerterHelper.FilterParameters(installParameters, _updateDbParamFilter);
            string connectionString = parameterSet.ContainsKey(InstallationParmeters.ConnectionString) ? parameterSet[InstallationParmeters.ConnectionString] : ""; ;
            string datasource = parameterSet.ContainsKey(InstallationParmeters.DatabaseSource) ? parameterSet[InstallationParmeters.DatabaseSource] : ""; ;
            string databaseName = parameterSet.ContainsKey(InstallationParmeters.DatabseName) ? parameterSet[InstallationParmeters.DatabseName] : "";
            // Called outside the try. An edition failure therefore surfaces with GetSKU's own
            // DatabaseUpdateFailed message.
            SKU sku = GetSKU(installParameters);
            // CodeBase is a URI, so LocalPath turns it into a file path before its directory is
            // taken. For an assembly at C:\Plugins\P.dll, dbRootFolder becomes C:\Plugins\DB.
            string executingAssemblyfolder = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
            string dbRootFolder = Path.Combine(executingAssemblyfolder, _dbScriptRootFolder);
            try
            {
                return new DatabaseUpdateAction(connectionString, databaseName, datasource, dbRootFolder, sku, new SqlExecuteHelper(), new SqlScriptExecution(new SqlScriptFinder()));
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                throw new Exception(EventServerDatabasePlugin.Resources.EventServerDatabasePlugin.DatabaseUpdateFailed);
            }
        }

        public IUpdateAction GetRestartDbEngine(List<IPackageParameter> installParameters, bool singleUserMode)
        {
            var parameterSet = InstallParamerterHelper.FilterParameters(installParameters, _restartDbEngineParamFilter);
            string connectionString = parameterSet.ContainsKey(InstallationParmeters.ConnectionString) ? parameterSet[InstallationParmeters.ConnectionString] : ""; ;
            string datasource = parameterSet.ContainsKey(InstallationParmeters.DatabaseSource) ? parameterSet[InstallationParmeters.DatabaseSource] : ""; ;
            // For a restart, a failed edition lookup also reports DatabaseUpdateFailed, not
            // DatabaseEngineRestartFailed.
            SKU sku = GetSKU(installParameters);

            try
            {
                // Both restarts come from this method; singleUserMode alone distinguishes them.
                return new DatabaseEngineRestartAction(connectionString, datasource, sku, singleUserMode, new SqlExecuteHelper());
            }
            catch (Exception ex)
            {
                LogManager.Write(ex);
                throw new Exception(EventServerDatabasePlugin.Resources.EventServerDatabasePlugin.DatabaseEngineRestartFailed);
            }
        }

        /// <summary>
        /// An explicit BASESYSTEM value wins: "corporate" in any case gives Corporate (XPCO) and any
        /// other value, including empty, gives Advanced (XPE). Without it the edition is
        /// auto-detected through the service registration URI.
        /// </summary>
        private SKU GetSKU(List<IPackageParameter> installParameters)
        {
            // Uses its own filter, so callers' filters don't need to list the URI for detection to
            // work.
            var filter = new List<string>()
            {
                InstallationParmeters.Sku,
                InstallationParmeters.ServiceRegistrationServiceUri
            };

            var parameterSet = InstallParamerterHelper.FilterParameters(installParameters, filter);
            string sku;
            // Upper-casing uses the invariant culture, so casing rules do not vary by machine. For
            // example, "Corporate" becomes "CORPORATE" and gives XPCO, while "corporate " with a
            // trailing space gives XPE.
            if (parameterSet.TryGetValue(InstallationParmeters.Sku, out sku))          
                return (sku.ToUpperInvariant() == "CORPORATE") ? SKU.XPCO : SKU.XPE;
            
            else
            {
                if (parameterSet.ContainsKey(InstallationParmeters.ServiceRegistrationServiceUri))
                {
                    AutoDetectSystemAction action = new AutoDetectSystemAction();
                    // Detection messages reach the log while it runs; the handler is detached
                    // again in the finally block.
                    action.UpdateNotification += action_UpdateNotification;
                    try
                    {
                        return action.AutoDetectSystem(parameterSet[InstallationParmeters.ServiceRegistrationServiceUri]);
                    }
                    catch(Exception ex)
                    {
                        LogManager.Write(ex);
                        // A detection error is logged and replaced by DatabaseUpdateFailed, even
                        // when the caller is building a restart action.
                        throw new Exception(EventServerDatabasePlugin.Resources.EventServerDatabasePlugin.DatabaseUpdateFailed);
                    }
                    finally
                    {
                        action.UpdateNotification -= action_UpdateNotification;
                        
                    }
                }
                else
                    LogManager.Write("UpdateProviderFactory, Missing ServiceRegistrationServiceUri installer parameter when doing auto detect of system");
                // Reached only when the URI is absent, since the detection branch above always
                // returns or throws.
                throw new Exception(EventServerDatabasePlugin.Resources.EventServerDatabasePlugin.DatabaseUpdateFailed);
            }
        }
        /// <summary>
        /// Forwards action notifications to the log, just as ServerConfigurator does for queued
        /// actions.
        /// </summary>
        private void action_UpdateNotification(object o, UpdateEventArgs e)
        {
            LogManager.Write(e.Message);
        }
    }
}
