using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.SqlUpdate.Core.Statics;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    internal class ScriptsCollector : IScriptsCollector
    {
        private readonly ILogger _logger;
        private readonly IScriptFactory _scriptFactory;
        private readonly IScriptValidator _scriptValidator;
        private readonly IAssemblyWrapper _assemblyWrapper;
        private readonly string _embeddedScriptsPath;
        private readonly IFileSystemWrapper _fileSystemWrapper;

        /// <summary>
        /// Where the program's own baseline scripts are embedded, as "VideoOS.SqlUpdate.Scripts.0.0.1.Schemas.sql".
        /// </summary>
        internal const string EmbeddedBaselineScriptsPath = "VideoOS.SqlUpdate.Scripts";

        public ScriptsCollector(
            ILogger logger,
            IScriptFactory scriptFactory,
            IScriptValidator scriptValidator,
            IAssemblyWrapper assemblyWrapper,
            string embeddedScriptsPath)
        {
            _logger = logger;
            _scriptFactory = scriptFactory;
            _scriptValidator = scriptValidator;
            _assemblyWrapper = assemblyWrapper;
            _embeddedScriptsPath = embeddedScriptsPath;
        }

        /// <summary>
        /// The console program's collector: it reads the script files of the scripts path, and the
        /// baseline scripts embedded in the program under EmbeddedBaselineScriptsPath.
        /// </summary>
        public ScriptsCollector(
            ILogger logger,
            IScriptFactory scriptFactory,
            IFileSystemWrapper fileSystemWrapper,
            IScriptValidator scriptValidator)
        {
            _logger = logger;
            _scriptFactory = scriptFactory;
            _fileSystemWrapper = fileSystemWrapper;
            _scriptValidator = scriptValidator;
            _embeddedScriptsPath = EmbeddedBaselineScriptsPath;
        }

        /// <summary>
        /// The currentDbVersion and scriptsAreTemp parameters are not used here; the type is
        /// matched by resource-name prefix.
        /// </summary>
        public IReadOnlyList<ScriptBase> GetGlobalScripts(string scriptType, Version currentDbVersion, bool scriptsAreTemp = false)
        {
            _logger.LogDebug("Retrieving all {ScriptType} sql files.", scriptType);

            var scripts = _assemblyWrapper.GetManifestResourceNames()
                .Where(mrn => mrn.StartsWith($"{_embeddedScriptsPath}.{scriptType}"))
                .Select(sn => _scriptFactory.CreateEmbedded(sn, isTempScript: scriptType == "Temp"))
                .ToList();

            // Validation throws on the first forbidden statement, so one bad file fails the whole
            // collection.
            ValidateScripts(scripts);

            _logger.LogDebug("{ScriptCount} sql files found.", scripts.Count);

            return scripts.ToList();
        }

        /// <summary>
        /// The .sql files of the folder (not its subfolders) whose names start with a version, such
        /// as "22.2.1.sql" or "22.2.1.Add settings.sql", newer than the current version (all of them
        /// when it is null), in version order. Each comes with the post-script of its version.
        /// </summary>
        public IReadOnlyList<Script> GetVersionedScripts(string path, Version currentDbVersion, bool addTempScripts)
        {
            _logger.LogDebug(Messages.ScriptsCollectorGetAllScriptsInputLog("versioned"));

            var scripts = GetScriptFiles(path)
                .Select(file => new { File = file, Version = GetVersion(file) })
                .Where(f => f.Version != null && (currentDbVersion == null || f.Version > currentDbVersion))
                .OrderBy(f => f.Version)
                .Select(f => _scriptFactory.CreateFromFile(f.File, f.Version, addTempScripts, addPostScript: true))
                .ToList();

            scripts.ForEach(_scriptValidator.IsValidScript);

            _logger.LogDebug(Messages.ScriptsCollectorGetScriptsOutputLog(scripts.Count));

            return scripts;
        }

        /// <summary>
        /// Every .sql file of the folder (none when it does not exist), in file name order.
        /// </summary>
        public IReadOnlyList<Script> GetAllScripts(string path, bool isTemp, bool addPostScript)
        {
            _logger.LogDebug(Messages.ScriptsCollectorGetAllScriptsInputLog(path));

            var scripts = GetScriptFiles(path)
                .OrderBy(file => file, StringComparer.Ordinal)
                .Select(file => _scriptFactory.CreateFromFile(file, GetVersion(file), isTemp, addPostScript))
                .ToList();

            scripts.ForEach(_scriptValidator.IsValidScript);

            _logger.LogDebug(Messages.ScriptsCollectorGetScriptsOutputLog(scripts.Count));

            return scripts;
        }

        /// <summary>
        /// The embedded baseline scripts, in the order of the names given.
        /// </summary>
        public IReadOnlyList<SqlScript> GetBaselineScripts(IEnumerable<string> scriptNames)
        {
            var scripts = scriptNames
                .Select(name => _scriptFactory.CreateEmbedded($"{_embeddedScriptsPath}.{name}.sql", supportsTransactions: true))
                .ToList();

            ValidateScripts(scripts);

            return scripts;
        }

        private IEnumerable<string> GetScriptFiles(string path)
        {
            return _fileSystemWrapper.DirectoryExists(path)
                ? _fileSystemWrapper.GetFiles(path, "*.sql", SearchOption.TopDirectoryOnly)
                : new string[0];
        }

        /// <summary>
        /// The version that starts the file name, or null.
        /// </summary>
        private Version GetVersion(string file)
        {
            var match = Regex.Match(_fileSystemWrapper.GetFileName(file), @"^\d+(\.\d+){1,3}(?!\d)");
            return match.Success && Version.TryParse(match.Value, out var version) ? version : null;
        }

        private void ValidateScripts(List<SqlScript> scripts)
        {
            scripts.ForEach(script => _scriptValidator.IsValidScript(script));
        }
    }
}
