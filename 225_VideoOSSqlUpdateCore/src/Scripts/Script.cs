/*
 * Wraps a SQL script with its source file path, version, optional post-script and temporary flag,
 * and runs the post-script right after the script's statements.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    public class Script : SqlScript
    {
        public string FilePath { get; }

        public Version Version { get; }

        public IPostScript PostScript { get; }

        public bool IsTempScript { get; }

        /// <summary>
        /// The base receives a fifth argument that is true only when a version is given and the
        /// script is not temporary; a temp script passes false even with a version, and so does an
        /// unversioned one.
        /// </summary>
        public Script
        (
            string name,
            IEnumerable<string> statements,
            bool supportsTransactions,
            string filePath,
            Version version,
            IPostScript postScript,
            bool isTempScript
        ) : base(name, statements, version, isTempScript, version != null && !isTempScript, supportsTransactions)
        {
            FilePath = filePath;
            Version = version;
            PostScript = postScript;
            IsTempScript = isTempScript;
        }

        /// <summary>
        /// Runs the statements, then the post-script of this version, if one is registered.
        /// </summary>
        public override void Execute(
            DatabaseConnection dbConnection,
            string dbSchema,
            IEnumerable<KeyValuePair<string, string>> scriptContentReplacements,
            ILogger logger)
        {
            base.Execute(dbConnection, dbSchema, scriptContentReplacements, logger);
            // Reached only when base.Execute returns without throwing; a null PostScript means
            // nothing is registered for this version, so nothing more runs.
            PostScript?.Execute();
        }
    }
}
