/*
 * Runs a sequence of scripts on one connection with one set of replacements, one version provider
 * and one schema for all of them. These match the per-script parameters of
 * IDbOperations.ExecuteScript.
 */
using System.Collections.Generic;
using VideoOS.SqlUpdate.Core.Providers;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    public interface IScriptsExecutor
    {
        void Execute(DatabaseConnection connection, IEnumerable<ScriptBase> scripts,
                             IEnumerable<KeyValuePair<string, string>> scriptContentReplacements, IDatabaseVersionProvider databaseVersionProvider, string dbSchema);
    }
}
