using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Component managing retention option configuration items.
    /// </summary>
    internal sealed class RetentionOptionRoleRelationComponent : GeminiResourceComponent, IRetentionOptionRoleRelationComponent
    {

        /// <summary>
        /// Queries for the retention option beloning to the role with the given ID.
        /// </summary>
        /// <param name="id">The ID of the role.</param>
        /// <returns>A RetentionOption object</returns>
        public RetentionOptionRoleRelation QueryRetentionOptionByRoleId(string id)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_retention_option_relation_by_idrole");
                // Role IDs travel as strings and are bound through BindGuidType, so they must be
                // GUID text.
                BindGuidType("@idRole", id);

                DatabaseDataReader reader = ExecuteReader();
                // A missing relation throws here, unlike QueryPlayback, which returns null for a
                // missing item.
                if (!reader.Read())
                    throw new RetentionOptionRoleRelationNotExistException();

                RetentionOptionRoleRelation relation = RetentionOptionRoleRelationColumns.Bind(reader);

                // Exactly one row is allowed: a second row or any further result set fails the
                // call.
                if (reader.Read() || reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return relation;
            });
        }
        
        /// <summary>
        /// Creates a retention option in the DB.
        /// </summary>
        /// <param name="idRole">ID of the role.</param>
        /// <param name="idRetention">ID of the retention option.</param>
        public void CreateRetentionRelation(string idRole, string idRetention)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_retention_option_relation");
                BindGuidType("@idRetentionOption", idRetention);
                BindGuidType("@idRole", idRole);
                // No result is read, so success is only the absence of an exception.
                ExecuteNonQuery();                
            });
        }

        /// <summary>
        /// Updates a retention option in the DB.
        /// </summary>
        /// <param name="idRetention">ID of the retention option.</param>
        /// <param name="idRole">ID of the role with the retention option.</param>
        /// <param name="retentionName">Name of the retention option.</param>
        /// <param name="sessionId">ID of the session.</param>
        public void UpdateRetentionRelation(string idRole, string idRetention, string retentionName, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_retention_option_relation");
                // The role ID is bound to @id here, not @idRole as in the other procedures.
                BindGuidType("@id", idRole);
                BindGuidType("@idRetentionOption", idRetention);
                BindLongNameType("@retentionName", retentionName);
                BindGuidType("@session_id", sessionId.ToString());
                ExecuteNonQuery();
            });
        }

		/// <summary>
		/// Deletes an retention option from the DB for a role with the given ID.
		/// </summary>
		/// <param name="idRole">ID of a role.</param>
		public void DeleteRetentionRelation(string idRole)
		{
			Connection.ExecuteRetryable(() =>
			{
				PrepareStoredProcedure("delete_retention_option_relation");
				BindGuidType("@idRole", idRole);
				ExecuteNonQuery();
			});
		}

		/// <summary>
		/// Returns RetentionOption relations.
		/// </summary>
		/// <returns>An array with ids.</returns>
		public RetentionOptionRoleRelation[] QueryRetentionOptionRelations()
		{
			return Connection.ExecuteRetryable(() =>
			{
				PrepareStoredProcedure("query_retention_option_relations");

				DatabaseDataReader reader = ExecuteReader();
				List<RetentionOptionRoleRelation> retentions = new List<RetentionOptionRoleRelation>();
				while (reader.Read())
				{
					retentions.Add(RetentionOptionRoleRelationColumns.Bind(reader));
				}
				// Unlike the other queries, extra result sets are not checked here and are
				// silently ignored.
				return retentions.ToArray();
			});
		}
		/// <summary>
		/// Returns RetentionOption relations.
		/// </summary>
		/// <returns>An array with ids.</returns>
		public RetentionOptionRoleRelation[] QueryRetentionOptionRoleRelationsByIds(string[] ids)
		{
			return Connection.ExecuteRetryable(() =>
			{
				PrepareStoredProcedure("query_retention_option_relation_by_ids");
				BindIdTable("@ids", ids);

				DatabaseDataReader reader = ExecuteReader();

				List<RetentionOptionRoleRelation> retentions = new List<RetentionOptionRoleRelation>();
				while (reader.Read())
				{
					retentions.Add(RetentionOptionRoleRelationColumns.Bind(reader));
				}
				if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

				return retentions.ToArray();
			});
		}
        /// <summary>
        /// Returns RetentionOption relations ids.
        /// </summary>
        /// <returns>An array with ids.</returns>
        public string[] QueryRetentionOptionRoleRelationIds()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_retention_option_relation_ids");

                DatabaseDataReader reader = ExecuteReader();
                List<string> roleRelations = new List<string>();
                // A local binder is built per call because this query has no shared column class;
                // rows are read by the IdRole column name.
                DatabaseColumnBinder Id = new DatabaseColumnBinder("IdRole");
                while (reader.Read())
                {
                    roleRelations.Add(Id.GetString(reader));
                }
                if (reader.NextResult()) throw new DatabaseConfigExtraRowsException();

                return roleRelations.ToArray();
            });
        }

        private static class RetentionOptionRoleRelationColumns
        {
			private static DatabaseColumnBinder IdRole = new DatabaseColumnBinder("IdRole");
			private static DatabaseColumnBinder IdRetentionOption = new DatabaseColumnBinder("IdRetentionOption");

			public static RetentionOptionRoleRelation Bind(DatabaseDataReader reader)
			{
				RetentionOptionRoleRelation retentionRelation = new RetentionOptionRoleRelation()
				{
					IdRole = IdRole.GetString(reader),
					IdRetention = IdRetentionOption.GetString(reader)
				};

				return retentionRelation;
			}
		}
    }
}
