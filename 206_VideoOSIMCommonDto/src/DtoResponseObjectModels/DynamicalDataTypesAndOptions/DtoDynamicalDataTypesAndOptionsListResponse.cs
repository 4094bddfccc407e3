using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using System.Collections.Generic;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.DynamicalDataTypesAndOptions
{
    /// <summary>
    /// DtoDynamicalDataTypesAndOptionsListResponse
    /// </summary>
    public class DtoDynamicalDataTypesAndOptionsListResponse : DtoResponseBase<IEnumerable<DtoDynamicalDataTypesAndOptions>>
    {
    }
}
