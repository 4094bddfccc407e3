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
    }
}
