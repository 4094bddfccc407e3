using VideoOS.IM.Common.Dto.DtoModels.Implementations.GlobalSettings;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using System.Collections.Generic;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.GlobalSettings
{
    /// <summary>
    /// DtoGlobalSettingsListResponse
    /// </summary>
    public class DtoGlobalSettingsListResponse : DtoResponseBase<IEnumerable<DtoGlobalSettings>>
    {
    }
}
