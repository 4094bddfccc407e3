namespace VideoOS.Shared.ServerAPI.Interface
{
    using ISetCustomSettingDataGlobalCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.ISetCustomSettingDataGlobalCompletedEventArgs;
    using ISetCustomSettingDataUserCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.ISetCustomSettingDataUserCompletedEventArgs;
    using System;

    #region Set Event Handler

    /// <summary>
    /// Represents the method that will handle the SetCustomSettingDataGlobalCompleted events 
    /// </summary>
    public delegate void SetCustomSettingDataGlobalCompletedEventHandler(Object sender, ISetCustomSettingDataGlobalCompletedEventArgs e);

    /// <summary>
    /// Represents the method that will handle the SetCustomSettingDataUserCompleted event 
    /// </summary>
    public delegate void SetCustomSettingDataUserCompletedEventHandler(Object sender, ISetCustomSettingDataUserCompletedEventArgs e);
    #endregion

    /// <summary>Enumerates the possible result types depending on change of CustomSettings archive</summary>
    public enum SetCustomSettingResultType
    {
        /// <summary>Undetermined error </summary>
        UnspecifiedError,

        /// <summary>CustomSettings archive data has been successfully modified</summary>
        Success,

        /// <summary>CustomSettings archive data could not be modified, because the archive has been modified since before</summary>
        ModifiedError
    }
}
