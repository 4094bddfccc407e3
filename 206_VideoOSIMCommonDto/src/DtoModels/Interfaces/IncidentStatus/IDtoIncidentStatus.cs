using VideoOS.IM.Common.Dto.DtoModels.Interfaces.Common;

namespace VideoOS.IM.Common.Dto.DtoModels.Interfaces.IncidentStatus
{
    /// <summary>
    /// The intended use of DTO items is to communicate with Views (View = ios/android xamarin forms, desktop client, mobile server html JS, ...)
    /// </summary>
    public interface IDtoIncidentStatus : IDtoBaseEntity
    {
    }
}
