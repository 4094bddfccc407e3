using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware;

/// <summary>
/// Enumeration representing the different pages of the move device wizard.
/// </summary>
public enum MoveHardwareWizardPage
{
    /// <summary>
    /// The order is the wizard's page sequence; CheckEdgeJobs comes before a destination is chosen.
    /// </summary>
    PreValidation,
    SelectHardware,
    CheckEdgeJobs,
    SelectDestinationRecorder,
    SelectDestinationStorage,
    MoveHardwareExecute,
}

/// <summary>
/// Enumeration representing possible error types.
/// </summary>
public enum PreValidationErrorCode
{
    // The recording server the user has selected to move devices from has not been found
    SourceRecordingServerNotFound,

    // There is no hardware to move on the selected recording server, not even devices not supporting moving 
    NoHardwareToMove,

    // The user selected an hardware to move of which is not under the selected source recording server
    SelectedHardwareNotFound,

    // There is no candidate destination recording server to move selected devices to
    NoDestinationRecordingServer,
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
/// Represents additional move hardware operations that can be performed.
/// </summary>
[Flags]
public enum MoveOperations
{
    /// <summary>
    /// No additional operations are requested.
    /// </summary>
    None = 0,

    /// <summary>
    /// Indicates that the hardware shall be moved.
    /// </summary>
    MoveHardware = 1 << 0,
}

/// <summary>
/// Enumeration representing possible status of the move operation
/// </summary>
public enum MoveTaskStatus
{
    // The task is pending
    Pending,

    // Moving the hardware is in progress
    MovingHardware,

    // The hardware is successfully moved
    DoneOk,

    // The hardware is successfully moved and some warnings during the move (for example driver generation is being upgraded, missing objects, ...)
    DoneWithWarnings,

    // Moving the hardware is not successful
    DoneFailed,
}

/// <summary>
/// Interface defining the contract used to provide IO functionality to the wizard.
/// </summary>
public interface IMoveHandler
{
    bool CheckPreselectedRecorderAvailable();

    bool CheckPreselectedHardwareAvailable();

    bool CheckPreselectedRecorderHasHardware();

    /// <summary>
    /// Backs NoDestinationRecordingServer when no recorder can take the hardware.
    /// </summary>
    bool CheckDestinationRecordersAvailable();

    /// <summary>
    /// Check if hardware has edge jobs.
    /// </summary>
    /// <param name="hardwareId">Hardware ID</param>
    /// <returns></returns>
    bool CheckForEdgeJobOnHardware(Guid hardwareId);

    IEnumerable<Guid> PreselectedHardware { get; }

    IEnumerable<ObjectDetails> FindHardware();

    IEnumerable<ObjectDetails> FindDestinationRecorders();

    IEnumerable<StorageDetails> FindDestinationStorages(Guid destinationRecorder);

    /// <summary>
    /// Usage of one storage, read when the user picks a destination storage.
    /// </summary>
    StorageUsage FindStorageUsage(Guid storageId);

    /// <summary>
    /// Reports progress and results through the handlers in the same way as the other wizards.
    /// </summary>
    void MoveHardware(IEnumerable<MoveOperation> operations, IProgress<MoveOperationProgressInfo> progressHandler,
        IResult<MoveOperationResult> resultHandler);
}

/// <summary>
/// A separate type from the IResult copies in the password and firmware wizards.
/// </summary>
public interface IResult<in T>
{
    /// <summary>
    /// Used to report the result of an operation.
    /// </summary>
    /// <param name="result"></param>
    void Report(T result);
}
