using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    /// <summary>
    /// 1a. Client application Web Request errors.
    /// - Through Server.Fault & WebRequest.Status
    /// - None of these error codes can be fixed by a reboot
    /// 1b. Intermittent Web Request errors.
    /// 2. Plug-in application errors reported for an item in the result:
    /// - Per DetectedLicensePlate
    /// - Per OperationResult
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/LPRCommand")]
    public enum ErrorCode
    {
        /// <summary>
        /// An unknown error occurred, and should be one of the categories below. 
        /// </summary>
        [EnumMember]
        UnknownError = 0,
        // 1a: Permanent errors, direct from a WebRequest       
        /// <summary>
        /// The web server has rejected this request on the grounds that the application is not authorized (because of an incorrect username and password).
        /// </summary>
        [EnumMember]
        AuthenticationError,

        /// <summary>
        /// A ManagementServer cannot start until its EventServer is registered.
        /// </summary>
        [EnumMember]
        EventServerNotRegistered,

        /// <summary>
        /// A ManagementServer cannot start until its LPRServer is registered.
        /// </summary>
        [EnumMember]
        LPRServerNotRegistered,

        /// <summary>
        /// All of LPREventPlugin, LPRClientPlugin and the LPROutputPlugin need to communicate with and therefore retrieve snapshots from
        /// the ImageServer.  This error signifies the ImageServer is not responding.
        /// </summary>
        [EnumMember]
        ImageServerCommunicationError,

        /// <summary>
        /// EventServer is not replying.
        /// </summary>
        [EnumMember]
        EventServerCommunicationError,

        /// <summary>
        /// LPR Server must be installed in the same system that the Management Server is.
        /// </summary>
        [EnumMember]
        LPRServerCommunicationError,

        /// <summary>
        /// If the web application is running on a system other than the one with the same PublicAddress
        /// (the management server's URL) then it is in the wrong place
        /// </summary>
        [EnumMember]
        LPRServerRunningOnOtherSystem,

        /// <summary>
        /// Although the client is configured to contact the right IP, invalid parameters have been detected.  For example LicensePlate mandatory but empty etc.
        /// </summary>
        [EnumMember]
        InvalidParameters,
    }
}
