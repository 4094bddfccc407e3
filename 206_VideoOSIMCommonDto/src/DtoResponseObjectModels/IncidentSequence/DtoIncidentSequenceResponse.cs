using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentSequence
{
    /// <summary>
    /// DtoIncidentSequenceResponse
    /// </summary>
    public class DtoIncidentSequenceResponse : DtoResponseBase<DtoIncidentSequence>
    {
    }
}
