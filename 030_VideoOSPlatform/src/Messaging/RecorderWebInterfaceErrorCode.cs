namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// Additional error codes from Recorder web interface.
    /// </summary>
    public enum RecorderWebInterfaceErrorCode
    {
        /// <summary>
        /// No additional error code/Unknown error code
        /// </summary>
        None = 0,

        /// <summary>
        /// General error
        /// </summary>
        GeneralError = 10000,

        /// <summary>
        /// Soap version mismatch
        /// </summary>
        SoapVersionMismatchError = 10001,

        /// <summary>
        /// Invalid Soap
        /// </summary>
        InvalidSoapError = 10002,
        
        /// <summary>
        /// Unknown Soap version
        /// </summary>
        UnknownSoapVersionError = 10003,

        /// <summary>
        /// Token error
        /// </summary>
        TokenError = 20001,

        /// <summary>
        /// Media not ready
        /// </summary>
        MediaNotReady = 30001,

        /// <summary>
        /// Method handling error
        /// </summary>
        MethodHandlingError = 40000,

        /// <summary>
        /// Ptz error
        /// </summary>
        PtzError = 40295,

        /// <summary>
        /// The recorder does not support the request (patrolling), which the admin add-in's patrolling tab (080)
        /// tests for; this build's own value: nothing in this version (the recorder, 221) sends it.
        /// </summary>
        NotSupported = 40296
    }
}
