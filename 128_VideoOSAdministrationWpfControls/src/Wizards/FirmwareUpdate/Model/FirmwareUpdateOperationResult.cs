/*
 * Describes how a firmware update operation ended: which requested operation flags succeeded, an
 * error text, and a warning list that stays open for adding. Success compares the succeeded flags
 * with the operation's requested flags. The three factory methods build full success, total
 * failure, and success carrying one warning.
 */
using System;
using System.Collections.ObjectModel;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model
{
    public class FirmwareUpdateOperationResult
    {
        public FirmwareUpdateOperationResult(FirmwareUpdateOperation operation, FirmwareUpdateOperations succeededOperations, string failureDetails)
        {
            Operation = operation ?? throw new ArgumentNullException(nameof(operation));
            SucceededOperations = succeededOperations;
            ErrorDescription = failureDetails;
            Warnings = new Collection<string>();
        }

        public FirmwareUpdateOperation Operation { get; }

        public FirmwareUpdateOperations SucceededOperations { get; }

        /// <summary>
        /// Whether every operation asked for succeeded.
        /// </summary>
        public bool Success
        {
            // When nothing succeeded, the mask gives None, which equals the requested flags only
            // when the request itself is None. Extra succeeded bits outside the request are masked
            // away.
            get { return (SucceededOperations & Operation.Operations) == Operation.Operations; }
        }

        public string ErrorDescription { get; }

        public Collection<string> Warnings { get; }

        public static FirmwareUpdateOperationResult SuccessResult(FirmwareUpdateOperation operation)
        {
            return new FirmwareUpdateOperationResult(operation, operation.Operations, string.Empty);
        }

        public static FirmwareUpdateOperationResult ErrorResult(FirmwareUpdateOperation operation, string errorMessage)
        {
            return new FirmwareUpdateOperationResult(operation, FirmwareUpdateOperations.None, errorMessage);
        }

        /// <summary>
        /// The update ran, with a warning (such as a firmware that did not change).
        /// </summary>
        public static FirmwareUpdateOperationResult WarningResult(FirmwareUpdateOperation operation, string warning)
        {
            // Starting from SuccessResult makes Success true and ErrorDescription empty; the
            // warning is then added to that result's own list.
            var result = SuccessResult(operation);
            result.Warnings.Add(warning);
            return result;
        }
    }
}
