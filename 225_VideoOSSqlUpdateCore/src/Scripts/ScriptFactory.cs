/*
 * Builds script objects from SQL text, either embedded as manifest resources or read from files.
 * Embedded text becomes a SqlScript, and a file becomes a Script that may carry the post-script
 * registered for its version. Both paths split the text the same way. A line holding only GO ends
 * a statement, comment and empty lines are dropped, and text after the last GO forms a final
 * statement.
 */
using System;
using System.IO;
using System.Text;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Statics;
using VideoOS.SqlUpdate.PostScripts;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    public class ScriptFactory : IScriptFactory
    {
        private readonly IAssemblyWrapper _assemblyWrapper;
        private readonly IFileSystemWrapper _fileSystemWrapper;
        private readonly IPostScriptRegistration _postScriptRegistration;

        /// <summary>
        /// With this constructor the file-system and post-script fields stay null, so only
        /// CreateEmbedded can be used.
        /// </summary>
        public ScriptFactory(IAssemblyWrapper assemblyWrapper)
        {
            _assemblyWrapper = assemblyWrapper;
        }

        public ScriptFactory(IFileSystemWrapper fileSystemWrapper, IPostScriptRegistration postScriptRegistration, IAssemblyWrapper assemblyWrapper)
            : this(assemblyWrapper)
        {
            _fileSystemWrapper = fileSystemWrapper;
            _postScriptRegistration = postScriptRegistration;
        }

        public SqlScript CreateEmbedded(
            string fullyQualifiedScriptName,
            Version version = null,
            bool isUpgradeScript = false,
            bool isTempScript = false,
            bool supportsTransactions = false)
        {
            if (string.IsNullOrEmpty(fullyQualifiedScriptName))
            {
                throw new ArgumentNullException(nameof(fullyQualifiedScriptName));
            }

            // An upgrade script writes its version once it has run, so it must have one; other
            // scripts may leave the version null.
            if (isUpgradeScript && version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            // A null stream means the assembly has no resource with exactly this name.
            var schemaStream = _assemblyWrapper.GetManifestResourceStream(fullyQualifiedScriptName);

            if (schemaStream == null)
                throw new SqlUpdateException(Messages.EmbeddedScriptNotFound(fullyQualifiedScriptName));

            var lines = new System.Collections.Generic.List<string>();
            // Read as UTF-8; disposing the reader also disposes the resource stream.
            using (var reader = new StreamReader(schemaStream, Encoding.UTF8))
            {
                string s;

                while ((s = reader.ReadLine()) != null)
                {
                    lines.Add(s);
                }
            }

            var statements = GetStatements(lines);

            return new SqlScript(
                fullyQualifiedScriptName,
                statements,
                version,
                isTempScript,
                isUpgradeScript,
                supportsTransactions);
        }

        /// <summary>
        /// A script file of the scripts path; its name is the file name. Versioned scripts are
        /// upgrade scripts, and with addPostScript the post-script registered for the version runs
        /// after it.
        /// </summary>
        public Script CreateFromFile(string filePath, Version version = null, bool isTempScript = false, bool addPostScript = false)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            // The script's name is the file name without its folder. The post-script is looked up
            // only when addPostScript is set, and then even for a null version.
            return new Script(
                _fileSystemWrapper.GetFileName(filePath),
                GetStatements(_fileSystemWrapper.ReadLines(filePath)),
                true,
                filePath,
                version,
                addPostScript ? _postScriptRegistration.GetPostScript(version) : null,
                isTempScript);
        }

        private static System.Collections.Generic.List<string> GetStatements(System.Collections.Generic.IEnumerable<string> lines)
        {
            var statements = new System.Collections.Generic.List<string>();

            var statement = new StringBuilder();
            foreach (var s in lines)
            {
                // GO is matched after trimming and ignoring case, so " go " splits, but "GO 5"
                // does not and stays in the SQL. Consecutive GO lines, or a GO first, add an empty
                // statement, which ScriptValidator rejects.
                if (s.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
                {
                    // Add and reset statement
                    statements.Add(statement.ToString());
                    statement.Clear();
                    continue;
                }

                // Only lines starting with -- at column zero are dropped, so an indented comment
                // stays. A line of spaces is not empty and is kept too.
                if (!s.StartsWith(@"--") && !string.IsNullOrEmpty(s))
                {
                    statement.AppendLine(s);
                }
            }

            // Lines "A", "GO", "B" give two statements, "A" and "B", each ending in a newline.
            if (statement.Length > 0)
            {
                statements.Add(statement.ToString());
            }

            return statements;
        }
    }
}
