using System;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Data transfer object used for <see cref="VideoOS.Common.Integration.Command.DatabaseResponseRemoveStorage"/>
    /// </summary>
    [Serializable]
    public sealed class DatabaseResponseRemoveStorageDto : DatabaseResponseDto
    {
        /// <summary>
        /// Creates an instance of <see cref="DatabaseResponseRemoveStorageDto"/> from an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseRemoveStorage"/>.
        /// </summary>
        /// <param name="response">The instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseRemoveStorage"/></param>
        public static DatabaseResponseRemoveStorageDto Create(VideoOS.Common.Integration.Command.DatabaseResponseRemoveStorage response)
        {
            // The dto's fields are filled by WriteDto, which is inherited from
            // DatabaseResponseDto.
            DatabaseResponseRemoveStorageDto d = new DatabaseResponseRemoveStorageDto();
            d.WriteDto(response);
            return d;
        }

        /// <summary>
        /// Creates an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseRemoveStorage"/> from an instance of <see cref="DatabaseResponseRemoveStorageDto"/>.
        /// </summary>
        /// <param name="dto">The instance of <see cref="DatabaseResponseRemoveStorageDto"/></param>
        /// <returns>An instance fo <see cref="VideoOS.Common.Integration.Command.DatabaseResponseRemoveStorage"/></returns>
        public static VideoOS.Common.Integration.Command.DatabaseResponseRemoveStorage CreateDatabaseResponseRemoveStorage(DatabaseResponseRemoveStorageDto dto)
        {
            // Only the status and message make the round trip.
            VideoOS.Common.Integration.Command.DatabaseResponseStatus status = DtoConvert.ToDatabaseResponseStatus(dto.Status);
            return new VideoOS.Common.Integration.Command.DatabaseResponseRemoveStorage(status, dto.Message);
        }
    }
}
