using System;
using System.Collections.Generic;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    /// <summary>
    /// A parsed script file. The version orders it among the other scripts, and the post-script,
    /// when present, runs after it.
    /// </summary>
    public class Script : ScriptBase
    {
        public string FilePath { get; }

        public Version Version { get; }

        public IPostScript PostScript { get; }

        public bool IsTempScript { get; }

        public Script
        (
            string name,
            IEnumerable<string> statements,
            bool supportsTransactions,
            string filePath,
            Version version,
            IPostScript postScript,
            bool isTempScript
        ) : base(name, statements, supportsTransactions)
        {
            FilePath = filePath;
            Version = version;
            PostScript = postScript;
            IsTempScript = isTempScript;
        }
    }
}
