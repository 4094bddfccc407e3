/*
 * A script made of SQL statement strings, each run as its own command on the caller's connection.
 * Before running, every statement has each placeholder key replaced by its value, in the order the
 * pairs arrive. On failure the log gets the script name and the original, unreplaced text of the
 * failing statement, then the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Utilities.Database;

namespace VideoOS.SqlUpdate.Core.Scripts
{
    public class SqlScript : ScriptBase
    {
        public bool IsTempScript { get; }

        /// <summary>
        /// The setter allows the statement list to be swapped after construction; Execute reads
        /// whatever is set at that time.
        /// </summary>
        public IEnumerable<string> Statements { get; set; }

        public SqlScript(
            string name,
            IEnumerable<string> statements,
            Version version,
            bool isTempScript,
            bool isUpgradeScript,
            bool supportsTransactions)
            : base(name, version, isUpgradeScript, supportsTransactions)
        {
            IsTempScript = isTempScript;
            Statements = statements;
        }

        public override void Execute(
            DatabaseConnection dbConnection,
            string dbSchema,
            IEnumerable<KeyValuePair<string, string>> scriptContentReplacements,
            ILogger logger)
        {
            // Used for logging
            string test = string.Empty;

            try
            {
                if (Statements == null || Statements.Count() == 0)
                {
                    logger.LogDebug("Script does not contain any statements!");
                    return; // nothing to do;
                }

                var modifiedScriptStatements = GetModifiedScriptStatements(scriptContentReplacements, logger);

                // The replaced list keeps the order and length of Statements, so the same index
                // finds the original text for the log.
                int statementIndex = 0;
                foreach (var statement in modifiedScriptStatements)
                {
                    // Used for logging
                    test = Statements.ElementAt(statementIndex++);

                    using var command = dbConnection.CreateCommand(statement);
                    // Each statement may run for up to 1800 seconds, that is 30 minutes.
                    command.CommandTimeout = 1800;
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // If replacement itself failed, no statement was reached yet and the logged
                // statement is empty.
                logger.LogError("Script '{ScriptName}' failed on statement: {Statement}", Name, test);
                logger.LogError("{Exception}", ex.Message);
                throw;
            }
        }

        private IEnumerable<string> GetModifiedScriptStatements(
            IEnumerable<KeyValuePair<string, string>> scriptContentReplacements,
            ILogger logger)
        {
            // Without replacements the original sequence is used as is.
            if (scriptContentReplacements == null || scriptContentReplacements.Count() == 0)
            {
                return Statements;
            }

            List<string> modifiedScriptStatements = new List<string>();

            foreach (string scriptStatement in Statements)
            {
                string modifiedScriptStatement = scriptStatement;

                foreach (var item in scriptContentReplacements)
                {
                    if (modifiedScriptStatement.Contains(item.Key))
                    {
                        logger.LogDebug(
                            "Script content has been replaced. Key: {Key}.",
                            item.Key);
                    }

                    // Replace runs even when Contains was false. Replacements chain: pairs A→B
                    // then B→C turn "A" into "C", and the match is case-sensitive.
                    modifiedScriptStatement = modifiedScriptStatement.Replace(item.Key, item.Value);
                }

                modifiedScriptStatements.Add(modifiedScriptStatement);
            }

            return modifiedScriptStatements;
        }
    }
}
