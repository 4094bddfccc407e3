/*
 * Base for a product's lists of scripts embedded in an assembly. A subclass supplies the upgrade
 * and baseline lists, and names each script by a short name. The helpers turn that name into the
 * resource embeddedPath.name.sql and load it as a SqlScript, or wrap a delegate as a CSharpScript.
 * Upgrade helpers tag each script with its version. The baseline helper uses version 0.0 and sets
 * no upgrade flag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.SqlUpdate.Core.Common;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    public abstract class ScriptListFactoryBase
    {
        public AssemblyWrapper AssemblyWrapper { get; }

        // Basic variables
        private readonly IScriptFactory _scriptFactory;

        private readonly string _embeddedPath;

        public ScriptListFactoryBase(
            ILogger logger,
            string assemblyName,
            string embeddedPath)
        {
            // The assembly is located by name. The same wrapper is exposed publicly and used by
            // the factory for every embedded script.
            AssemblyWrapper = new AssemblyWrapper(logger, assemblyName);
            _scriptFactory = new ScriptFactory(AssemblyWrapper);
            _embeddedPath = embeddedPath;
        }

        public string EmbeddedPath => _embeddedPath;

        /// <summary>
        /// The versioned upgrade steps, in the order they are listed.
        /// </summary>
        public abstract IReadOnlyList<ScriptBase> GetUpgradeScripts();

        /// <summary>
        /// The scripts that build the schema of an empty database.
        /// </summary>
        public abstract IReadOnlyList<ScriptBase> GetBaselineScripts();

        #region Create Collections

        /// <summary>
        /// Statements and the version write run in one transaction, so they commit together.
        /// </summary>
        protected SqlScript CreateSqlScript(Version version, string scriptName)
        {
            // Test require transactions for normal scripts
            return CreateSqlScript(version, scriptName, true, true);
        }

        /// <summary>
        /// No transaction!!! To be used when statement 'ALTER DATABASE SET RECOVERY' is used.
        /// </summary>
        protected SqlScript CreateSqlScriptNonTransaction(Version version, string scriptName)
        {
            // Still an upgrade script, so its version is written after it, but the two are not
            // wrapped in a transaction.
            return CreateSqlScript(version, scriptName, true, false);
        }

        /// <summary>
        /// C# steps do not use the embedded path. They are always upgrade steps that run in a
        /// transaction.
        /// </summary>
        protected static CSharpScript CreateCSharpScript(
            Version version,
            string name,
            Action<DatabaseConnection> action)
        {
            return new CSharpScript(
                name,
                action,
                version,
                true,
                true);
        }

        /// <summary>
        /// new Version() is 0.0. Baseline scripts are not upgrade scripts, so running them writes
        /// no version.
        /// </summary>
        protected SqlScript CreateBaselineScript(string scriptName)
        {
            return CreateSqlScript(new Version(), scriptName, false, true);
        }

        #endregion

        private SqlScript CreateSqlScript(Version version, string scriptName, bool isUpgradeScript, bool supportsTransactions)
        {
            // With path Product.Scripts and name 22.2.1 the resource is
            // Product.Scripts.22.2.1.sql; CreateEmbedded throws if it is absent.
            string fqn = _embeddedPath + "." + scriptName + ".sql";
            return _scriptFactory.CreateEmbedded(fqn, version, isUpgradeScript, false, supportsTransactions);
        }
    }
}
