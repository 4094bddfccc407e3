namespace VideoOS.AVIExporterClient
{
    /// <summary>
    /// The encoder's detailed reason for a failed export, which the client shows as its own text.
    /// This build's own values: the native encoder is not in the tree, nothing here hands them to it.
    /// </summary>
    public enum DetailedError
    {
        // No detailed reason: the client then shows GetLastErrorDescription.
        None,
        ExportCancelledVideo,
        CannotWriteToAVIFile,
        InitConnotOverwriteExistingFile,
        InitFailedToCreateDestFolder,
        InitInvalidFileNameSpecified,
        GettingImageFromStream,
        SettingAVICompressionFormat,
        SettingAVIImageFormat,
        StartingImageAVIEncoder,
        AddingImageToAVIEncoder,
        VideoHandlingAVIExport,
        OpeningVStreamAlreadyOpenStream,
        OpeningVStreamCouldNotConnect,
        SettingAVIAudioFormat,
        StartingAudioAVIEncoder,
        GettingAudioFromStream,
        AddingAudioToAVIEncoder,
        DuringAudioHandlingAVIExport,
        OpeningAStreamAlreadyOpenStreams,
        OpeningAStreamCouldNotConnect,
        OpeningAStreamInvalidNumChannels,
        OpeningAStreamInvalidSamplingRate,
        OpeningAStreamInvalidNumBitsPerSamp,
        OpeningAStreamInvalidNumAudioStreams,
        MaximumFileSizeReached,
        InitNoVOrAStreamSpecified,
        InitInvalidTimeStamps,
        InitCouldNotGetFrameRateAndImageDim,
        InitCouldNotDecodeUsingImageDimension,
        InitCouldNotStartThread,
        DecodingFirstFrame,
    }
}
