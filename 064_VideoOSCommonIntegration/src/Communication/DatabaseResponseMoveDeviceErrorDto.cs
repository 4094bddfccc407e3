using System;
using VideoOS.Common.Integration.Communication.Internal;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Data transfer object used for <see cref="VideoOS.Common.Integration.Command.DatabaseResponseMoveDeviceError"/>
    /// </summary>
    [Serializable]
    public sealed class DatabaseResponseMoveDeviceErrorDto : DatabaseResponseDto
    {
        /// <summary>
        /// Creates an instance of <see cref="DatabaseResponseMoveDeviceErrorDto"/> from an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseMoveDeviceError"/>.
        /// </summary>
        /// <param name="response">The instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseMoveDeviceError"/></param>
        public static DatabaseResponseMoveDeviceErrorDto Create(VideoOS.Common.Integration.Command.DatabaseResponseMoveDeviceError response)
        {
            // The dto's fields are filled by WriteDto, which is inherited from
            // DatabaseResponseDto.
            DatabaseResponseMoveDeviceErrorDto d = new DatabaseResponseMoveDeviceErrorDto();
            d.WriteDto(response);
            return d;
        }

        /// <summary>
        /// Creates an instance of <see cref="VideoOS.Common.Integration.Command.DatabaseResponseMoveDeviceError"/> from an instance of <see cref="DatabaseResponseMoveDeviceErrorDto"/>.
        /// </summary>
        /// <param name="dto">The instance of <see cref="DatabaseResponseMoveDeviceErrorDto"/></param>
        /// <returns>An instance fo <see cref="VideoOS.Common.Integration.Command.DatabaseResponseMoveDeviceError"/></returns>
        public static VideoOS.Common.Integration.Command.DatabaseResponseMoveDeviceError CreateDatabaseResponseMoveDeviceError(DatabaseResponseMoveDeviceErrorDto dto)
        {
            // Only the status and message make the round trip.
            VideoOS.Common.Integration.Command.DatabaseResponseStatus status = DtoConvert.ToDatabaseResponseStatus(dto.Status);
            return new VideoOS.Common.Integration.Command.DatabaseResponseMoveDeviceError(status, dto.Message);
        }
    }
}
