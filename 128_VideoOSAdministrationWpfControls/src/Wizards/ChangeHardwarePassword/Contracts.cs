using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword;

/// <summary>
/// Enumeration representing the different pages of the changing hardware password wizard.
/// </summary>
public enum ChangeHardwarePasswordWizardPage
{
    /// <summary>
    /// The order follows the wizard's page sequence, starting with prevalidation.
    /// </summary>
    PreValidate,
    SelectHardware,
    EnterPassword,
    ChangeHardwarePasswordExecute,
}

/// <summary>
/// Enumeration representing possible error types.
/// </summary>
public enum PreValidationErrorCode
{
    // The recording server the user has selected to change password of hardware has not been found
    SourceRecordingServerNotFound,

    // There is no hardware on the selected recording server
    NoHardwareToChangePassword,

    // The user selected an hardware to change password of which is not under the selected recording server
    SelectedHardwareNotFound,

    // Value the administration add-in (080) uses: a hardware of the wizard's selection that its handler does not hold
    CouldNotResolveHardware,
}

/// <summary>
/// Error codes happening on recording server.
/// </summary>
public enum NetworkErrorCode
{
    // The error happened because the server was not connected.
    CannotConnectToRecordingServer,
}

/// <summary>
/// Enumeration representing possible status of the change password operation
/// </summary>
public enum ChangeHardwarePasswordTaskStatus
{
    // The task is pending
    Pending,

    // Changing the hardware password is in progress
    ChangingPassword,

    // The hardware password is successfully changed
    DoneOk,

    // The hardware password is successfully changed with some warnings
    DoneWithWarnings,

    // Changing the hardware password is not successful
    DoneFailed,
}

/// <summary>
/// Represents additional operations that can be performed.
/// </summary>
[Flags]
public enum ChangeHardwarePasswordOperations
{
    /// <summary>
    /// No additional operations are requested.
    /// </summary>
    None = 0,

    /// <summary>
    /// Indicates that the hardware password shall be changed.
    /// </summary>
    ChangeHardwarePassword = 1 << 0,
}

/// <summary>
/// Reasons why the changing the password of the device is unsupported.
/// </summary>
public enum PasswordChangeUnsupportedReason
{
    /// <summary>
    /// The driver for the device does not support this operation.
    /// </summary>
    DriverUnsupported,

    /// <summary>
    /// The device or/and its parent are not enabled.
    /// </summary>
    HardwareDisabled,

    /// <summary>
    /// The recording server of the device is stopped.
    /// </summary>
    HardwareStopped,

    /// <summary>
    /// Device doesn't have mac address.
    /// </summary>
    NoMacAddress,

    /// <summary>
    /// Generic unsupported reason, shall not normally occur.
    /// </summary>
    Other,
}

/// <summary>
/// Interface defining the contract used to provide IO functionality to the wizard.
/// </summary>
public interface IChangeHardwarePasswordHandler
{
    /// <summary>
    /// The three checks back the PreValidationErrorCode values shown when a preselected recorder or
    /// hardware is not usable.
    /// </summary>
    bool CheckPreselectedRecorderAvailable();

    bool CheckPreselectedHardwareAvailable();

    bool CheckPreselectedRecorderHasHardware();

    /// <summary>
    /// Ids of hardware chosen before the wizard opened; it can be empty.
    /// </summary>
    IEnumerable<Guid> PreselectedHardware { get; }

    IEnumerable<HardwareObjectDetails> FindHardware(Guid recorderId);

    HardwareObjectDetails HardwareToHardwareDetails(IPHardware hardware);

    /// <summary>
    /// Finds all hardware sharing one physical credential id, so several entries may come back for
    /// one device.
    /// </summary>
    IEnumerable<HardwareObjectDetails> FindHardwareByPhysicalCredentialIdentifier(
        PhysicalDeviceCredentialIdentifier physicalId);
    
    IEnumerable<RecorderObjectDetails> FindRecorders();

    /// <summary>
    /// An offline recorder maps to NetworkErrorCode.CannotConnectToRecordingServer.
    /// </summary>
    bool RecorderIsOnline(Guid id);

    Guid PreselectedRecorder { get; }

    /// <summary>
    /// Sends progress through progressHandler while working and reports each outcome through
    /// resultHandler.
    /// </summary>
    void ChangeHardwarePasswords(IEnumerable<ChangeHardwarePasswordOperation> operations,
        IProgress<ChangeHardwarePasswordOperationProgressInfo> progressHandler,
        IResult<ChangeHardwarePasswordOperationResult> resultHandler);
}

/// <summary>
/// Contravariant (in T), so a handler for a base result type can take a derived one.
/// </summary>
public interface IResult<in T>
{
    /// <summary>
    /// Used to report the result of an operation.
    /// </summary>
    /// <param name="result"></param>
    void Report(T result);
}

/// <summary>
/// Interface for the custom processing handler called before the change hardware password.
/// </summary>
public interface IChangeHardwarePasswordConfirmationHandler
{
    /// <summary>
    /// Runs before passwords are changed; false is expected to stop the change.
    /// </summary>
    bool Confirm();
}
