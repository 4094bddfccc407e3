using VideoOS.SCH.Clients.SmartClient;
namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Operators for configuration change values.
    /// </summary>
    public enum OperatorNameConfigChange
    {
        /// <summary>
        /// Equal values.
        /// </summary>
        equals = 0
    }

    /// <summary>
    /// Operators for device type values.
    /// </summary>
    public enum OperatorNameDeviceType
    {
        /// <summary>
        /// Equal values.
        /// </summary>
        equals = 0
    }

    /// <summary>
    /// Operators for guid values.
    /// </summary>
    public enum OperatorNameGuid
    {
        /// <summary>
        /// Equal values.
        /// </summary>
        equals = 0
    }

    /// <summary>
    /// Operators for string values.
    /// </summary>
    public enum OperatorNameString
    {
        /// <summary>
        /// Equal values.
        /// </summary>
        equals = 0,
        /// <summary>
        /// Value starts with.
        /// </summary>
        startsWith = 1,
        /// <summary>
        /// Value ends with.
        /// </summary>
        endsWith = 2,
        /// <summary>
        /// Value matches a pattern.
        /// </summary>
        like = 3
    }
}
