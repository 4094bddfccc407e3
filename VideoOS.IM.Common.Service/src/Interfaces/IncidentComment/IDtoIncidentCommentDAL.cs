using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentComment;
using VideoOS.IM.Common.Service.Interfaces.Common;

namespace VideoOS.IM.Common.Service.Interfaces.IncidentComment
{
    /// <summary>
    /// Data access to the DtoIncidentComment items.
    /// </summary>
    public interface IDtoIncidentCommentDAL : IDtoObjectBaseDAL<long, DtoIncidentComment, DtoIncidentCommentResponse, DtoIncidentEvidenceListResponse>
    {
    }
}
