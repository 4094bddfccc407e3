/*
 * Records how a hardware password change operation ended: the operation flags that succeeded, an
 * error text and a list of warnings that starts empty and stays open for adding. Overall success
 * is derived from the flags. SuccessResult builds the case where every requested flag succeeded,
 * and ErrorResult the case where none did.
 */
using System;
using System.Collections.ObjectModel;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public class ChangeHardwarePasswordOperationResult
    {
        public ChangeHardwarePasswordOperationResult(ChangeHardwarePasswordOperation operation, ChangeHardwarePasswordOperations succeededOperations, string failureDetails)
        {
            Operation = operation ?? throw new ArgumentNullException(nameof(operation));
            SucceededOperations = succeededOperations;
            ErrorDescription = failureDetails;
            Warnings = new Collection<string>();
        }

        public ChangeHardwarePasswordOperation Operation { get; }

        public ChangeHardwarePasswordOperations SucceededOperations { get; }

        /// <summary>
        /// Whether every operation asked for succeeded.
        /// </summary>
        public bool Success
        {
            // Masks the succeeded flags with the requested ones. For example, with A|B requested
            // and only A succeeded, the mask gives A, not A|B, so the result is false. Succeeded
            // flags outside the request are ignored, and a request of None always counts as
            // success.
            get { return (SucceededOperations & Operation.Operations) == Operation.Operations; }
        }

        public string ErrorDescription { get; }

        public Collection<string> Warnings { get; }

        public static ChangeHardwarePasswordOperationResult SuccessResult(ChangeHardwarePasswordOperation operation)
        {
            return new ChangeHardwarePasswordOperationResult(operation, operation.Operations, string.Empty);
        }

        public static ChangeHardwarePasswordOperationResult ErrorResult(ChangeHardwarePasswordOperation operation, string errorMessage)
        {
            return new ChangeHardwarePasswordOperationResult(operation, ChangeHardwarePasswordOperations.None, errorMessage);
        }
    }
}
