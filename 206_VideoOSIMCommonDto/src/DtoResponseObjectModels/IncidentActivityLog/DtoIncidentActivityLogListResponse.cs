using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using System.Collections.Generic;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentActivityLog
{
    /// <summary>
    /// DtoIncidentActivityLogListResponse
    /// </summary>
    public class DtoIncidentActivityLogListResponse : DtoResponseBase<IEnumerable<DtoIncidentActivityLog>>
    {
    }
}
