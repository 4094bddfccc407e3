using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.WpfControls.MediaStorage;

/// <summary>
/// Defines if the storage is a recorder storage or archive.
/// </summary>
public enum StorageType
{
    /// <summary>
    /// The storage is the default recorder.
    /// </summary>
    RecorderStorage,

    /// <summary>
    /// The storage is and archive.
    /// </summary>
    Archive,
}

/// <summary>
/// Defines the state of the storage.
/// </summary>
public enum StorageState
{
    /// <summary>
    /// No ongoing action.
    /// </summary>
    Normal,

    /// <summary>
    /// Moving device data to another storage.
    /// </summary>
    Moving,

    /// <summary>
    /// Deleting storage and all device data.
    /// </summary>
    Deleting,

    /// <summary>
    /// The storage can not be reached. Edit of data will be possible but
    /// the storage change will fail.
    /// </summary>
    Unavailable
}
