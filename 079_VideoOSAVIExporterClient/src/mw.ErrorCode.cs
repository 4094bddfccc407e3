namespace VideoOS.AVIExporterClient
{
    /// <summary>
    /// Values are offset by one from the engine's numbering so that 0 can mean no error;
    /// GetLastErrorCode holds that mapping.
    /// </summary>
    public enum ErrorCode : int
    {
        UNKNOWN_ERROR = 10,
        EXPORT_CANCELED = 9,
        ERROR_ADDING_AUDIO_TO_AVI_ENCODER  = 8,
        ERROR_ADDING_IMAGE_TO_AVI_ENCODER = 7,
        ERROR_GETTING_AUDIO_FROM_STREAM = 6,
        ERROR_GETTING_NEXT_IMAGE_FROM_STREAM = 5,
        ERROR_STARTING_AVI_ENCODER = 4,
        ERROR_INITIALIZING_EXPORT = 3,
        ERROR_OPENING_AUDIO_STREAM = 2,
        ERROR_OPENING_IMAGE_STREAM = 1,
        NO_ERROR_OCCURRED = 0,
        Success = NO_ERROR_OCCURRED,

        // The client's (240) video clip exporter reports this one as denied by security; own value.
        SecurityDenied = 11,
    }
}
