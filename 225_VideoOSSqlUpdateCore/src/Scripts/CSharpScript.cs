/*
 * A script step whose work is a delegate run against the open connection rather than SQL text. By
 * default it is an upgrade script that runs in a transaction, so DbOperations records its version
 * after it. Execute ignores the schema and the placeholder replacements. On failure it logs the
 * name, message and stack trace, then rethrows so the caller's transaction handling sees the
 * error.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    public class CSharpScript : ScriptBase
    {
        private readonly Action<DatabaseConnection> _action;

        public CSharpScript(
            string name,
            Action<DatabaseConnection> action,
            Version version,
            bool isUpgradeScript = true,
            bool supportsTransactions = true) : base(name, version, isUpgradeScript, supportsTransactions)
        {
            _action = action;
        }

        /// <summary>
        /// Executed the script action. Does not support replacing placeholders in the C# code.
        /// </summary>
        public override void Execute(
            DatabaseConnection dbConnection,
            string dbSchema,
            IEnumerable<KeyValuePair<string, string>> scriptContentReplacements,
            ILogger logger)
        {
            try
            {
                _action(dbConnection);
            }
            catch (Exception ex)
            {
                logger.LogDebug("Script '{ScriptName}' action failed", Name);
                logger.LogError("{Exception}", ex.Message);
                logger.LogError("{ExceptionStackTrace}", ex.StackTrace);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
    }
}
