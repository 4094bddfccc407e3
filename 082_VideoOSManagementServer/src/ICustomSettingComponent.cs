namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to component handling custom settings.
    /// </summary>
    public interface ICustomSettingComponent : System.IDisposable
    {
        /// <summary>
        /// Get custom setting.
        /// </summary>
        /// <param name="userSid">The user sid.</param>
        /// <param name="customSettingId">The custom setting id.</param>
        /// <returns>The custom setting.</returns>
        CustomSetting GetCustomSetting(string userSid, System.Guid customSettingId);

        /// <summary>
        /// Update custom setting.
        /// </summary>
        /// <param name="userSid">The user sid.</param>
        /// <param name="customSettingId">The custom setting id.</param>
        /// <param name="dataVersion">The data version.</param>
        /// <param name="settingDataXml">The setting data xml.</param>
        /// <param name="modifiedUser">The user modifying the setting.</param>
        /// <param name="forceOverride">Should the setting be overridden.</param>
        void UpdateCustomSetting(string userSid, System.Guid customSettingId, int dataVersion, string settingDataXml, string modifiedUser, bool forceOverride);
    }
}
