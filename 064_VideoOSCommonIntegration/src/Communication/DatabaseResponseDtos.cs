/*
 * Converts database response objects into serializable transfer objects and back, with one DTO
 * class per response type. Every DTO derives from an abstract base that holds the operation type,
 * status and message. Each Create method first fills those through the shared WriteDto and then
 * copies its own payload. The reverse methods turn the DTO enums back through DtoConvert and pass
 * the values to the response constructors. The disk-usage list DTO builds on the single disk-usage
 * DTO and converts element by element in both directions.
 */
using System;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    #region DatabaseResponseyDto
    /// <summary>
    /// Base-class for database response DTO's.
    /// </summary>
    [Serializable]
    public abstract class DatabaseResponseDto
    {
		/// <summary>
		/// Operation and status are held as their DTO enum counterparts, produced by DtoConvert in
		/// WriteDto, while Message is copied verbatim. Derived classes read these three fields when
		/// they convert back.
		/// </summary>
		public DatabaseOperationDto DatabaseOperationType;
		public DatabaseResponseStatusDto Status;
		public string Message;

        /// <summary>
        /// Common write-method for base-class.
        /// </summary>
        protected void WriteDto(DatabaseResponse databaseResponse)
        {
            // This throws before any field is written, so a null source never leaves the DTO
            // half-filled.
            if (databaseResponse == null)
                throw new ArgumentNullException("databaseResponse");

            // Both enums go through DtoConvert rather than a cast, so the DTO enums and the domain
            // enums are mapped explicitly instead of by numeric value.
            DatabaseOperationType = DtoConvert.ToDatabaseOperationDto(databaseResponse.DatabaseOperationType);
            Status = DtoConvert.ToDatabaseResponseStatusDto(databaseResponse.Status);
            Message = databaseResponse.Message;
        }
    }
    #endregion DatabaseResponseyDto

    #region Not in use anymore but needed for backwards compatibility

    #region DatabaseResponseCreateStorageDto
    /// <summary>
    /// DTO-class for <see cref="DatabaseResponseCreateStorage"/>.
    /// </summary>
	[Serializable]
[Obsolete("We need to keep this class only because it is used in legacy interfaces. It will never really be used for anything anymore.")]
public sealed class DatabaseResponseCreateStorageDto : DatabaseResponseDto
    {
    }
    #endregion DatabaseResponseCreateStorageDto

    #region DatabaseResponseCreateArchiveDto
    /// <summary>
    /// DTO-class for <see cref="DatabaseResponseCreateArchive"/>.
    /// </summary>
    [Serializable]
    [Obsolete("We need to keep this class only because it is used in legacy interfaces. It will never really be used for anything anymore.")]
    public sealed class DatabaseResponseCreateArchiveDto : DatabaseResponseDto
    {
    }
    #endregion DatabaseResponseCreateArchiveDto

    #region DatabaseResponseVerifyStoragePathDto
    /// <summary>
    /// DTO-class for <see cref="DatabaseResponseVerifyStoragePath"/>.
    /// </summary>
    [Serializable]
    [Obsolete("We need to keep this class only because it is used in legacy interfaces. It will never really be used for anything anymore.")]
    public sealed class DatabaseResponseVerifyStoragePathDto : DatabaseResponseDto
    {
        public string FullPath;
    }
    #endregion DatabaseResponseVerifyStoragePathDto

    #region DatabaseResponseVerifyArchivePathDto
    /// <summary>
    /// DTO-class for <see cref="DatabaseResponseVerifyArchivePath"/>.
    /// </summary>
    [Serializable]
    [Obsolete("We need to keep this class only because it is used in legacy interfaces. It will never really be used for anything anymore.")]
    public sealed class DatabaseResponseVerifyArchivePathDto : DatabaseResponseDto
    {
        public string FullPath;
    }
    #endregion DatabaseResponseVerifyArchivePathDto

    #endregion Not in use anymore but needed for backwards compatibility

    #region DatabaseResponseDeviceIdsWithoutMediaOnRecorderDto

    /// <summary>
    /// DTO-class for device ids without media on a recorder.
    /// </summary>
    [Serializable]
    public sealed class DatabaseResponseDeviceIdsWithoutMediaOnRecorderDto : DatabaseResponseDto
	{
        public System.Guid[] DeviceIds { get; private set; }
	}
	#endregion

	#region DatabaseResponseTrackIdsWithoutMediaOnRecorderDto
	/// <summary>
	/// DTO-class for <see cref="DatabaseResponseTrackIdsWithoutMediaOnRecorder"/>.
	/// </summary>
	[Serializable]
	public sealed class DatabaseResponseTrackIdsWithoutMediaOnRecorderDto : DatabaseResponseDto
	{
		/// <summary>
		/// The setter is private, so code outside this class sets the array only through Create.
		/// </summary>
		public Guid[] TrackIds { get; private set; }

		/// <summary>
		/// Create a <see cref="DatabaseResponseTrackIdsWithoutMediaOnRecorderDto"/> -object from a <see cref="DatabaseResponseTrackIdsWithoutMediaOnRecorder"/> -object.
		/// </summary>
		public static DatabaseResponseTrackIdsWithoutMediaOnRecorderDto Create(DatabaseResponseTrackIdsWithoutMediaOnRecorder response)
		{
			if (response == null)
				throw new ArgumentNullException("response");

			var dto = new DatabaseResponseTrackIdsWithoutMediaOnRecorderDto();
			dto.WriteDto(response);
			// No copy is made here: the DTO holds whatever array the response property returns.
			dto.TrackIds = response.TrackIds;

			return dto;
		}

		/// <summary>
		/// Create a <see cref="DatabaseResponseTrackIdsWithoutMediaOnRecorder"/> -object from a <see cref="DatabaseResponseTrackIdsWithoutMediaOnRecorderDto"/> -object.
		/// </summary>
		public static DatabaseResponseTrackIdsWithoutMediaOnRecorder CreateDatabaseResponseTrackIdsWithoutMediaOnRecorder(DatabaseResponseTrackIdsWithoutMediaOnRecorderDto dto)
		{
			if (dto == null)
				throw new ArgumentNullException("dto");

			// Only the status is converted back, because the constructor used here takes the track
			// ids, the status and the message.
			DatabaseResponseStatus status = DtoConvert.ToDatabaseResponseStatus(dto.Status);
			return new DatabaseResponseTrackIdsWithoutMediaOnRecorder(dto.TrackIds, status, dto.Message);
		}
	}
	#endregion

	#region DatabaseResponseDiskUsage

	/// <summary>
	/// DTO-class for <see cref="DatabaseResponseDiskUsage"/>.
	/// </summary>
	[Serializable]
	public sealed class DatabaseResponseDiskUsageDto : DatabaseResponseDto
	{
		public Guid Id { get; set; }

		public Guid RecorderId { get; set; }

		public Guid StorageId { get; set; }

		/// <summary>
		/// These are unsigned 64-bit values copied straight across in both directions, so no
		/// negative amount can be carried.
		/// </summary>
		public ulong UsedSpace { get; set; }

		public ulong AvailableSpace { get; set; }

		public bool IsOnline { get; set; }

		/// <summary>
		/// Create a <see cref="DatabaseResponseDiskUsageDto"/> -object from a <see cref="DatabaseResponseDiskUsage"/> -object.
		/// </summary>
		public static DatabaseResponseDiskUsageDto Create(DatabaseResponseDiskUsage response)
		{
			if (response == null)
				throw new ArgumentNullException("response");

			var dto = new DatabaseResponseDiskUsageDto();
			dto.WriteDto(response);
			// Each payload property is copied one to one after the base fields. Adding a property
			// to the response means adding a line here and a constructor argument in the reverse
			// method.
			dto.Id = response.Id;
			dto.RecorderId = response.RecorderId;
			dto.StorageId = response.StorageId;
			dto.UsedSpace = response.UsedSpace;
			dto.AvailableSpace = response.AvailableSpace;
			dto.IsOnline = response.IsOnline;

			return dto;
		}


		/// <summary>
		/// Create a <see cref="DatabaseResponseDiskUsage"/> -object from a <see cref="DatabaseResponseDiskUsageDto"/> -object.
		/// </summary>
		public static DatabaseResponseDiskUsage CreateDatabaseResponseDiskUsage(DatabaseResponseDiskUsageDto dto)
		{
			if (dto == null)
				throw new ArgumentNullException("dto");

			var operation = DtoConvert.ToDatabaseOperation(dto.DatabaseOperationType);
			var status = DtoConvert.ToDatabaseResponseStatus(dto.Status);

			// The constructor's positional order is operation, Id, UsedSpace, AvailableSpace,
			// status, Message, StorageId, RecorderId, IsOnline, which differs from the declaration
			// order of the properties above. The three Guids and the two ulong values could be
			// swapped without a compile error, so keep this order when editing.
			return new DatabaseResponseDiskUsage(operation, dto.Id, dto.UsedSpace, dto.AvailableSpace, status, dto.Message, dto.StorageId, dto.RecorderId, dto.IsOnline);
		}
	}

	#endregion

	#region DatabaseResponseDiskUsages

	/// <summary>
	/// DTO-class for <see cref="DatabaseResponseDiskUsages"/>.
	/// </summary>
	[Serializable]
	public sealed class DatabaseResponseDiskUsagesDto : DatabaseResponseDto
	{
		/// <summary>
		/// This is null when the source list was null; otherwise it has the same length and order
		/// as the source.
		/// </summary>
		public DatabaseResponseDiskUsageDto[] DatabaseResponseDiskUsageList;

		/// <summary>
		/// Create a <see cref="DatabaseResponseDiskUsagesDto"/> -object from a <see cref="DatabaseResponseDiskUsages"/> -object.
		/// </summary>
		public static DatabaseResponseDiskUsagesDto Create(DatabaseResponseDiskUsages response)
		{
			if (response == null)
				throw new ArgumentNullException("response");

			var dto = new DatabaseResponseDiskUsagesDto();
			dto.WriteDto(response);

			// A null source list leaves the DTO list null rather than an empty array, and the
			// reverse conversion passes that null on.
			if (response.DatabaseResponseDiskUsageList != null)
			{
				dto.DatabaseResponseDiskUsageList = new DatabaseResponseDiskUsageDto[response.DatabaseResponseDiskUsageList.Length];
				for (int i = 0; i < response.DatabaseResponseDiskUsageList.Length; i++) // Convert complete DatabaseResponseDiskUsage object to DatabaseResponseDiskUsageDto object
				{
					// Each element goes through the single-item Create, so a null element throws
					// ArgumentNullException and aborts the whole conversion. For example, a source
					// with three disk usages yields a DTO array of three, index for index.
					dto.DatabaseResponseDiskUsageList[i] = DatabaseResponseDiskUsageDto.Create(response.DatabaseResponseDiskUsageList[i]);
				}
			}
			return dto;
		}

		/// <summary>
		/// Create a <see cref="DatabaseResponseDiskUsages"/> -object from a <see cref="DatabaseResponseDiskUsagesDto"/> -object.
		/// </summary>
		public static DatabaseResponseDiskUsages CreateDatabaseResponseDiskUsages(DatabaseResponseDiskUsagesDto dto)
		{
			if (dto == null)
				throw new ArgumentNullException("dto");

			// This returns null for a null DTO list, and the null is passed to the constructor
			// unchanged.
			DatabaseResponseDiskUsage[] responses = CreateDatabaseResponseDiskUsageArray(dto); // Convert DatabaseResponseDiskUsageDto array to DatabaseResponseDiskUsage array
			var dbOperation = DtoConvert.ToDatabaseOperation(dto.DatabaseOperationType);
			var status = DtoConvert.ToDatabaseResponseStatus(dto.Status);

			return new DatabaseResponseDiskUsages(dbOperation, responses, status, dto.Message);
		}

		private static DatabaseResponseDiskUsage[] CreateDatabaseResponseDiskUsageArray(DatabaseResponseDiskUsagesDto dto)
		{
			// This mirrors the null handling of Create, so a null list survives a round trip as
			// null.
			if (dto.DatabaseResponseDiskUsageList == null)
				return null;
			var result = new System.Collections.Generic.List<DatabaseResponseDiskUsage>();
			for (int i = 0; i < dto.DatabaseResponseDiskUsageList.Length; i++)
			{
				// A null DTO element throws ArgumentNullException from the single-item converter.
				DatabaseResponseDiskUsage response = DatabaseResponseDiskUsageDto.CreateDatabaseResponseDiskUsage(dto.DatabaseResponseDiskUsageList[i]);
				result.Add(response);
			}
			// The list gains one entry per DTO element, so the array has the same length and order
			// as the DTO list.
			return result.ToArray();
		}
	}

	#endregion

	#region DatabaseResponseArchiveInformationDto

	/// <summary>
	/// DTO-class for <see cref="DatabaseResponseArchiveInformation"/>.
	/// </summary>
	[Serializable]
	public sealed class DatabaseResponseArchiveInformationDto : DatabaseResponseDto
	{
		public Guid Id;

		public byte[] ArchiveInfo;

		/// <summary>
		/// Create a <see cref="DatabaseResponseArchiveInformationDto"/> -object from a <see cref="DatabaseResponseArchiveInformation"/> -object.
		/// </summary>
		public static DatabaseResponseArchiveInformationDto Create(DatabaseResponseArchiveInformation response)
		{
			if (response == null)
				throw new ArgumentNullException("response");

			var dto = new DatabaseResponseArchiveInformationDto();
			dto.WriteDto(response);
			// The source exposes the identifier as ID. It is stored in Id here and passed back as
			// the second constructor argument.
			dto.Id = response.ID;
			// The byte array is stored as the response hands it over, with no copy made here, and
			// its content is not examined.
			dto.ArchiveInfo = response.ArchiveInfo;

			return dto;
		}

		/// <summary>
		/// Create a <see cref="DatabaseResponseArchiveInformation"/> -object from a <see cref="DatabaseResponseArchiveInformationDto"/> -object.
		/// </summary>
		public static DatabaseResponseArchiveInformation CreateDatabaseResponseArchiveInformation(DatabaseResponseArchiveInformationDto dto)
		{
			if (dto == null)
				throw new ArgumentNullException("dto");

			var operation = DtoConvert.ToDatabaseOperation(dto.DatabaseOperationType);
			DatabaseResponseStatus status = DtoConvert.ToDatabaseResponseStatus(dto.Status);

			// The positional order is operation, Id, ArchiveInfo, status, Message.
			return new DatabaseResponseArchiveInformation(operation, dto.Id, dto.ArchiveInfo, status, dto.Message);
		}
	}

	#endregion
}
