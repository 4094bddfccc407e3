using System;
using System.Collections.Generic;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    public interface IScriptsCollector
    {
        /// <summary>
        /// A current version may narrow the scripts returned; null means none is given.
        /// </summary>
        IReadOnlyList<ScriptBase> GetGlobalScripts(string scriptType, Version currentDbVersion = null, bool scriptsAreTemp = false);

        /// <summary>
        /// The version-named script files of a folder that are newer than the current version, in
        /// version order.
        /// </summary>
        IReadOnlyList<Script> GetVersionedScripts(string path, Version currentDbVersion, bool addTempScripts);

        IReadOnlyList<Script> GetAllScripts(string path, bool isTemp, bool addPostScript);

        IReadOnlyList<SqlScript> GetBaselineScripts(IEnumerable<string> scriptNames);
    }
}
