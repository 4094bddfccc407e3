using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;

/// <summary>
/// Enumeration representing the different pages of the firmware update wizard.
/// </summary>
public enum FirmwareUpdatedWizardPage
{
    /// <summary>
    /// The order follows the wizard's page sequence.
    /// </summary>
    PreValidate,
    SelectHardware,
    SelectFirmwareFile,
    ConfirmFirmwareUpdate,
    FirmwareUpdateExecute,
}

/// <summary>
/// Represents additional operations that can be performed.
/// </summary>
[Flags]
public enum FirmwareUpdateOperations
{
    /// <summary>
    /// No additional operations are requested.
    /// </summary>
    None = 0,

    /// <summary>
    /// Indicates that the hardware firmware shall be updated.
    /// </summary>
    FirmwareUpgrade = 1 << 0,
}

/// <summary>
/// Reasons why the firmware update of device is unsupported.
/// </summary>
public enum FirmwareUpdateUnsupportedReason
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
public interface IFirmwareUpdateHandler
{
    /// <summary>
    /// Back the PreValidationFirmwareErrorCode values in the view model namespace.
    /// </summary>
    bool CheckPreselectedRecorderAvailable();

    bool CheckPreselectedHardwareAvailable();

    bool CheckPreselectedRecorderHasHardware();

    IEnumerable<Guid> PreselectedHardware { get; }

    IEnumerable<HardwareObjectDetails> FindHardware(Guid recorderId);

    /// <summary>
    /// Lookup by MAC address; several entries may match, and devices without one are reported as
    /// NoMacAddress.
    /// </summary>
    IEnumerable<HardwareObjectDetails> FindHardwareByMac(string hardwareMac);
    
    HardwareObjectDetails HardwareToHardwareDetails(IPHardware hardware);

    IEnumerable<RecorderObjectDetails> FindRecorders();

    bool RecorderIsOnline(Guid id);

    Guid PreselectedRecorder { get; }

    /// <summary>
    /// Progress and results arrive through the two handlers, not through a return value.
    /// </summary>
    void UpgradeHardwareFirmware(IEnumerable<FirmwareUpdateOperation> operations,
        IProgress<FirmwareUpdateOperationProgressInfo> progressHandler,
        IResult<FirmwareUpdateOperationResult> resultHandler);
}

/// <summary>
/// A separate copy in this namespace; the copies in the other wizards are distinct types and cannot
/// be mixed.
/// </summary>
public interface IResult<in T>
{
    /// <summary>
    /// Used to report the result of an operation.
    /// </summary>
    /// <param name="result"></param>
    void Report(T result);
}
