using System;
using System.Collections.ObjectModel;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Hardware user data
    /// </summary>
    [Serializable]
    public class HardwareUserDto
    {
        /// <summary>
        /// User ID.
        /// </summary>
        public string UserId
        {
            get;
            // Private setters mean values are set only through CreateDto.
            private set;
        }

        /// <summary>
        /// The name of the user.
        /// </summary>
        public string UserName
        {
            get;
            private set;
        }

        /// <summary>
        /// The role of the user.
        /// </summary>
        public string UserRole
        {
            get;
            private set;
        }

        /// <summary>
        /// Hardware device password.
        /// </summary>
        public string UserPassword
        {
            // The device password is copied as plain text in both directions and is serialized
            // together with the rest of the object.
            get;
            private set;
        }

        /// <summary>
        /// Role.
        /// </summary>
        public HardwareUserLevel UserLevel
        {
            get;
            private set;
        }

        /// <summary>
        /// Create a <see cref="HardwareUserDto"/> class.
        /// </summary>
        public static HardwareUserDto CreateDto(HardwareUser responseUser)
        {
            if (responseUser == null)
            {
                throw new ArgumentNullException(nameof(responseUser));
            }

            // UserRole carries the source's UserLevelString, while UserLevel carries the typed
            // level; both travel so neither has to be rebuilt from the other.
            return new HardwareUserDto
            {
                UserId = responseUser.UserId,
                UserName = responseUser.UserName,
                UserRole = responseUser.UserLevelString,
                UserPassword = responseUser.UserPassword,
                UserLevel = responseUser.UserLevel,
            };
        }

        /// <summary>
        /// Create a <see cref="HardwareUser"/> class from a <see cref="HardwareUserDto"/>.
        /// </summary>
        public static HardwareUser CreateHardwareUser(HardwareUserDto dtoUser)
        {
            if (dtoUser == null)
            {
                throw new ArgumentNullException(nameof(dtoUser));
            }

            return new HardwareUser
            {
                UserId = dtoUser.UserId,
                UserName = dtoUser.UserName,
                UserLevelString = dtoUser.UserRole,
                UserPassword = dtoUser.UserPassword,
                UserLevel = dtoUser.UserLevel
            };
        }
    }

    /// <summary>
    /// Hardware users data collection.
    /// </summary>
    [Serializable]
    public class HardwareUsersDtoCollection : Collection<HardwareUserDto>
    {
    }

    /// <summary>
    /// Response on hardware users request.
    /// </summary>
    [Serializable]
    public class GetHardwareUsersResponseDto
    {
        /// <summary>
        /// Hardware device Id.
        /// </summary>
        public Guid HardwareId
        {
            get;
            private set;
        }

        /// <summary>
        /// Hardware users data collection.
        /// </summary>
        public HardwareUsersDtoCollection HardwareUsers
        {
            get;
            private set;
        }

        /// <summary>
        /// Create a <see cref="GetHardwareUsersResponseDto"/> class.
        /// </summary>
        public static GetHardwareUsersResponseDto CreateDto(GetHardwareUsersResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // The collection is created before the loop so an empty user list still gives an empty
            // collection, not null.
            GetHardwareUsersResponseDto dto = new GetHardwareUsersResponseDto
            {
                HardwareId = response.HardwareId,
                HardwareUsers = new HardwareUsersDtoCollection()
            };
            // A null user inside the list makes HardwareUserDto.CreateDto throw
            // ArgumentNullException, and the whole conversion fails.
            foreach (HardwareUser responseUser in response.HardwareUsers)
            {
                HardwareUserDto dtoUser = HardwareUserDto.CreateDto(responseUser);
                dto.HardwareUsers.Add(dtoUser);
            }

            return dto;
        }

        /// <summary>
        /// Create a <see cref="GetHardwareUsersResponse"/> class from the <see cref="GetHardwareUsersResponseDto"/>.
        /// </summary>
        public static GetHardwareUsersResponse CreateResponse(GetHardwareUsersResponseDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Users are added one by one to the response's collection, so the response is expected
            // to expose the same collection instance it was built with.
            GetHardwareUsersResponse response = new
            GetHardwareUsersResponse(dto.HardwareId,new Collection<HardwareUser>());
            // Throws NullReferenceException when HardwareUsers is null, for example in a DTO that
            // never went through CreateDto.
            foreach (HardwareUserDto dtoUser in dto.HardwareUsers)
            {
                HardwareUser responseUser = HardwareUserDto.CreateHardwareUser(dtoUser);
                response.HardwareUsers.Add(responseUser);
            }

            return response;
        }
    }
}
