using VideoOS.IM.Common.Dto.DtoModels.Interfaces.Common;

namespace VideoOS.IM.Common.Dto.DtoModels.Interfaces.User
{
    /// <summary>
    /// The intended use of DTO items is to communicate with Views (View = ios/android xamarin forms, desktop client, mobile server html JS, ...)
    /// </summary>
    public interface IDtoCalbeviaUser : IDtoBaseEntity
    {
        /// <summary>
        /// Both members are plain strings; nothing here ties UserName to the id.
        /// </summary>
        string CalbeviaUserId { get; set; }
        string UserName { get; set; }
    }
}
