using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using System.Collections.Generic;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentCall
{
    /// <summary>
    /// DtoIncidentCallListResponse
    /// </summary>
    public class DtoIncidentCallListResponse : DtoResponseBase<IEnumerable<DtoIncidentCall>>
    {
    }
}
