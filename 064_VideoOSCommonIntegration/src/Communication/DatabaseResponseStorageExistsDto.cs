using System;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Data transfer object used for <see cref="VideoOS.Common.Integration.Command.DatabaseResponseStorageExists"/>
    /// </summary>
    [Serializable]
    public sealed class DatabaseResponseStorageExistsDto : DatabaseResponseDto
    {
        /// <summary>
        /// Creates an instance of <see cref="DatabaseResponseStorageExistsDto"/> from an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseStorageExists"/>.
        /// </summary>
        /// <param name="response">The instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseStorageExists"/></param>
        public static DatabaseResponseStorageExistsDto Create(VideoOS.Common.Integration.Command.DatabaseResponseStorageExists response)
        {
            // The dto's fields are filled by WriteDto, which is inherited from
            // DatabaseResponseDto.
            DatabaseResponseStorageExistsDto d = new DatabaseResponseStorageExistsDto();
            d.WriteDto(response);
            return d;
        }

        /// <summary>
        /// Creates an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseStorageExists"/> from an instance of <see cref="DatabaseResponseStorageExistsDto"/>.
        /// </summary>
        /// <param name="dto">The instance of <see cref="DatabaseResponseStorageExistsDto"/></param>
        /// <returns>An instance fo <see cref="VideoOS.Common.Integration.Command.DatabaseResponseStorageExists"/></returns>
        public static VideoOS.Common.Integration.Command.DatabaseResponseStorageExists CreateDatabaseResponseStorageExists(DatabaseResponseStorageExistsDto dto)
        {
            // Only the status and message make the round trip.
            VideoOS.Common.Integration.Command.DatabaseResponseStatus status = DtoConvert.ToDatabaseResponseStatus(dto.Status);
            return new VideoOS.Common.Integration.Command.DatabaseResponseStorageExists(status, dto.Message);
        }
    }
}
