using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentCall
{
    /// <summary>
    /// DtoIncidentCallResponse
    /// </summary>
    public class DtoIncidentCallResponse : DtoResponseBase<DtoIncidentCall>
    {
    }
}
