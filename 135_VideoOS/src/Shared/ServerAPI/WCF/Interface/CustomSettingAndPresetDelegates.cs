namespace VideoOS.Shared.ServerAPI.WCF.Interface
{
    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void SetCustomSettingDataGlobalCompletedEventHandler(object sender, ISetCustomSettingDataGlobalCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void SetCustomSettingDataUserCompletedEventHandler(object sender, ISetCustomSettingDataUserCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void UpdatePresetNameCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <summary>
    /// Completed eventhandler typedef.
    /// </summary>
    public delegate void UpdatePresetPositionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
