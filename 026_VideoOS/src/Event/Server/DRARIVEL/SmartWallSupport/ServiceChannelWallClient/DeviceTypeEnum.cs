using VideoOS.SCH.Clients.SmartClient;
namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// The type of a device.
    /// </summary>
    public enum DeviceTypeEnum
    {
        /// <summary>
        /// Camera.
        /// </summary>
        Camera = 0,
        /// <summary>
        /// Input.
        /// </summary>
        Input = 1,
        /// <summary>
        /// Output.
        /// </summary>
        Output = 2,
        /// <summary>
        /// Audio input.
        /// </summary>
        AudioInput = 3,
        /// <summary>
        /// Audio output.
        /// </summary>
        AudioOutput = 4
    }
}
