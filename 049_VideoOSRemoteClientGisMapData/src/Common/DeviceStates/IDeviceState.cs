namespace VideoOS.RemoteClient.GisMapData.Common.DeviceStates
{
    /// <summary>
    /// Indicates that the implementing class has a state.
    /// </summary>
    public interface IDeviceState<TEnum> where TEnum: struct
    {
        /// <summary>
        /// The struct constraint allows value types such as MicrophoneState and OutputState.
        /// </summary>
        TEnum State { get; set; }
    }
}
