using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.User
{
    /// <summary>
    /// DtoCalbeviaUser
    /// </summary>
    public class DtoCalbeviaUser : ADtoBaseEntity, IDtoCalbeviaUser
    {
        /// <summary>
        /// UserName
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// CalbeviaUserId
        /// </summary>
        public string CalbeviaUserId { get; set; }
    }
}
