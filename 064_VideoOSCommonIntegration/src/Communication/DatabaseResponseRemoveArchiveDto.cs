using System;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Data transfer object used for <see cref="VideoOS.Common.Integration.Command.DatabaseResponseRemoveArchive"/>
    /// </summary>
    [Serializable]
    public sealed class DatabaseResponseRemoveArchiveDto : DatabaseResponseDto
    {
        /// <summary>
        /// Creates an instance of <see cref="DatabaseResponseRemoveArchiveDto"/> from an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseRemoveArchive"/>.
        /// </summary>
        /// <param name="response">The instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseRemoveArchive"/></param>
        public static DatabaseResponseRemoveArchiveDto Create(VideoOS.Common.Integration.Command.DatabaseResponseRemoveArchive response)
        {
            // The dto's fields are filled by WriteDto, which is inherited from
            // DatabaseResponseDto.
            DatabaseResponseRemoveArchiveDto d = new DatabaseResponseRemoveArchiveDto();
            d.WriteDto(response);
            return d;
        }

        /// <summary>
        /// Creates an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseRemoveArchive"/> from an instance of <see cref="DatabaseResponseRemoveArchiveDto"/>.
        /// </summary>
        /// <param name="dto">The instance of <see cref="DatabaseResponseRemoveArchiveDto"/></param>
        /// <returns>An instance fo <see cref="VideoOS.Common.Integration.Command.DatabaseResponseRemoveArchive"/></returns>
        public static VideoOS.Common.Integration.Command.DatabaseResponseRemoveArchive CreateDatabaseResponseRemoveArchive(DatabaseResponseRemoveArchiveDto dto)
        {
            // Only the status and message make the round trip.
            VideoOS.Common.Integration.Command.DatabaseResponseStatus status = DtoConvert.ToDatabaseResponseStatus(dto.Status);
            return new VideoOS.Common.Integration.Command.DatabaseResponseRemoveArchive(status, dto.Message);
        }
    }
}
