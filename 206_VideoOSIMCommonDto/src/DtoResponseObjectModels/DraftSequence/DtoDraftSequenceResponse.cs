using VideoOS.IM.Common.Dto.DtoModels.Implementations.DraftSequence;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.DraftSequence
{
    /// <summary>
    /// DtoDraftSequenceResponse
    /// </summary>
    public class DtoDraftSequenceResponse : DtoResponseBase<DtoDraftSequence>
    {
    }
}
