using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.Incident
{
    /// <summary>
    /// DtoIncidentResponse
    /// </summary>
    public class DtoIncidentResponse : DtoResponseBase<DtoIncident>
    {
    }
}
