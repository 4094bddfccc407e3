using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.DynamicalDataTypesAndOptions
{
    /// <summary>
    /// DtoDynamicalDataTypesAndOptionsResponse
    /// </summary>
    public class DtoDynamicalDataTypesAndOptionsResponse : DtoResponseBase<DtoDynamicalDataTypesAndOptions>
    {
    }
}
