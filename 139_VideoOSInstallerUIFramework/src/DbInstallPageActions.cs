using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Logging;
using VideoOS.Utilities.Database;
using System;


namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// Create a new extension class (or copy this class) with Validate and If code to
    /// extend functionality for a database install page.
    /// </summary>
    public class DbInstallPageActions : PageSetupActionsBase
    {
        #region Base class overrides
        /// <summary>
        /// Default page name for database install type page. You can set this to another
        /// that is appropriate for your implementation of the wizard pages and it will
        /// be triggered accordingly. Could also override DetectOverrideConditions method
        /// to tell wizard to run for multiple pages.
        /// </summary>
        public override string PageName
        {
            get { return "DatabaseInstallTypePage"; }
        }

        /// <summary>
        /// Called before the page is activated.  Setup to valid parameters for next page.
        /// </summary>
        /// <param name="parameters">Dictionary of web injected parameters.</param>
        /// <returns>Always true</returns>
        public override bool BeforeActivatePage(Dictionary<string, string> parameters)
        {
            // A local server is only flagged for install when the page asks for one and no default
            // instance is registered; otherwise the flag is left as it was.
            if (parameters.ContainsKey("SQL-SERVER-LOCAL")
                && String.Compare(parameters["SQL-SERVER-LOCAL"], "yes", StringComparison.OrdinalIgnoreCase) == 0
                && !DatabaseCommon.IsDefaultInstancePresent())
                GlobalData.SetValue("InstallNewServerChecked", "1", "dbInstActionsPlugin.BeforeActivatePage()");

            // Indexed without a key check, so a missing SQL-CREATE-DATABASE entry throws
            // KeyNotFoundException before the method returns.
            GlobalData.SetValue("SQL-CREATE-DATABASE", parameters["SQL-CREATE-DATABASE"], "dbInstActionsPlugin.BeforeActivatePage()");
            return true; // ok to go to next page
        }

        /// <summary>
        /// Called before leaving the page.
        /// </summary>
        /// <param name="parameters">Dictionary of key/value pairs of parameters set from web page.</param>
        /// <returns>True if ok to leave the page</returns>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public override bool BeforeLeavePage(Dictionary<string, string> parameters)
        {            
            Dictionary<String,string> dict = GlobalData.ToDict();
            // Externally managed databases skip the connection check entirely; the comparison
            // ignores case, so "True" also matches.
            if (dict.ContainsKey("IS_EXTERNALLY_MANAGED") && dict["IS_EXTERNALLY_MANAGED"].Equals("true",StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            
            // The check runs only when InstallNewServerChecked is exactly "0"; a missing key or
            // any other value lets the page be left unchecked.
            if (dict.ContainsKey("InstallNewServerChecked") && dict["InstallNewServerChecked"] == "0")
            {
                using (new VideoOS.Installer.Common.Utilities.ShowWaitCursor())
                {
                    IDatabaseConnectionInfo dbConnInfo;
                    // The MS connection string takes precedence over the Log one when both are
                    // present.
                    if (dict.ContainsKey("SQL_CONNECTION_STRING_MS"))
                    {
                        dbConnInfo = new VideoOS.Utilities.Database.DatabaseConnectionInfo(dict["SQL_CONNECTION_STRING_MS"]);
                    }
                    else if (dict.ContainsKey("SQL_CONNECTION_STRING_LOG"))
                    {
                        dbConnInfo = new VideoOS.Utilities.Database.DatabaseConnectionInfo(dict["SQL_CONNECTION_STRING_LOG"]);
                    }
                    else
                    {
                        // Neither connection string being set is treated as a setup error rather
                        // than a failed check, so the page cannot be left quietly.
                        throw new Exception("No connection string defined for MS and Log Server");
                    }

                    // The connection is tested against the master database, so the check passes
                    // even if the target database does not exist yet.
                    return DatabaseErrorCheckHelper.CheckServerConnection(
                        new SqlConnectionManager(
                            dbConnInfo.CloneWithMasterDatabaseName(),
                            (VideoOS.Diagnostics.Logging.ILog)null));
                }
            }
            // Reached when a new local server will be installed, so there is no existing server to
            // test.
            return true; // ok to go to next page (if no action indicated)
        }
        #endregion

    }
}
