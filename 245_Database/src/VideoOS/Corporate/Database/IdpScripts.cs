using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using VideoOS.SqlUpdate.Core.Scripts;

namespace VideoOS.Corporate.Database
{
    /// <summary>
    /// Supplies the ordered upgrade and baseline scripts for the IDP database from the Scripts.IDP
    /// resources.
    /// </summary>
    internal class IdpScripts : ScriptListFactoryBase
    {
        public IdpScripts(ILogger logger) : base(logger, "VideoOS.Database", "VideoOS.Corporate.Database.Scripts.IDP")
        {
        }

        /*
         * Add all Idp upgrade scripts to this list. These script will have, from file name, and upon startup, been sorted in this order:
         * For Example: Upgrade.20.1.1.sql will run before Upgrade.20.1.2.sql
         *              Upgrade.20.2.1.sql will run after  Upgrade.20.1.2.sql, because of version comparison of 20.2 > 20.1
         */
        public override IReadOnlyList<ScriptBase> GetUpgradeScripts()
        {
            // The versions 23.1.01 to 23.1.06 fix the run order. A new script needs a higher
            // version than the last one to run after it. CorporateDataMigration depends on the
            // tables set up by the scripts before it.
            return new List<ScriptBase>
            {
                // Upgrades going from 22.3 to 23.1
                CreateSqlScript(new System.Version("23.1.01"), "SIDToString"),
                CreateSqlScript(new System.Version("23.1.02"), "ConfigurationDbScript"),
                CreateSqlScript(new System.Version("23.1.03"), "CorporateDataMigration"),
                CreateSqlScript(new System.Version("23.1.04"), "ApplicationDbScript"),
                CreateSqlScript(new System.Version("23.1.05"), "PersistedGrantDbScript"),
                CreateSqlScript(new System.Version("23.1.06"), "DataMigration")
            };
        }

        /*
         * Add the idp Baseline scripts to this list.
         */
        public override IReadOnlyList<ScriptBase> GetBaselineScripts()
        {
            // The baseline runs in list order: tables first, then data, indexes, foreign keys and
            // functions. Foreign keys come after the data so the inserts are not blocked by them.
            return new List<ScriptBase>
            {
                CreateBaselineScript("Baseline.Tables"),
                CreateBaselineScript("Baseline.Data"),
                CreateBaselineScript("Baseline.Indexes"),
                CreateBaselineScript("Baseline.ForeignKeys"),
                CreateBaselineScript("Baseline.UserDefinedFunctions")
            };
        }
    }
}
