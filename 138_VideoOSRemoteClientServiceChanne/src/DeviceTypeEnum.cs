namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// The available device types that can be treated as criteria for computation via an expression for setting whether
    /// or not to send the associated message to the server. See the SCH documentation for the XPath that is applied to the message. 
    /// </summary>
    public enum DeviceTypeEnum
    {
        /// <summary>
        /// Device kinds usable as match criteria for messages.
        /// </summary>
        Camera,
        Input,
        Output,
        AudioInput,
        AudioOutput
    }
}
