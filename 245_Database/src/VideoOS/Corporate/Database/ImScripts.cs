using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using VideoOS.SqlUpdate.Core.Scripts;

namespace VideoOS.Corporate.Database
{
    /// <summary>
    /// Supplies the scripts for the IM database, read from the Scripts.IM resources.
    /// </summary>
    internal class ImScripts : ScriptListFactoryBase
    {
        public ImScripts(ILogger logger) : base(logger, "VideoOS.Database", "VideoOS.Corporate.Database.Scripts.IM")
        {
        }

        /*
         * Add all IM upgrade scripts to this list. These script will have, from file name, and upon startup, been sorted in this order:
         * For Example: Upgrade.20.1.1.sql will run before Upgrade.20.1.2.sql
         *              Upgrade.20.2.1.sql will run after  Upgrade.20.1.2.sql, because of version comparison of 20.2 > 20.1
         */
        public override IReadOnlyList<ScriptBase> GetUpgradeScripts()
        {
            // There is one upgrade only. Later scripts need versions above 23.1.01 to run after
            // it.
            return new List<ScriptBase>
            {
                // Upgrades going from 22.3 to 23.1
                CreateSqlScript(new System.Version("23.1.01"), "SIDToString")
            };
        }

        /*
         * Add the IM Baseline scripts to this list.
         */
        public override IReadOnlyList<ScriptBase> GetBaselineScripts()
        {
            // The list is empty, so no baseline scripts run for the IM database.
            return new List<ScriptBase>
            {
            };
        }
    }
}
