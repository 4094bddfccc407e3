using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.SqlUpdate.Core.Common;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    internal class ScriptsCollector : IScriptsCollector
    {
        private readonly ILogger _logger;
        private readonly IScriptFactory _scriptFactory;
        private readonly IScriptValidator _scriptValidator;
        private readonly IAssemblyWrapper _assemblyWrapper;
        private readonly string _embeddedScriptsPath;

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

        private void ValidateScripts(List<SqlScript> scripts)
        {
            scripts.ForEach(script => _scriptValidator.IsValidScript(script));
        }
    }
}
