using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// The entity name must equal the string used as the object type in ConvertToGenericObject2 and
	/// as entityName in QueryObjectCollectionIds.
	/// </summary>
	[EntityName("RecordingStorage")]
	internal class RecordingStorageGeneric :
		IGenericObjectSupport2
	{
		#region IGenericObjectsSupport2 Members

		public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
		{
			RecordingStorage recordingStorage = RecordingStorage.QueryRecordingStorage(requestContext, id);
			return ConvertToGenericObject2(recordingStorage);
		}

		public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
		{
			RecordingStorage[] recordingStorages = RecordingStorage.QueryRecordingStoragesByIds(requestContext, ids);
			return ConvertToGenericObject2s(recordingStorages);
		}

		public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
		{
			// Both names must match for storages of a recording server; any other entity under
			// RecordingServer falls through and returns null.
			if (parentEntityName == "RecordingServer" && entityName == "RecordingStorage")
			{
				return RecordingStorage.QueryRecordingStorageIds(requestContext, parentId);
			}
			// Storages are looked up by device id for both parent kinds, so a camera id is treated
			// as a device id.
			if ((parentEntityName == "Device") || (parentEntityName == "CameraDevice"))
			{
				// Relation is on Device however handled as if it was from a camera
				if (entityName == "RecordingStorage")
				{
					return RecordingStorage.QueryRecordingStorageIdsByDeviceId(requestContext, parentId);
				}
			}
			// Null rather than an empty array tells the caller this relation is not handled here.
			return null;
		}
		public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
		{
			RecordingStorage recordingStorage = ConvertToRecordingStorage(properties);
			// Custom properties are taken from their own parameter, not from the object
			// properties, and replace whatever the conversion left.
			recordingStorage.CustomProperties = customProperties;
			return ConvertToGenericObject2(RecordingStorage.CreateRecordingStorage(requestContext, recordingStorage));
		}

		public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
		{
			// Only properties present in the generic object are copied; absent ones keep the
			// defaults of a new RecordingStorage before the update.
			RecordingStorage recordingStorage = ConvertToRecordingStorage(genericObject);
			recordingStorage.CustomProperties = customProperties;
			return ConvertToGenericObject2(RecordingStorage.UpdateRecordingStorage(requestContext, recordingStorage));
		}

		public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
		{
			// Deletion goes through Task instead of RecordingStorage; the third argument is always
			// false here.
			Task.DeleteRecordingStorage(requestContext, id, false);
		}

		#endregion IGenericObjectsSupport2 Members

		/// <summary>
		/// Sets the specified storage as default storage, i.e. the first storage a new recording resource will use to record video
		/// </summary>
		/// <param name="requestContext">The request context.</param>
		/// <param name="recordingStorageId">Id of the record storage to be set as default</param>
		internal static void SetRecordingStorageAsDefault(IGeminiRequestContext requestContext, string recordingStorageId)
		{
			RecordingStorage.SetRecordingStorageAsDefault(requestContext, recordingStorageId);
		}

		internal static bool ValidateEncryptionPassword(IGeminiRequestContext requestContext, string recordingStorageId, string password)
		{
			return RecordingStorage.ValidateEncryptionPassword(requestContext, recordingStorageId, password);
		}

		private static GenericObject2 ConvertToGenericObject2(RecordingStorage recordingStorage)
		{
			// A null storage, such as a failed lookup, turns into a null generic object instead of
			// an exception.
			if (recordingStorage != null)
			{
				var properties = new System.Collections.Generic.List<ObjectProperty2>();
				properties.Add(new ObjectProperty2("Id", recordingStorage.Id));
				properties.Add(new ObjectProperty2("Name", recordingStorage.Name));
				properties.Add(new ObjectProperty2("Description", recordingStorage.Description));
				properties.Add(new ObjectProperty2("CreatedDate", recordingStorage.CreatedDate));
				properties.Add(new ObjectProperty2("LastModified", recordingStorage.LastModified));

				properties.Add(new ObjectProperty2("Path", recordingStorage.Path));
				properties.Add(new ObjectProperty2("IsDefault", recordingStorage.IsDefault));
				properties.Add(new ObjectProperty2("RetainMinutes", recordingStorage.RetainMinutes));
				properties.Add(new ObjectProperty2("MaxSize", recordingStorage.MaxSize));
				properties.Add(new ObjectProperty2("SpaceUsed", recordingStorage.SpaceUsed));
				properties.Add(new ObjectProperty2("SpaceAvailable", recordingStorage.SpaceAvailable));
				properties.Add(new ObjectProperty2("Signing", recordingStorage.Signing));
				// Encryption is sent as its enum name, while ConvertToRecordingStorage reads it
				// back as EncryptionMethod.
				properties.Add(new ObjectProperty2("EncryptionMethod", recordingStorage.Encryption.ToString()));
				properties.Add(new ObjectProperty2("RecordingServerId", recordingStorage.RecordingServerId));
				var relations = new System.Collections.Generic.List<RelationProperty>();
				// The recording server appears both as a plain property and as a relation, so
				// clients can navigate to the parent.
				relations.Add(new RelationProperty("RecordingServer", recordingStorage.RecordingServerId));
				return new GenericObject2(recordingStorage.Id, "RecordingStorage", properties.ToArray(), relations.ToArray());
			}
			return null;
		}

		private static GenericObject2[] ConvertToGenericObject2s(RecordingStorage[] recordingStorages)
		{
			var generics = new System.Collections.Generic.List<GenericObject2>();
			// A null array throws here; null entries are skipped, so the result can be shorter
			// than the input.
			foreach (RecordingStorage recordingStorage in recordingStorages)
			{
				if (recordingStorage != null)
				{
					generics.Add(ConvertToGenericObject2(recordingStorage));
				}
			}
			return generics.ToArray();
		}

		private static RecordingStorage ConvertToRecordingStorage(GenericObject2 genericObject)
		{
			return ConvertToRecordingStorage(genericObject.Properties);
		}

		private static RecordingStorage ConvertToRecordingStorage(ObjectProperty2[] properties)
		{
			RecordingStorage recordingStorage = new RecordingStorage();
			// Each property is set only when present, which lets a partial update leave the other
			// fields at their defaults.
			if (GenericObjectHelper2.Contains(properties, "Id")) { recordingStorage.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id"); }
			if (GenericObjectHelper2.Contains(properties, "Name")) { recordingStorage.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name"); }
			if (GenericObjectHelper2.Contains(properties, "Description")) { recordingStorage.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description"); }
			if (GenericObjectHelper2.Contains(properties, "CreatedDate")) { recordingStorage.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate"); }
			if (GenericObjectHelper2.Contains(properties, "LastModified")) { recordingStorage.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified"); }

			if (GenericObjectHelper2.Contains(properties, "Path")) { recordingStorage.Path = GenericObjectHelper2.GetProperty<string>(properties, "Path"); }
			if (GenericObjectHelper2.Contains(properties, "IsDefault")) { recordingStorage.IsDefault = GenericObjectHelper2.GetProperty<bool>(properties, "IsDefault"); }
			if (GenericObjectHelper2.Contains(properties, "RetainMinutes")) { recordingStorage.RetainMinutes = GenericObjectHelper2.GetProperty<int>(properties, "RetainMinutes"); }
			if (GenericObjectHelper2.Contains(properties, "MaxSize")) { recordingStorage.MaxSize = GenericObjectHelper2.GetProperty<long>(properties, "MaxSize"); }
			// SpaceUsed and SpaceAvailable are read as int, while MaxSize is read as long.
			if (GenericObjectHelper2.Contains(properties, "SpaceUsed")) { recordingStorage.SpaceUsed = GenericObjectHelper2.GetProperty<int>(properties, "SpaceUsed"); }
			if (GenericObjectHelper2.Contains(properties, "SpaceAvailable")) { recordingStorage.SpaceAvailable = GenericObjectHelper2.GetProperty<int>(properties, "SpaceAvailable"); }
			if (GenericObjectHelper2.Contains(properties, "Signing")) { recordingStorage.Signing = GenericObjectHelper2.GetProperty<bool>(properties, "Signing"); }
			if (GenericObjectHelper2.Contains(properties, "EncryptionMethod")) { recordingStorage.Encryption = GenericObjectHelper2.GetProperty<EncryptionMethod>(properties, "EncryptionMethod"); }
			if (GenericObjectHelper2.Contains(properties, "RecordingServerId")) { recordingStorage.RecordingServerId = GenericObjectHelper2.GetProperty<string>(properties, "RecordingServerId"); }

			return recordingStorage;
		}
	}

	/// <summary>
	/// Exception thrown when trying to remove used storage in DB.
	/// </summary>
	[Serializable]
	public class RemoveUsedStorageException : AdministrationSubsystemException
	{
		/// <summary>
		/// Default error code
		/// </summary>
		protected override int ErrorCodeDefault
		{
			get { return 60102; }
		}

		/// <summary>
		///  This exception indicates that database error has occurred.
		/// </summary>
		/// <param name="sqlErrorNumber">Sql error number</param>
		/// <param name="name">Storage name</param>
		public RemoveUsedStorageException(int sqlErrorNumber, string name) : base(FormatMessage(sqlErrorNumber, name))
		{
			// The stored code is the database number, 60102 or 60103, not always the default
			// 60102.
			ErrorCode = sqlErrorNumber;
			MessageParameters.Add(0, new Common.MessageParameter(0, "Name", name));
		}

		///<summary>
		/// Exception thrown when trying to remove based on sql errors
		/// </summary>
		/// <param name="ex">Database exception</param>
		/// <param name="databaseError">Database error</param>
		[SqlError(60102)]
		[SqlError(60103)]
		public RemoveUsedStorageException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.Number, databaseError.ExtractString("Name"))
		{
		}

		private static string FormatMessage(int sqlErrorNumber, string name)
		{
			// Only the two numbers in the SqlError attributes are mapped; any other number throws
			// while the exception is being built.
			if (sqlErrorNumber.Equals(60102))
			{
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60102, name);
			}
			else if (sqlErrorNumber.Equals(60103))
			{
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60103, name);
			}
			throw new InvalidOperationException("SQL error code not handled");
		}
	}

	/// <summary>
	/// Thrown when trying to set a record storage that doesn't exist as default.
	/// </summary>
	[Serializable]
	public class SetNonExistingStorageAsDefaultException : AdministrationSubsystemException
	{
		/// <summary>
		/// This exception indicates that database error has occurred.
		/// </summary>
		/// <param name="sqlErrorNumber">Sql error number</param>
		public SetNonExistingStorageAsDefaultException(int sqlErrorNumber) : base(FormatMessage(sqlErrorNumber))
		{
		}

		/// <summary>
		/// Default sql error code
		/// </summary>
		public const int SqlErrorCode = 60101;

		/// <summary>
		/// Default error code
		/// </summary>
		protected override int ErrorCodeDefault
		{
			get { return SqlErrorCode; }
		}

		/// <summary>
		/// No record storage with specified id
		/// </summary>
		/// <param name="ex">Database exception</param>
		/// <param name="databaseError">Database error</param>
		[SqlError(SqlErrorCode)]
		public SetNonExistingStorageAsDefaultException(DatabaseException ex, DatabaseError databaseError) : this(databaseError.Number)
		{
		}

		private static string FormatMessage(int sqlErrorNumber)
		{
			// Any number other than 60101 throws InvalidOperationException inside the base
			// constructor call.
			if (sqlErrorNumber.Equals(SqlErrorCode))
			{
				return VmoResources.VMO60101;
			}
			throw new InvalidOperationException("SQL error code not handled");
		}
	}

	/// <summary>
	/// Thrown when the storage retention time couldn't be updated.
	/// </summary>
	[Serializable]
	public class StorageRetentionTimeException : AdministrationSubsystemException
	{
		/// <summary>
		/// Stays 0 unless the database-error constructor sets it, so the other constructors report
		/// error code 0.
		/// </summary>
		private int sqlErrorNumber;

		/// <summary>
		/// The error code of the exception
		/// </summary>
		protected override int ErrorCodeDefault
		{
			get { return sqlErrorNumber; }
		}

		/// <summary>
		/// Creates a new instance of the <see cref="StorageRetentionTimeException"/>
		/// </summary>
		public StorageRetentionTimeException() { }

		/// <summary>
		/// Creates a new instance of the <see cref="StorageRetentionTimeException"/>
		/// </summary>
		/// <param name="message">The message</param>
		public StorageRetentionTimeException(string message) : base(message) { }

		/// <summary>
		/// Creates a new instance of the <see cref="StorageRetentionTimeException"/>
		/// </summary>
		/// <param name="message">The message</param>
		/// <param name="inner">An inner exception</param>
		public StorageRetentionTimeException(string message, Exception inner) : base(message, inner) { }

		/// <summary>
		/// Creates a new instance of the <see cref="StorageRetentionTimeException"/>
		/// </summary>
		/// <param name="info">Serialize info</param>
		/// <param name="context">Serialize context</param>
		protected StorageRetentionTimeException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		/// <summary>
		/// Creates a new instance of the <see cref="StorageRetentionTimeException"/> from a database error.
		/// </summary>
		/// <param name="ex">Database exception</param>
		/// <param name="databaseError">Database error</param>
		[SqlError(60145)]
		[SqlError(60146)]
		[SqlError(60147)]
		[SqlError(60148)]
		[SqlError(60149)]
		[SqlError(60150)]
		public StorageRetentionTimeException(DatabaseException ex, DatabaseError databaseError) : this(FormatMessage(databaseError.Number))
		{
			sqlErrorNumber = databaseError.Number;
		}

		/// <summary>
		/// Formats exception message.
		/// </summary>
		/// <param name="sqlErrorNumber">Sql error number</param>
		/// <returns>Error message</returns>
		private static string FormatMessage(int sqlErrorNumber)
		{
			// The cases must match the SqlError attributes above; a number outside 60145 to 60150
			// throws NotSupportedException.
			switch (sqlErrorNumber)
			{
				case 60145:
					return VmoResources.VMO60145;
				case 60146:
					return VmoResources.VMO60146;
				case 60147:
					return VmoResources.VMO60147;
				case 60148:
					return VmoResources.VMO60148;
				case 60149:
					return VmoResources.VMO60149;
				case 60150:
					return VmoResources.VMO60150;
				default:
					throw new NotSupportedException("The specified error number is not supported for this exception");
			}
		}
	}


	/// <summary>
	/// Thrown when the archive storage couldn't be deleted.
	/// </summary>
	[Serializable]
	public class DeleteArchiveStorageException : AdministrationSubsystemException
	{
		/// <summary>
		/// The error code of the exception
		/// </summary>
		protected override int ErrorCodeDefault
		{
			get { return sqlError; }
		}

		/// <summary>
		/// Used both by the SqlError attribute and as the default code, so the two cannot drift
		/// apart.
		/// </summary>
		private const int sqlError = 60151;

		/// <summary>
		/// Creates a new instance of the <see cref="DeleteArchiveStorageException"/>
		/// </summary>
		public DeleteArchiveStorageException() { }

		/// <summary>
		/// Creates a new instance of the <see cref="DeleteArchiveStorageException"/>
		/// </summary>
		/// <param name="message">The message</param>
		public DeleteArchiveStorageException(string message) : base(message) { }

		/// <summary>
		/// Creates a new instance of the <see cref="DeleteArchiveStorageException"/>
		/// </summary>
		/// <param name="message">The message</param>
		/// <param name="inner">An inner exception</param>
		public DeleteArchiveStorageException(string message, Exception inner) : base(message, inner) { }

		/// <summary>
		/// Creates a new instance of the <see cref="DeleteArchiveStorageException"/>
		/// </summary>
		/// <param name="info">Serialize info</param>
		/// <param name="context">Serialize context</param>
		protected DeleteArchiveStorageException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		/// <summary>
		/// Creates a new instance of the <see cref="DeleteArchiveStorageException"/>
		/// </summary>
		/// <param name="ex">Database exception</param>
		/// <param name="databaseError">Database error</param>
		[SqlError(sqlError)]
		public DeleteArchiveStorageException(DatabaseException ex, DatabaseError databaseError) : this(VmoResources.VMO60151)
		{
		}
	}
}
