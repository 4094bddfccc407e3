using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentComment
{
    /// <summary>
    /// DtoIncidentCommentResponse
    /// </summary>
    public class DtoIncidentCommentResponse : DtoResponseBase<DtoIncidentComment>
    {
    }
}
