using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using System.Collections.Generic;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentComment
{
    /// <summary>
    /// DtoIncidentEvidenceListResponse
    /// </summary>
    public class DtoIncidentEvidenceListResponse : DtoResponseBase<IEnumerable<DtoIncidentComment>>
    {
    }
}
