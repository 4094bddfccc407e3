/*
 * Stores and reads rules through stored procedures: create, list ids, fetch one or several, update
 * and delete. Every database call is a lambda given to Connection.ExecuteRetryable that prepares a
 * procedure, binds parameters with the inherited Bind* helpers and then executes it. Row reads go
 * through RuleColumns, whose static binders map result columns to Rule properties. Reader-based
 * queries throw DatabaseConfigExtraRowsException if the procedure returns a second result set, and
 * update and delete pass the caller's session id on as @session_id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Declares no fields of its own; the only state that persists between calls is the static
    /// binders in RuleColumns.
    /// </summary>
    internal sealed class RuleComponent : GeminiResourceComponent, IRuleComponent
    {
        #region Constructor

        public RuleComponent()
        {
        }

        internal RuleComponent(ISqlConnectionManager sqlConnectinManager)
            : base(sqlConnectinManager)
        {
        }

        #endregion Constructor

        #region IRuleComponent Members

        /// <summary>
        /// Creates a new rule and puts it into the database
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="definition"></param>
        /// <param name="enabled"></param>
        public void CreateRule(string id, string name, string description, string definition, bool enabled)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("create_rule");

                    BindGuidType("@Id", id);
                    BindNameType("@Name", name);
                    BindDescription("@Description", description);
                    // The definition is bound as XML, so it must be an XML string the procedure
                    // accepts; update_rule binds it the same way.
                    BindXml("@Definition", definition);
                    BindBoolean("@Enabled", enabled);

                    // Nothing is returned, because the caller-supplied id is the rule's id;
                    // create_rule takes no session id.
                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Queries all rule ids in database
        /// </summary>
        /// <returns></returns>
        public string[] QueryRuleIds()
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_rule_ids");

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<string> ids = new List<string>();

                        // A per-run binder for the IDRule column. Ids come back as strings, and an
                        // empty array means no rows were returned.
                        DatabaseColumnBinder IDRule = new DatabaseColumnBinder("IDRule");

                        while (reader.Read())
                        {
                            ids.Add(IDRule.GetString(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return ids.ToArray();
                    }
                });
        }

        /// <summary>
        /// Queries rule in database by id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Rule QueryRuleById(string id)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_rule_by_id");

                    BindGuidType("@Id", id);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        // Returns null when no row comes back. Only the first row is bound before
                        // the extra-result-set check.
                        if (!reader.Read())
                        {
                            return null;
                        }

                        Rule rule = RuleColumns.Bind(reader);

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return rule;
                    }
                });
        }

        /// <summary>
        /// Queries the rules with the specified ids from database
        /// </summary>
        /// <returns></returns>
        public Rule[] QueryRulesByIds(string[] ids)
        {
            return Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("query_rules_by_ids");

                    // All ids are bound at once through BindIdTable as @ids. The returned array
                    // holds one Rule per row and is not checked against ids in count or order.
                    BindIdTable("@ids", ids);

                    using (DatabaseDataReader reader = ExecuteReader())
                    {
                        List<Rule> rules = new List<Rule>();

                        while (reader.Read())
                        {
                            rules.Add(RuleColumns.Bind(reader));
                        }

                        if (reader.NextResult())
                        {
                            throw new DatabaseConfigExtraRowsException();
                        }

                        return rules.ToArray();
                    }
                });
        }

        /// <summary>
        /// Updates a rule in the database
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="definition"></param>
        /// <param name="enabled"></param>
        /// <param name="sessionId"></param>
        public void UpdateRule(string id, string name, string description, string definition, bool enabled, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("update_rule");

                    // Every field is sent on each update; unlike RoleComponent.UpdateRole, no
                    // value here is nullable.
                    BindGuidType("@Id", id);
                    BindNameType("@Name", name);
                    BindDescription("@Description", description);
                    BindXml("@Definition", definition);
                    BindBoolean("@Enabled", enabled);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                });
        }

        /// <summary>
        /// Deletes a rule from the database
        /// </summary>
        /// <param name="id"></param>
        /// <param name="sessionId"></param>
        public void DeleteRule(string id, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
                {
                    PrepareStoredProcedure("delete_rule");

                    BindGuidType("@Id", id);
                    BindGuidType("@session_id", sessionId.ToString());

                    ExecuteNonQuery();
                });
        }

        #endregion IRuleComponent Members

        #region Private Classes

        /// <summary>
        /// Static binders created once and shared by QueryRuleById and QueryRulesByIds; the Id
        /// property is read from the IDRule column.
        /// </summary>
        private static class RuleColumns
        {
            private static DatabaseColumnBinder Id = new DatabaseColumnBinder("IDRule");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("Description");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");
            private static DatabaseColumnBinder Definition = new DatabaseColumnBinder("Definition");
            private static DatabaseColumnBinder Enabled = new DatabaseColumnBinder("Enabled");

            public static Rule Bind(DatabaseDataReader reader)
            {
                // Every column is read with the single-argument getters, unlike RoleColumns, which
                // passes explicit flags for Description and for the booleans.
                return new Rule
                {
                    Id = Id.GetString(reader),
                    Name = Name.GetString(reader),
                    Description = Description.GetString(reader),
                    LastModified = LastModified.GetDateTime(reader),
                    Definition = Definition.GetString(reader),
                    Enabled = Enabled.GetBoolean(reader)
                };
            }
        }

        #endregion Private Classes
    }
}
