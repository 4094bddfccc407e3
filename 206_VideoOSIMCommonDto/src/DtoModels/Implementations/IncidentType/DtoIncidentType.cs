/*
 * Incident type entity with no members of its own beyond the inherited base fields.
 */
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.IncidentType;

namespace VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentType
{
    public class DtoIncidentType : ADtoBaseEntity, IDtoIncidentType
    {
    }
}
