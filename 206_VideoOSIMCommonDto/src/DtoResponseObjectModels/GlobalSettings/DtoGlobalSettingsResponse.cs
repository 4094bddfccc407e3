using VideoOS.IM.Common.Dto.DtoModels.Implementations.GlobalSettings;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;

namespace VideoOS.IM.Common.Dto.DtoResponseObjectModels.GlobalSettings
{
    /// <summary>
    /// DtoGlobalSettingsResponse
    /// </summary>
    public class DtoGlobalSettingsResponse : DtoResponseBase<DtoGlobalSettings>
    {
    }
}
