using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using System.Collections.Generic;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.Incident
{
    /// <summary>
    /// DtoIncidentListResponse
    /// </summary>
    public class DtoIncidentListResponse : DtoResponseBase<IEnumerable<DtoIncident>>
    {
    }
}
