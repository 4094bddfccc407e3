using System;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Data transfer object used for <see cref="VideoOS.Common.Integration.Command.DatabaseResponseEmptyTable"/>
    /// </summary>
    [Serializable]
    public sealed class DatabaseResponseEmptyTableDto : DatabaseResponseDto
    {
        /// <summary>
        /// Creates an instance of <see cref="DatabaseResponseEmptyTableDto"/> from an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseEmptyTable"/>.
        /// </summary>
        /// <param name="response">The instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseEmptyTable"/></param>
        public static DatabaseResponseEmptyTableDto Create(VideoOS.Common.Integration.Command.DatabaseResponseEmptyTable response)
        {
            // The dto's fields are filled by WriteDto, which is inherited from
            // DatabaseResponseDto.
            DatabaseResponseEmptyTableDto d = new DatabaseResponseEmptyTableDto();
            d.WriteDto(response);
            return d;
        }

        /// <summary>
        /// Creates an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseEmptyTable"/> from an instance of <see cref="DatabaseResponseEmptyTableDto"/>.
        /// </summary>
        /// <param name="dto">The instance of <see cref="DatabaseResponseEmptyTableDto"/></param>
        /// <returns>An instance fo <see cref="VideoOS.Common.Integration.Command.DatabaseResponseEmptyTable"/></returns>
        public static VideoOS.Common.Integration.Command.DatabaseResponseEmptyTable CreateDatabaseResponseEmptyTable(DatabaseResponseEmptyTableDto dto)
        {
            // Only the status and message make the round trip.
            VideoOS.Common.Integration.Command.DatabaseResponseStatus status = DtoConvert.ToDatabaseResponseStatus(dto.Status);
            return new VideoOS.Common.Integration.Command.DatabaseResponseEmptyTable(status, dto.Message);
        }
    }
}
