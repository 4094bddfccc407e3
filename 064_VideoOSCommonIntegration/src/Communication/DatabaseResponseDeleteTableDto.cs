using System;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Data transfer object used for <see cref="VideoOS.Common.Integration.Command.DatabaseResponseDeleteTable"/>
    /// </summary>
    [Serializable]
    public sealed class DatabaseResponseDeleteTableDto : DatabaseResponseDto
    {
        /// <summary>
        /// Creates an instance of <see cref="DatabaseResponseDeleteTableDto"/> from an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseDeleteTable"/>.
        /// </summary>
        /// <param name="response">The instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseDeleteTable"/></param>
        public static DatabaseResponseDeleteTableDto Create(VideoOS.Common.Integration.Command.DatabaseResponseDeleteTable response)
        {
            // The dto's fields are filled by WriteDto, which is inherited from
            // DatabaseResponseDto.
            DatabaseResponseDeleteTableDto d = new DatabaseResponseDeleteTableDto();
            d.WriteDto(response);
            return d;
        }

        /// <summary>
        /// Creates an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseDeleteTable"/> from an instance of <see cref="DatabaseResponseDeleteTableDto"/>.
        /// </summary>
        /// <param name="dto">The instance of <see cref="DatabaseResponseDeleteTableDto"/></param>
        /// <returns>An instance fo <see cref="VideoOS.Common.Integration.Command.DatabaseResponseDeleteTable"/></returns>
        public static VideoOS.Common.Integration.Command.DatabaseResponseDeleteTable CreateDatabaseResponseDeleteTable(DatabaseResponseDeleteTableDto dto)
        {
            // Only the status and message make the round trip.
            VideoOS.Common.Integration.Command.DatabaseResponseStatus status = DtoConvert.ToDatabaseResponseStatus(dto.Status);
            return new VideoOS.Common.Integration.Command.DatabaseResponseDeleteTable(status, dto.Message);
        }
    }
}
