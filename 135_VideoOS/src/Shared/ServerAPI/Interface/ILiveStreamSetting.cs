namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Contains the name and value of a setting to be set on the driver.
    /// Sending a LiveStreamSetting in 
    /// IServerCommandService.SetLiveStreamDevices updates
    /// the driver setting identified by Name to the value specified by Value.
    /// </summary>
    public interface ILiveStreamSetting
    {
        /// <summary>
        /// The name of a driver setting.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The value to be applied for the driver setting identified by Name.
        /// </summary>
        string Value { get; set; }
    }
}
