using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using System.Collections.Generic;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentSequence
{
    /// <summary>
    /// DtoIncidentSequenceListResponse
    /// </summary>
    public class DtoIncidentSequenceListResponse : DtoResponseBase<IEnumerable<DtoIncidentSequence>>
    {
    }
}
