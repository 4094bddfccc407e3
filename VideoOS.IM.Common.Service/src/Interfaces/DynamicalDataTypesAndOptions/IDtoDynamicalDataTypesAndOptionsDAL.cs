using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Service.Interfaces.Common;

namespace VideoOS.IM.Common.Service.Interfaces.DynamicalDataTypesAndOptions
{
    /// <summary>
    /// Data access to the DtoDynamicalDataTypesAndOptions items.
    /// </summary>
    public interface IDtoDynamicalDataTypesAndOptionsDAL : IDtoObjectBaseDAL<long, DtoDynamicalDataTypesAndOptions, DtoDynamicalDataTypesAndOptionsResponse, DtoDynamicalDataTypesAndOptionsListResponse>
    {
    }
}
