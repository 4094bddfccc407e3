namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Result of creating or removing a network share.
    /// </summary>
    public enum ShareResult
    {
        /// The operation was successful 
        Success = 0,

        /// A process has requested access to an object, but has not been granted those access rights. 
        AccessDenied = 2,

        /// The system has returned an unexpected error. 
        UnknownFailure = 8,

        /// The share name is not valid. 
        InvalidName = 9,

        /// The operation has returned a value not valid for the specified level. Notice that the parmErr field is not set. 
        InvalidLevel = 10,

        /// A parameter is incorrect. This error is also returned by the RpcXlate routine if a buffer cannot be converted to a 32-bit equivalent

        InvalidParameter = 21,

        /// The share name is already in use. 
        DuplicateShare = 22,

        /// The user is attempting to add a share to a network resource that the Workstation service is not using. 
        /// This error is also returned by the RpcXlate routine if the specified 32-bit structure is too small
        /// to contain a welformed 16-bit structure. 

        RedirectedPath = 23,

        /// The sharepath is invalid. 
        UnknownDeviceOrDirectory = 24,

        /// The share name cannot be found on this server. 
        NetNameNotFound = 25,
    }
}
