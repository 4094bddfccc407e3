namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// Provides members for getting information about restricted media calls.
    /// </summary>
    public interface IRestrictedMediaResult
    {
        /// <summary>
        /// Restricted media
        /// </summary>
        IRestrictedMedia RestrictedMedia { get; set; }

        /// <summary>
        /// Devices that could not be updated because of a fault. 
        /// </summary>
        IFaultDevice[] FaultDevices { get; set; }

        /// <summary>
        /// Indicates result of query.
        /// </summary>
        RestrictedMediaResultStatus Status { get; set; }

        /// <summary>
        /// Devices that had restricted media data marked within the specified period, but in another timezone..
        /// </summary>
        IWarningDevice[] WarningDevices { get; set; }
    }
}
