namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>The interface of a meta data security</summary>
    public interface IMetadataDeviceSecurityInfo
    {
        /// <summary>Security to use browse for device</summary>
        bool Browse { get; set; }

        /// <summary>Able to use export database for device</summary>
        bool ExportDatabase { get; set; }

        /// <summary>Able to get sequence info from device</summary>
        bool GetSequences { get; set; }

        /// <summary>Able to use live for device</summary>
        bool Live { get; set; }

        /// <summary>Security to retrieve edge recordings</summary>
        bool RetrieveEdgeRecordings { get; set; }

        /// <summary>Security to create a retention setting</summary>
        bool RetentionCreate { get; set; }

        /// <summary>Security to remove a retention setting</summary>
        bool RetentionRemove { get; set; }

        /// <summary>Security to view a retention setting</summary>
        bool RetentionView { get; set; }

        /// <summary>Able to start recording from recording server on device</summary>
        bool StartRecording { get; set; }

        /// <summary>Able to stop recording from recording server on device</summary>
        bool StopRecording { get; set; }
    }
}
