/*
 * Reads and writes recording storage records through stored procedures and two inline SQL batches,
 * turning result rows into RecordingStorage and StorageDiskInformationInternal objects. Every
 * public method hands Connection.ExecuteRetryable a delegate that prepares a command, binds its
 * parameters, executes it and reads the result. The readers expect exactly one result set, and a
 * further result set raises DatabaseConfigExtraRowsException. Single-record lookups return null
 * when no row comes back, and list queries return an empty array. Two private nested classes hold
 * static column binders that all calls share, and they convert the current reader row into a model
 * object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal partial class RecordingStorageComponent : GeminiResourceComponent, IRecordingStorageComponent
    {
        /// <summary>
        /// Returns every storage row the procedure yields for one recording server; with no
        /// matching rows the list stays empty, so the result is an empty array, not null.
        /// </summary>
        public RecordingStorage[] QueryRecordingStorages(string recordingServerId)
		{
			// The whole prepare, bind, execute and read sequence sits inside the delegate, so each
			// run of it builds the command from scratch instead of reusing state left by an
			// earlier run.
			return Connection.ExecuteRetryable(() =>
			{
				PrepareStoredProcedure("query_recording_storages");
				BindGuidType("@recordingServer_id", recordingServerId);
				List<RecordingStorage> resultList = new List<RecordingStorage>();
				DatabaseDataReader reader = ExecuteReader();
				while (reader.Read())
				{
					resultList.Add(RecordingStorageColumns.Bind(reader));
				}
				// Only one result set is expected; a second one means the procedure returned
				// something this mapping does not handle, so the call fails instead of dropping it
				// silently.
				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}
				return resultList.ToArray();
			});
		}

		/// <summary>
		/// Looks up one storage by its id and returns null when no row comes back; only the first
		/// row is mapped, and only an extra result set, not an extra row, raises the exception.
		/// </summary>
		public RecordingStorage QueryRecordingStorage(string recordingStorageId)
		{
			return Connection.ExecuteRetryable(() =>
			{
				PrepareStoredProcedure("query_recording_storage_by_id");
				BindGuidType("@pkid", recordingStorageId);

				DatabaseDataReader reader = ExecuteReader();
				if (!reader.Read())
				{
					return null;
				}
				RecordingStorage returnValue = RecordingStorageColumns.Bind(reader);
				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}
				return returnValue;
			});
		}
		/// <summary>
		/// Same shape as the single-id lookup, with the recording server id bound as a second
		/// parameter; it is null when the procedure returns no row.
		/// </summary>
		public RecordingStorage QueryRecordingStorage(string recordingServerId, string recordingStorageId)
		{
			return Connection.ExecuteRetryable(() =>
			{
				PrepareStoredProcedure("query_recording_storage_by_id_and_server");
				BindGuidType("@pkid", recordingStorageId);
				BindGuidType("@recordingserver_id", recordingServerId);

				DatabaseDataReader reader = ExecuteReader();
				if (!reader.Read())
				{
					return null;
				}
				RecordingStorage returnValue = RecordingStorageColumns.Bind(reader);
				if (reader.NextResult())
				{
					throw new DatabaseConfigExtraRowsException();
				}
				return returnValue;
			});
		}
		/// <summary>
		/// Batch lookup: all ids travel in one id-table parameter instead of one call per id, and
		/// the array keeps the order in which the reader returns the rows.
		/// </summary>
		public RecordingStorage[] QueryRecordingStorages(string[] ids)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recording_storages_by_ids");
                BindIdTable("@recording_storage_ids", ids);
                List<RecordingStorage> resultList = new List<RecordingStorage>();
                DatabaseDataReader reader = ExecuteReader();
                while (reader.Read())
                {
                    resultList.Add(RecordingStorageColumns.Bind(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return resultList.ToArray();
            });
        }

        /// <summary>
        /// Returns only the pkid column of each storage for the server, as strings, so callers can
        /// collect ids without mapping full records.
        /// </summary>
        public string[] QueryRecordingStorageIds(string recordingServerId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recording_storage_ids");
                BindGuidType("@recordingserver_id", recordingServerId);

                DatabaseDataReader reader = ExecuteReader();

                List<string> resultList = new List<string>();

                DatabaseColumnBinder column = new DatabaseColumnBinder("pkid");

                while (reader.Read())
                {
                    resultList.Add(column.GetString(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return resultList.ToArray();
            });
        }

        /// <summary>
        /// The ids here come from the recordingstorage_id column of the returned rows, not from
        /// pkid as in QueryRecordingStorageIds.
        /// </summary>
        public string[] QueryRecordingStorageIdsByDeviceId(string deviceId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recording_storage_ids_by_device_id");
                BindGuidType("@device_id", deviceId);

                DatabaseDataReader reader = ExecuteReader();

                List<string> resultList = new List<string>();

                DatabaseColumnBinder column = new DatabaseColumnBinder("recordingstorage_id");

                while (reader.Read())
                {
                    resultList.Add(column.GetString(reader));
                }
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }

                return resultList.ToArray();
            });
        }
        /// <summary>
        /// Create recordingStorage database records
        /// </summary>
        /// <param name="recordingStorage">Model transfer object</param> 
        public void CreateRecordingStorage(RecordingStorage recordingStorage, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("create_recording_storage");
                BindGuidType("@pkid", recordingStorage.Id);
                BindGuidType("@recordingserver_id", recordingStorage.RecordingServerId);
                BindNameType("@name", recordingStorage.Name);
                BindDescription("@description", recordingStorage.Description);
                // Path and recording server are bound only on create; the update procedure
                // receives neither, so those fields are fixed once the record exists.
                BindUriType("@path", recordingStorage.Path);
                BindInt("@retain_minutes", recordingStorage.RetainMinutes);
                BindLong("@max_size_mb", recordingStorage.MaxSize);
                // The Guid session id goes through BindGuidType in its string form, the same way
                // the string ids in this class are bound.
                BindGuidType("@session_id", sessionId.ToString());
                BindBoolean("@signing", recordingStorage.Signing);
                BindCustomProperties("@custom_properties", recordingStorage.CustomProperties);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Update the recordingStorage
        /// </summary>
        /// <param name="recordingStorage">Model transfer object</param> 
        public void UpdateRecordingStorage(RecordingStorage recordingStorage, Guid sessionId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_recording_storage");
                // Update passes no path, recording server, default flag or encryption value, so
                // any changes to those properties of the object are ignored here.
                BindGuidType("@pkid", recordingStorage.Id);
                BindNameType("@name", recordingStorage.Name);
                BindDescription("@description", recordingStorage.Description);
                BindInt("@retain_minutes", recordingStorage.RetainMinutes);
                BindLong("@max_size_mb", recordingStorage.MaxSize);
                BindGuidType("@session_id", sessionId.ToString());
                BindBoolean("@signing", recordingStorage.Signing);
                BindCustomProperties("@custom_properties", recordingStorage.CustomProperties);
                ExecuteNonQuery();
            });
        }

        /// <summary>
        /// The default flag is written only through this procedure; neither create nor update binds
        /// IsDefault.
        /// </summary>
        public void SetRecordingStorageAsDefault(string recordingStorageId)
        {
            Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("update_recording_storage_set_default");
                BindGuidType("@pkid", recordingStorageId);
                ExecuteNonQuery();
            });
        }

        /// <summary>
		/// Gets the recording storage ID from an archive storage ID
		/// </summary>
		/// <param name="archiveStorageId">ID of the archive storage</param>
		/// <returns>string with the recording storage ID</returns>
		public string GetIdFromArchive(string archiveStorageId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                // Inline SQL instead of a stored procedure; the archive id reaches the query as
                // the bound @pkid parameter, not as concatenated text.
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT arch.[recordingstorage_id] ");
                sb.Append("FROM [ArchiveStorage] arch ");
                sb.Append("WHERE arch.[pkid] = @pkid ");

                PrepareSqlBatch();
                AddStatement(sb.ToString());
                BindGuidType("@pkid", archiveStorageId);
                // ExecuteScalar gives the first column of the first row, and the cast expects that
                // recordingstorage_id value to arrive as a string.
                return (string)ExecuteScalar();
            });
        }

        public string GetRecordingServerId(string recordingStorageId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("SELECT rs.[recordingserver_id] ");
                sb.Append("FROM [RecordingStorage] rs ");
                // The parameter name written into the SQL text must match the name bound below, or
                // the batch has an unbound parameter.
                sb.Append("WHERE rs.[pkid] = @recordingStorageId ");

                PrepareSqlBatch();
                AddStatement(sb.ToString());
                BindGuidType("@recordingStorageId", recordingStorageId);
                return (string)ExecuteScalar();
            });
        }


        /// <summary>
        /// Reads the storage status row and maps it through the disk-information binders; returns
        /// null when the procedure returns no row.
        /// </summary>
        public StorageDiskInformationInternal QueryRecordingStorageDiskUsage(string recordingStorageId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recording_storage_statusdata");
                BindGuidType("@IDStorage", recordingStorageId);

                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    return null;
                }
                StorageDiskInformationInternal returnValue = RecordingStorageInformationColumns.Bind(reader);
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return returnValue;
            });
        }

        public string QueryEncryptionPassword(string recordingStorageId)
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("query_recording_storage_encryption_password");
                BindGuidType("@pkid", recordingStorageId);

                // The stored value is read as a string and passed through the current request
                // context's encryption service, so callers receive the decrypted text, not the
                // stored form.
                string password = (string)ExecuteScalar();
                return RequestContext.GetEncryptionService().Decrypt(password); 
            });
        }

        /// <summary>
        /// Maps one reader row to a RecordingStorage; the binders are static fields, so they are
        /// created once and shared by every call in this class.
        /// </summary>
        private static class RecordingStorageColumns
        {
            public static RecordingStorage Bind(DatabaseDataReader reader)
            {
                RecordingStorage returnValue = new RecordingStorage();

                returnValue.Id = ID.GetString(reader);
                returnValue.Name = Name.GetString(reader);
                returnValue.Description = Description.GetString(reader);
                returnValue.Path = Path.GetString(reader);
                returnValue.IsDefault = IsDefault.GetBoolean(reader);
                returnValue.CreatedDate = CreatedDate.GetDateTime(reader);
                returnValue.LastModified = LastModified.GetDateTime(reader);
                returnValue.RetainMinutes = RetainMinutes.GetInt32(reader);
                returnValue.MaxSize = MaxSize.GetInt64(reader);
                // The encryption_method column holds the enum as text, and StringToEnum turns it
                // back into an EncryptionMethod value.
                returnValue.Encryption = StringToEnum<EncryptionMethod>(Encryption.GetString(reader));
                returnValue.Signing = Signing.GetBoolean(reader);
                returnValue.RecordingServerId = RecordingServerId.GetString(reader);
                return returnValue;
            }
            private static T StringToEnum<T>(string enumName)
            {
                // Enum.Parse without the ignoreCase flag is case-sensitive and throws
                // ArgumentException when the text matches no member of T, so an unexpected stored
                // value makes the whole read fail.
                return (T)Enum.Parse(typeof(T), enumName);
            }

            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder Name = new DatabaseColumnBinder("name");
            private static DatabaseColumnBinder Description = new DatabaseColumnBinder("description");
            private static DatabaseColumnBinder Path = new DatabaseColumnBinder("path");
            private static DatabaseColumnBinder IsDefault = new DatabaseColumnBinder("is_default");
            private static DatabaseColumnBinder RetainMinutes = new DatabaseColumnBinder("retain_minutes");
            private static DatabaseColumnBinder MaxSize = new DatabaseColumnBinder("max_size_mb");
            private static DatabaseColumnBinder CreatedDate = new DatabaseColumnBinder("created_date");
            private static DatabaseColumnBinder Encryption = new DatabaseColumnBinder("encryption_method");
            private static DatabaseColumnBinder LastModified = new DatabaseColumnBinder("last_modified");
            private static DatabaseColumnBinder Signing = new DatabaseColumnBinder("signing");
            private static DatabaseColumnBinder RecordingServerId = new DatabaseColumnBinder("recordingserver_id");
        }

        /// <summary>
        /// Maps a status row: the recordingserver_id and pkid columns become the server and storage
        /// ids, and the data column becomes DiskUsageXml.
        /// </summary>
        private static class RecordingStorageInformationColumns
        {
            public static StorageDiskInformationInternal Bind(DatabaseDataReader reader)
            {
                StorageDiskInformationInternal returnValue = new StorageDiskInformationInternal();

                returnValue.RecordingServerId = RecordingServerId.GetString(reader);
                returnValue.StorageId = ID.GetString(reader);
                returnValue.DiskUsageXml = DiskUsageXml.GetString(reader);
                return returnValue;
            }

            private static DatabaseColumnBinder ID = new DatabaseColumnBinder("pkid");
            private static DatabaseColumnBinder RecordingServerId = new DatabaseColumnBinder("recordingserver_id");
            private static DatabaseColumnBinder DiskUsageXml = new DatabaseColumnBinder("data");
        }
    }

}
