using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentActivityLog
{
    /// <summary>
    /// DtoIncidentActivityLogResponse
    /// </summary>
    public class DtoIncidentActivityLogResponse : DtoResponseBase<DtoIncidentActivityLog>
    {
    }
}
