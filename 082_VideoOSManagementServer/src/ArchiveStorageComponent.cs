using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Handles persistance of archive storages to the VmsManagement database.
	/// </summary>
	internal class ArchiveStorageComponent : GeminiResourceComponent, IArchiveStorageComponent
	{
		/// <summary>
		/// Returns all archive storages.
		/// </summary>
		/// <param name="recordingStorageId">The recording storage id or <see cref="Guid.Empty"/> to get all archive storages.</param>
		public ArchiveStorageDataContract[] QueryArchiveStorages(string recordingStorageId)
		{
			return Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("query_archive_storages");
				// The binding has no flag, unlike the access control component. The doc comment
				// says Guid.Empty returns all storages.
				BindGuidType("@recordingstorage_id", recordingStorageId);

				DatabaseDataReader reader = ExecuteReader();

				List<ArchiveStorageDataContract> archiveStorages = new List<ArchiveStorageDataContract>();
				while (reader.Read())
				{
					archiveStorages.Add(ArchiveStorageColumns.Bind(reader));
				}

				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}

				return archiveStorages.ToArray();
			});
		}

		/// <summary>
		/// Returns the archive storages with the given ids.
		/// </summary>
		/// <param name="ids">The ids of the archive storages to get.</param>
		public ArchiveStorageDataContract[] QueryArchiveStorages(string[] ids)
		{
			return Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("query_archive_storages_by_ids");
				// The ids go as a single table-valued parameter, so one round trip serves any
				// number of ids.
				BindIdTable("@archive_storage_ids", ids);

				DatabaseDataReader reader = ExecuteReader();

				List<ArchiveStorageDataContract> archiveStorages = new List<ArchiveStorageDataContract>();
				while (reader.Read())
				{
					archiveStorages.Add(ArchiveStorageColumns.Bind(reader));
				}

				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}

				return archiveStorages.ToArray();
			});
		}

		public string[] QueryArchiveStorageIdsByDeviceId(string deviceId)
		{
			return Connection.ExecuteRetryable(delegate
			{
				// The procedure returns archive storage ids, which are collected
				// from the pkid column.
				PrepareStoredProcedure("query_archive_storage_ids_by_device_id");
				BindGuidType("@device_id", deviceId);

				DatabaseDataReader reader = ExecuteReader();

				List<string> archiveStoragesIds = new List<string>();
				// The binder is created inside the delegate, so each retry uses a fresh one.
				DatabaseColumnBinder idBinder = new DatabaseColumnBinder("pkid");
				while (reader.Read())
				{
					archiveStoragesIds.Add(idBinder.GetString(reader));
				}

				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}

				return archiveStoragesIds.ToArray();
			});
		}

		public string[] QueryArchiveStorageIdsByRecordingStorageId(string recordingStorageId)
		{
			return Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("query_archive_storage_ids_by_recording_storage_id");
				BindGuidType("@recordingstorage_id", recordingStorageId);

				DatabaseDataReader reader = ExecuteReader();

				List<string> archiveStoragesIds = new List<string>();
				DatabaseColumnBinder idBinder = new DatabaseColumnBinder("pkid");
				while (reader.Read())
				{
					archiveStoragesIds.Add(idBinder.GetString(reader));
				}

				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}

				return archiveStoragesIds.ToArray();
			});
		}

		public string[] QueryArchiveStorageIdsByRecordingServerId(string recordingServerId)
		{
			return Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("query_archive_storage_ids_by_recording_server_id");
				BindGuidType("@recordingserver_id", recordingServerId);

				DatabaseDataReader reader = ExecuteReader();

				List<string> archiveStoragesIds = new List<string>();
				DatabaseColumnBinder idBinder = new DatabaseColumnBinder("pkid");
				while (reader.Read())
				{
					archiveStoragesIds.Add(idBinder.GetString(reader));
				}

				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}

				return archiveStoragesIds.ToArray();
			});
		}

		/// <summary>
		/// Queries an archive storage by its id.
		/// </summary>
		/// <param name="archiveStorageId">The id of the archive storage to get.</param>
		/// <returns>Returns the archive storage. Or <see langword="null"/> if archive storage was not found.</returns> 
		public ArchiveStorageDataContract QueryArchiveStorage(string archiveStorageId)
		{
			return Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("query_archive_storage_by_id");

				BindGuidType("@pkid", archiveStorageId);

				DatabaseDataReader reader = ExecuteReader();
				// No row means the storage was not found and the method returns null; the extra
				// result set check runs only after a row was bound.
				if (!reader.Read())
				{
					return null;
				}

				ArchiveStorageDataContract archiveStorage = ArchiveStorageColumns.Bind(reader);
				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}

				return archiveStorage;
			});
		}

		/// <summary>
		/// Creates a new archive storage.
		/// </summary>
		/// <param name="recordingStorageId">The id of the recording storage the archive storage belongs to.</param>
		/// <param name="archiveStorage">The archive storage to create.</param>
		/// <param name="sessionId">The session id.</param>
		/// <param name="limit">Max limit of archives to create.</param>
		public void CreateArchiveStorage(string recordingStorageId, ArchiveStorageDataContract archiveStorage, Guid sessionId, int limit)
		{

			Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("create_archive_storage");

				// The caller supplies the primary key, which is the Id on the contract; the
				// database does not generate it.
				BindGuidType("@pkid", archiveStorage.Id);
				BindGuidType("@recordingstorage_id", recordingStorageId);
				BindNameType("@name", archiveStorage.Name);
				BindDescription("@description", archiveStorage.Description);
				BindUriType("@path", archiveStorage.Path);
				BindInt("@retain_minutes", archiveStorage.RetainMinutes);
				BindLong("@max_size_mb", archiveStorage.MaxSize);
				BindBoolean("@framerate_reduction_enabled", archiveStorage.FramerateReductionEnabled);
				BindFloat("@target_framerate", archiveStorage.TargetFramerate);
				BindXml("@schedule", archiveStorage.ArchiveSchedule);
				BindGuidType("@session_id", sessionId.ToString());
				BindCustomProperties("@custom_properties", archiveStorage.CustomProperties);
				// The limit goes to the procedure, which enforces it; this method does no counting
				// of its own.
				BindInt("@archives_per_storage_limit", limit);
				ExecuteNonQuery();
			});
		}

		/// <summary>
		/// Updates an archive storage.
		/// </summary>
		/// <param name="archiveStorage">The archive storage to update.</param>
		/// <param name="sessionId">The session id.</param>
		public void UpdateArchiveStorage(ArchiveStorageDataContract archiveStorage, Guid sessionId)
		{
			Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("update_archive_storage");

				// An update has no recording storage or path parameter, so those two values stay
				// as they were set at creation.
				BindGuidType("@pkid", archiveStorage.Id);
				BindNameType("@name", archiveStorage.Name);
				BindDescription("@description", archiveStorage.Description);
				BindInt("@retain_minutes", archiveStorage.RetainMinutes);
				BindLong("@max_size_mb", archiveStorage.MaxSize);
				BindBoolean("@framerate_reduction_enabled", archiveStorage.FramerateReductionEnabled);
				BindFloat("@target_framerate", archiveStorage.TargetFramerate);
				BindXml("@schedule", archiveStorage.ArchiveSchedule);
				// Every write passes the session id as a GUID string.
				BindGuidType("@session_id", sessionId.ToString());
				BindCustomProperties("@custom_properties", archiveStorage.CustomProperties);
				ExecuteNonQuery();
			});
		}

		/// <summary>
		/// Gets the id of recording server that owns the archive storage.
		/// </summary>
		/// <param name="archiveStorageId">The id of archive storage.</param>
		/// <returns>The id of recording server.</returns>
		public string GetRecordingServerId(string archiveStorageId)
		{
			return Connection.ExecuteRetryable(delegate
			{
				StringBuilder sbSelect = new StringBuilder();
				sbSelect.Append("SELECT r.[recordingserver_id] FROM [ArchiveStorage] a ");
				sbSelect.Append("INNER JOIN [RecordingStorage] r ON a.[recordingstorage_id] = r.[pkid] ");
				sbSelect.Append("WHERE a.[pkid] = @pkid ");

				// This call is a second ExecuteRetryable nested inside the outer one, so a failure
				// can be retried at both levels. The SQL text is built once in the outer delegate
				// and reused by inner retries.
				return Connection.ExecuteRetryable(delegate
				{
					PrepareSqlBatch();
					AddStatement(sbSelect.ToString());
					// The id is bound as a parameter, not joined into the SQL text.
					BindGuidType("@pkid", archiveStorageId);
					// The result is cast with (string), so no matching row yields null. A
					// non-string value makes the cast throw.
					return (string)ExecuteScalar();
				});
			});
		}
		/// <summary>
		/// Gets the id of recording storage that owns the archive storage.
		/// </summary>
		/// <param name="archiveStorageId">The id of archive storage.</param>
		/// <returns>The id of recording storage.</returns>
		public string GetRecordingStorageId(string archiveStorageId)
		{
			return Connection.ExecuteRetryable(delegate
			{
				StringBuilder sbSelect = new StringBuilder();
				sbSelect.Append("SELECT r.[pkid] FROM [ArchiveStorage] a ");
				sbSelect.Append("INNER JOIN [RecordingStorage] r ON a.[recordingstorage_id] = r.[pkid] ");
				sbSelect.Append("WHERE a.[pkid] = @pkid ");

				return Connection.ExecuteRetryable(delegate
				{
					PrepareSqlBatch();
					AddStatement(sbSelect.ToString());
					BindGuidType("@pkid", archiveStorageId);
					return (string)ExecuteScalar();
				});
			});
		}

		public StorageDiskInformationInternal QueryArchiveStorageDiskUsage(string archiveStorageId)
		{
			return Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("query_archive_storage_statusdata");

				BindGuidType("@IDStorage", archiveStorageId);

				DatabaseDataReader reader = ExecuteReader();
				// No status row yields null rather than an empty information object.
				if (!reader.Read())
				{
					return null;
				}

				StorageDiskInformationInternal diskInformation = ArchiveStorageInformationColumns.Bind(reader);
				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}

				return diskInformation;
			});
		}

		/// <summary>
		/// Enables frame rate reduction.
		/// </summary>
		/// <param name="archiveStorageId">The id of the archive storage.</param>
		/// <param name="enable"><see langword="true"/> if frame rate reduction should be enabled or <see langword="false"/> if it should be disabled.</param>
		/// <param name="sessionId">The session id.</param>
		public void EnableFramerateReduction(string archiveStorageId, bool enable, Guid sessionId)
		{
			Connection.ExecuteRetryable(delegate
			{
				PrepareStoredProcedure("update_archive_storage_enable_framerate_reduction");

				BindGuidType("@pkid", archiveStorageId);
				BindBoolean("@enable", enable);
				BindGuidType("@session_id", sessionId.ToString());

				ExecuteNonQuery();
			});
		}

		#region ColumnBindings

		/// <summary>
		/// Static Class holding column name defines for Archive Storages
		/// </summary>
		private static class ArchiveStorageColumns
		{
			static private DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
			static private DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
			static private DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
			static private DatabaseColumnBinder Path = new DatabaseColumnBinder("path");
			static private DatabaseColumnBinder RetainMinutes = new DatabaseColumnBinder("retain_minutes");
			static private DatabaseColumnBinder MaxSize = new DatabaseColumnBinder("max_size_mb");
			static private DatabaseColumnBinder FramerateReductionEnabled = new DatabaseColumnBinder("framerate_reduction_enabled");
			static private DatabaseColumnBinder TargetFramerate = new DatabaseColumnBinder("target_framerate");
			static private DatabaseColumnBinder Schedule = new DatabaseColumnBinder("schedule");
			static private DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("created_date");
			static private DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
			static private DatabaseColumnBinder Mounted = new DatabaseColumnBinder("mounted");
			static private DatabaseColumnBinder RecordingStorageId = new DatabaseColumnBinder("recordingstorage_id");
			static private DatabaseColumnBinder RecordingServerId = new DatabaseColumnBinder("recordingserver_id");

			/// <summary>
			/// Binds ArchiveStorage from VmsDb into an ArchiveStorageDataContract object.
			/// </summary>
			/// <param name="reader">The database data reader</param>
			static public ArchiveStorageDataContract Bind(DatabaseDataReader reader)
			{
				// Bind does not read IsDefault or CustomProperties, so both keep their default
				// values on objects returned by the queries.
				ArchiveStorageDataContract archiveStorage = new ArchiveStorageDataContract
				{
					Id = ID.GetString(reader),
					Name = Name.GetString(reader),
					Description = Description.GetString(reader),
					Path = Path.GetString(reader),
					RetainMinutes = RetainMinutes.GetInt32(reader),
					MaxSize = MaxSize.GetInt64(reader),
					FramerateReductionEnabled = FramerateReductionEnabled.GetBoolean(reader),
					TargetFramerate = TargetFramerate.GetDouble(reader),
					ArchiveSchedule = Schedule.GetString(reader),
					CreatedDate = CreatedDate.GetDateTime(reader),
					LastModified = LastModified.GetDateTime(reader),
					Mounted = Mounted.GetBoolean(reader),
					RecordingStorageId = RecordingStorageId.GetString(reader),
					RecordingServerId = RecordingServerId.GetString(reader)
				};

				return archiveStorage;
			}
		}

		/// <summary>
		/// Maps the status row: pkid becomes StorageId, and the data column is kept as raw XML
		/// text.
		/// </summary>
		private static class ArchiveStorageInformationColumns
		{
			static private DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
			static private DatabaseColumnBinder RecordingServerId = new DatabaseColumnBinder("recordingserver_id");
			static private DatabaseColumnBinder DiskUsageXml = new DatabaseColumnBinder("data");

			/// <summary>
			/// Binds Storage information from VmsDb into a StorageDiskInformationInternal object.
			/// </summary>
			/// <param name="reader">The database data reader</param>
			static public StorageDiskInformationInternal Bind(DatabaseDataReader reader)
			{
				return new StorageDiskInformationInternal
				{
					RecordingServerId = RecordingServerId.GetString(reader),
					StorageId = ID.GetString(reader),
					DiskUsageXml = DiskUsageXml.GetString(reader)
				};
			}
		}

		#endregion
	}
}
