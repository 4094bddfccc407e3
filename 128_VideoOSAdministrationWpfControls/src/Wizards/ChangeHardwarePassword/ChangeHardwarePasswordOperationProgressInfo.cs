/*
 * Carries an immutable progress report for a hardware password change: the operation being run,
 * the operation flags already completed, the one in progress and an optional progress value. Only
 * the operation is required; the constructor rejects null for it and takes the other values as
 * given.
 */
using System;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public class ChangeHardwarePasswordOperationProgressInfo
    {
        public ChangeHardwarePasswordOperationProgressInfo(ChangeHardwarePasswordOperation operation, ChangeHardwarePasswordOperations completedOperations, ChangeHardwarePasswordOperations currentOperation, double? progressValue)
        {
            Operation = operation ?? throw new ArgumentNullException(nameof(operation));
            CompletedOperations = completedOperations;
            CurrentOperation = currentOperation;
            ProgressValue = progressValue;
        }

        public ChangeHardwarePasswordOperation Operation { get; }

        public ChangeHardwarePasswordOperations CompletedOperations { get; }

        public ChangeHardwarePasswordOperations CurrentOperation { get; }

        public double? ProgressValue { get; }
    }
}
