using System;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Data transfer object used for <see cref="VideoOS.Common.Integration.Command.DatabaseResponseArchiveExists"/>
    /// </summary>
    [Serializable]
    public sealed class DatabaseResponseArchiveExistsDto : DatabaseResponseDto
    {
        /// <summary>
        /// Creates an instance of <see cref="DatabaseResponseArchiveExistsDto"/> from an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseArchiveExists"/>.
        /// </summary>
        /// <param name="response">The instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseArchiveExists"/></param>
        public static DatabaseResponseArchiveExistsDto Create(VideoOS.Common.Integration.Command.DatabaseResponseArchiveExists response)
        {
            // The dto's fields are filled by WriteDto, which is inherited from
            // DatabaseResponseDto.
            DatabaseResponseArchiveExistsDto d = new DatabaseResponseArchiveExistsDto();
            d.WriteDto(response);
            return d;
        }

        /// <summary>
        /// Creates an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseArchiveExists"/> from an instance of <see cref="DatabaseResponseArchiveExistsDto"/>.
        /// </summary>
        /// <param name="dto">The instance of <see cref="DatabaseResponseArchiveExistsDto"/></param>
        /// <returns>An instance fo <see cref="VideoOS.Common.Integration.Command.DatabaseResponseArchiveExists"/></returns>
        public static VideoOS.Common.Integration.Command.DatabaseResponseArchiveExists CreateDatabaseResponseArchiveExists(DatabaseResponseArchiveExistsDto dto)
        {
            // Only the status and message make the round trip.
            VideoOS.Common.Integration.Command.DatabaseResponseStatus status = DtoConvert.ToDatabaseResponseStatus(dto.Status);
            return new VideoOS.Common.Integration.Command.DatabaseResponseArchiveExists(status, dto.Message);
        }
    }
}
