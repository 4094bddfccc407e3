/*
 * Reads and writes plugin event definitions by calling named stored procedures. Each method runs
 * its prepare, bind and execute steps inside a lambda passed to Connection.ExecuteRetryable. Row
 * reads go through the nested PluginEventColumns.Bind, which is the one place that ties column
 * names to PluginEvent properties; the id-only query binds its single column inline instead.
 * Create and update bind the same fields, and create also binds the caller's SID. Read methods
 * throw SecurityDatabaseConfigExtraRowsException when a second result set follows the rows, except
 * that the single-row lookups return null before that check when no row came back.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.Proxies;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	#region Internal classes

	/// <summary>
	/// PluginEventComponent
	/// </summary>
	internal sealed class PluginEventComponent : GeminiResourceComponent, IPluginEventComponent
	{
		#region Public functions

		/// <summary>
		/// Queries all plugin events.
		/// </summary>
		/// <returns></returns>
		public PluginEvent[] QueryPluginEvents()
		{
			// All command setup sits inside the lambda, so each run of it prepares the procedure
			// and opens its reader afresh instead of reusing a reader that is already part-read.
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("admin_query_plugin_events");
					var reader = ExecuteReader();
					var result = new List<PluginEvent>();
					while (reader.Read())
					{
						result.Add(PluginEventColumns.Bind(reader));
					}
					// NextResult moves to a further result set, not a further row, so an extra set
					// becomes an error instead of being silently dropped.
					if (reader.NextResult())
					{
						throw new SecurityDatabaseConfigExtraRowsException();
					}
					return result.ToArray();
				});
		}

		/// <summary>
		/// Queries the ids of all plugin events.
		/// </summary>
		/// <returns></returns>
		public string[] QueryPluginEventIds()
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("admin_query_plugin_event_ids");
					var reader = ExecuteReader();
					var result = new List<string>();
					// A local binder for the single IDEventType column replaces
					// PluginEventColumns.Bind, because only the id is needed; a procedure that
					// returns no rows gives an empty array.
					var idEventTypeColumn = new DatabaseColumnBinder("IDEventType");
					while (reader.Read())
					{
						result.Add(idEventTypeColumn.GetString(reader));
					}
					if (reader.NextResult())
					{
						throw new SecurityDatabaseConfigExtraRowsException();
					}
					return result.ToArray();
				});
		}

		/// <summary>
		/// Queries a plugin event by its id.
		/// </summary>
		/// <returns></returns>
		public PluginEvent QueryPluginEvent(string pluginEventId)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("admin_query_plugin_event_by_id");
					BindGuidType("@IDEventType", pluginEventId);
					var reader = ExecuteReader();
					// When no row matches, null goes back to the caller without the result-set
					// check; when rows exist, only the first one is bound.
					if (!reader.Read()) return null;
					PluginEvent result = PluginEventColumns.Bind(reader);
					if (reader.NextResult())
					{
						throw new SecurityDatabaseConfigExtraRowsException();
					}
					return result;
				});
		}

		/// <summary>
		/// Queries the plugin events with the given ids.
		/// </summary>
		/// <returns></returns>
		public PluginEvent[] QueryPluginEvents(string[] pluginEventIds)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("admin_query_plugin_events_by_ids");
					// All ids go through one BindIdTable call, so the number of ids does not
					// change the number of parameters; the results keep the order the reader
					// returns, not the order of the input array.
					BindIdTable("@IDEventIds", pluginEventIds);
					var reader = ExecuteReader();
					var result = new List<PluginEvent>();
					while (reader.Read())
					{
						result.Add(PluginEventColumns.Bind(reader));
					}
					if (reader.NextResult())
					{
						throw new SecurityDatabaseConfigExtraRowsException();
					}
					return result.ToArray();
				});
		}

		/// <summary>
		/// Creates a plugin event.
		/// </summary>
		public void CreatePluginEvent(PluginEvent newPluginEvent, string userSid)
		{
			Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("admin_create_plugin_event");
					// Create binds the caller's SID on top of the fields that UpdatePluginEvent
					// binds, and the event id comes from the object, so the caller chooses it.
					BindSIDType("@UserSID", userSid);
					BindGuidType("@IDEventType", newPluginEvent.Id);
					BindNameType("@Name", newPluginEvent.Name);
					BindText("@Definition", newPluginEvent.Definition, false);
					// The enum is stored by its member name through ToString, which is the text
					// PluginEventColumns.Bind parses back; renaming a member would make rows
					// stored under the old name fall back on read.
					BindText("@GeneratorType", newPluginEvent.GeneratorType.ToString(), false);
					BindGuidType("@IDGenerator", newPluginEvent.GeneratorId);
					
					BindCustomProperties("@custom_properties", newPluginEvent.CustomProperties);
					ExecuteNonQuery();
				});
		}

		/// <summary>
		/// Updates a plugin event.
		/// </summary>
		public void UpdatePluginEvent(PluginEvent pluginEvent)
		{
			Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("admin_update_plugin_event");
					BindGuidType("@IDEventType", pluginEvent.Id);
					BindNameType("@Name", pluginEvent.Name);
					BindText("@Definition", pluginEvent.Definition, false);
					BindText("@GeneratorType", pluginEvent.GeneratorType.ToString(), false);
					BindGuidType("@IDGenerator", pluginEvent.GeneratorId);
					
					BindCustomProperties("@custom_properties", pluginEvent.CustomProperties);
					ExecuteNonQuery();
				});
		}

		/// <summary>
		/// Deletes a plugin event.
		/// </summary>
		public void DeletePluginEvent(string pluginEventId)
		{
			Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("admin_delete_plugin_event");
					BindGuidType("@IDEventType", pluginEventId);
					ExecuteNonQuery();
				});
		}

		/// <summary>
		/// Queries a plugin event by its name.
		/// </summary>
		/// <returns></returns>
		public PluginEvent QueryPluginEventByName(string pluginEventName)
		{
			return Connection.ExecuteRetryable(
				() =>
				{
					PrepareStoredProcedure("admin_query_plugin_event_by_name");
					// Lookup uses the same name binder as create and update, and returns only the
					// first matching row, or null when none matches.
					BindNameType("@Name", pluginEventName);
					var reader = ExecuteReader();
					if (!reader.Read()) return null;
					PluginEvent result = PluginEventColumns.Bind(reader);
					if (reader.NextResult())
					{
						throw new SecurityDatabaseConfigExtraRowsException();
					}
					return result;
				});
		}
		#endregion
		#region Private classes

		/// <summary>
		/// PluginEventColumns
		/// </summary>
		private static class PluginEventColumns
		{
			/// <summary>
			/// These binders are created once per process and shared by every Bind call.
			/// </summary>
			private static readonly DatabaseColumnBinder IDEventType = new DatabaseColumnBinder("IDEventType");
			private static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
			private static readonly DatabaseColumnBinder Definition = new DatabaseColumnBinder("Definition");
			private static readonly DatabaseColumnBinder GeneratorType = new DatabaseColumnBinder("GeneratorType");
			private static readonly DatabaseColumnBinder IDGenerator = new DatabaseColumnBinder("IDGenerator");
			private static readonly DatabaseColumnBinder LastModified = new DatabaseColumnBinder("LastModified");


			/// <summary>
			/// Maps only the current row, so callers must call Read first and run the loop
			/// themselves; this lets the same mapping serve both single-row and multi-row queries.
			/// </summary>
			public static PluginEvent Bind(DatabaseDataReader reader)
			{
				var result = new PluginEvent
				{
					Id = IDEventType.GetString(reader),
					Name = Name.GetString(reader, false),
					Definition = Definition.GetString(reader, false),

				};

				// An unknown or empty GeneratorType text does not throw; it falls back to DRARIVEL, so
				// such rows are read as DRARIVEL-generated.
				if (!Enum.TryParse(GeneratorType.GetString(reader, false), out PluginEventType type))
				{
					type = PluginEventType.DRARIVEL;
				}
				// Enum.TryParse without the ignoreCase flag is case-sensitive, and it also accepts
				// numeric text, which parses to that value even when no member defines it.
				result.GeneratorType = type;
				result.GeneratorId = IDGenerator.GetString(reader, false);
				// LastModified is read back but never bound on create or update, so its value is
				// set on the database side.
				result.LastModified = LastModified.GetDateTime(reader);

				return result;
			}
		}

		#endregion
	}
	#endregion
}
