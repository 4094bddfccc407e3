/*
 * Rewrites the Definition of every rule that RuleSourceIdSubstitutor25R1 reports as holding
 * substitutable source ids. It then saves each changed definition with LastModified set to the
 * current UTC time. The work runs in three steps. GetAllRulesXMLs loads the matching definitions
 * into a dictionary keyed by the IDRule string. SubstituteSourceIds builds a new dictionary of
 * rewritten definitions. SaveUpdatedRules writes them through one reused command. A null id or
 * definition throws while reading, before any row is updated.
 */
namespace VideoOS.Corporate.Database.Scripts.MS
{
    using System;
    using System.Data;
    using VideoOS.Utilities.Database;
    using System.Collections.Generic;

    internal class ChangeSourceInManagementServerFailoverStartedRules
    {
        public static void Execute(DatabaseConnection connection)
        {
            var rulesXMLs = GetAllRulesXMLs(connection);
            var substitutedRules = SubstituteSourceIds(rulesXMLs);

            SaveUpdatedRules(connection, substitutedRules);
        }

        /// <summary>
        /// Only rules needing substitution are kept, so rules without matching source ids are never
        /// rewritten and their LastModified stays unchanged. A repeated id overwrites the earlier
        /// entry, because the indexer assigns rather than adds.
        /// </summary>
        static Dictionary<string, string> GetAllRulesXMLs(DatabaseConnection connection)
        {
            var rules = new Dictionary<string, string>();
            using (DatabaseCommand cmd = connection.CreateCommand("SELECT * FROM [dbo].[Rules]"))
            {
                cmd.CommandType = CommandType.Text;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string id;
                        // A NULL IDRule aborts the whole run, since the exception escapes Execute
                        // before SaveUpdatedRules is reached.
                        if (!reader.IsDBNull(reader.GetOrdinal("IDRule"))) {
                            id = reader.GetString(reader.GetOrdinal("IDRule"));
                        } else {
                            throw new KeyNotFoundException("IDRule is not present");
                        }

                        string definition;
                        if (!reader.IsDBNull(reader.GetOrdinal("Definition"))) {
                            definition = reader.GetString(reader.GetOrdinal("Definition"));
                        } else {
                            throw new KeyNotFoundException("Definition is not present");
                        }

                        if (RuleSourceIdSubstitutor25R1.AnySourceIdsToSubstitute(definition))
                        {
                            rules[id] = definition;
                        }
                    }
                }
            }
            return rules;
        }

        static Dictionary<string, string> SubstituteSourceIds(Dictionary<string, string> rules)
        {
            Dictionary<string, string> okRules = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> rule in rules)
            {
                // Builds a separate result dictionary rather than changing the one being
                // enumerated, which would invalidate the foreach enumerator.
                okRules[rule.Key] = RuleSourceIdSubstitutor25R1.SubstituteSourceIds(rule.Value, false);
            }
            return okRules;
        }

        static void SaveUpdatedRules(DatabaseConnection connection, Dictionary<string, string> rules)
        {
            var sql = "UPDATE [dbo].[Rules] SET [Definition] = @Definition, [LastModified] = GETUTCDATE() WHERE [IDRule] = @Id";
            using (var cmdUpdate = connection.CreateCommand(sql))
            {
                cmdUpdate.CommandType = CommandType.Text;
                cmdUpdate.CommandTimeout = 0; // No timeout due to very large data set

                // The parameters are attached once. Only their Value is reassigned for each rule,
                // so every update reuses the same command and SQL text.
                var parameters = new DatabaseParameter[]
                {
                new DatabaseParameter("@Id", SqlDbType.UniqueIdentifier),
                new DatabaseParameter("@Definition", SqlDbType.NVarChar)
                };
                cmdUpdate.AddParameters(parameters);
                foreach (KeyValuePair<string, string> rule in rules)
                {
                    // The string key read from IDRule is parsed back into a Guid for the
                    // UniqueIdentifier parameter. A key that is not GUID-formatted throws here and
                    // stops the remaining updates.
                    parameters[0].Value = new Guid(rule.Key);
                    parameters[1].Value = rule.Value;
                    int nRows = cmdUpdate.ExecuteNonQuery();
                    // Only -1 counts as a failure and stops the loop. A result of 0, where no row
                    // matched the id, passes silently.
                    if (nRows == -1)
                    {
                        throw new ArgumentException("Failed to update Item with ID " + rule.Key + " and value " + rule.Value);
                    }
                }
            }
        }
    }
}
