/*
 * Carries an immutable progress report for a firmware update: the operation, the operation flags
 * already completed, the one in progress and an optional progress value. The constructor rejects a
 * null operation and takes any flag values and a null progress value as given.
 */
using System;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model
{
    public class FirmwareUpdateOperationProgressInfo
    {
        public FirmwareUpdateOperationProgressInfo(FirmwareUpdateOperation operation, FirmwareUpdateOperations completedOperations, FirmwareUpdateOperations currentOperation, double? progressValue)
        {
            Operation = operation ?? throw new ArgumentNullException(nameof(operation));
            CompletedOperations = completedOperations;
            CurrentOperation = currentOperation;
            ProgressValue = progressValue;
        }

        public FirmwareUpdateOperation Operation { get; }

        public FirmwareUpdateOperations CompletedOperations { get; }

        public FirmwareUpdateOperations CurrentOperation { get; }

        public double? ProgressValue { get; }
    }
}
