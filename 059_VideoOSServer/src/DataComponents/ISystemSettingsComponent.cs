using System;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// System Setting database values access component.
    /// </summary>
    internal interface ISystemSettingsComponent : IDisposable
    {
        #region Methods

        /// <summary>
        /// Queries the name of the system setting by.
        /// </summary>
        string QuerySystemSettingByName(VideoOS.Vms.Utilities.SystemSettings.SettingList setting);

        #endregion
    }
}
