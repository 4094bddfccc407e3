using VideoOS.Common.Integration;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel;

/// <summary>
/// Overall result of a firmware run; Mixed covers a run where some tasks succeed and some fail.
/// </summary>
public enum FirmwareUpdateStatus
{
    Running,
    Ok,
    OkWithWarnings,
    Mixed,
    Error,
}

/// <summary>
/// Per-device state; DoneOk, DoneWithWarnings and DoneFailed are end states.
/// </summary>
public enum FirmwareUpdateTaskStatus
{
    // The task is pending
    Pending,

    // Updating the device firmware is in progress
    UpdatingFirmware,

    // The device firmware is successfully updated
    DoneOk,

    // The device firmware is successfully updated with some warnings
    DoneWithWarnings,

    // Updating the device firmware is not successful
    DoneFailed,
}

/// <summary>
/// Enumeration representing possible pre-validation error types.
/// </summary>
public enum PreValidationFirmwareErrorCode
{
    SourceRecordingServerNotFound, // The recording server the user has selected to upgrade firmware of hardware has not been found
    NoHardwareToUpdateFirmware, // There is no hardware on the selected recording server
    SelectedHardwareNotFound, // The user selected an hardware to upgrade firmware of which is not under the selected recording server
}
