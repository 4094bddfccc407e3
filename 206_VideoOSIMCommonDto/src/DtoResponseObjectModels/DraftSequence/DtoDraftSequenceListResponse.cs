using VideoOS.IM.Common.Dto.DtoModels.Implementations.DraftSequence;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using System.Collections.Generic;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.DraftSequence
{
    /// <summary>
    /// DtoDraftSequenceListResponse
    /// </summary>
    public class DtoDraftSequenceListResponse : DtoResponseBase<IEnumerable<DtoDraftSequence>>
    {
    }
}
