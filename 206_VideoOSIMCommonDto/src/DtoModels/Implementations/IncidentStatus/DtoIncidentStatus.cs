/*
 * Incident status entity with no members of its own beyond the inherited base fields.
 */
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.IncidentStatus;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentStatus
{
    public class DtoIncidentStatus : ADtoBaseEntity, IDtoIncidentStatus
    {
    }
}
