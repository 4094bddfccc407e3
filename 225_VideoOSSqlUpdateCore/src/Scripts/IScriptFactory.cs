using System;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    public interface IScriptFactory
    {
        /// <summary>
        /// Version applies to upgrade scripts; the flags mark temporary scripts and scripts that
        /// may run in a transaction.
        /// </summary>
        SqlScript CreateEmbedded(string fullyQualifiedScriptName, Version version = null, bool isUpgradeScript = false, bool isTempScript = false, bool supportsTransactions = false);

        /// <summary>
        /// A script read from a file of the scripts path.
        /// </summary>
        Script CreateFromFile(string filePath, Version version = null, bool isTempScript = false, bool addPostScript = false);
    }
}
