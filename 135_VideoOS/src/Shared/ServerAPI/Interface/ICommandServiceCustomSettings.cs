using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// The custom settings part of a command service: global and per-user custom setting data, read
    /// and written asynchronously.
    /// </summary>
    public interface ICommandServiceCustomSettings
    {
        Task<CustomSetting> GetCustomSettingDataGlobalAsync(Guid customSettingsId, CancellationToken cancellationToken);
        Task<CustomSetting> GetCustomSettingDataUser2Async(Guid customSettingsId, CancellationToken cancellationToken);
        Task<VideoOS.Shared.ServerAPI.SetCustomSettingResultType> SetCustomSettingDataGlobalAsync(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride, CancellationToken cancellationToken);
        Task<VideoOS.Shared.ServerAPI.SetCustomSettingResultType> SetCustomSettingDataUser2Async(Guid customSettingsId, CustomSettingData customSettingData, bool forceOverride, CancellationToken cancellationToken);
    }
}
