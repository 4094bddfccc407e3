/*
 * Base for reversible transaction steps: subclasses override Action and Rollback, and the
 * constructor flag is stored in StopActionOnFail; calling either method without an override throws
 * NotImplementedException.
 */
using System;
using VideoOS.Mobile.Portable.Utilities.Transaction;

namespace VideoOS.Mobile.TrayController.Common.Utilities.TransactionSteps
{

    public class BaseTransactionStep : ITransactionStep
    {
        public BaseTransactionStep(bool failAction = true)
        {
            StopActionOnFail = failAction;
        }

        public virtual TransactionResult Action()
        {
            throw new NotImplementedException();
        }


        public virtual TransactionResult Rollback()
        {
            throw new NotImplementedException();
        }

        public bool StopActionOnFail { get; set; }
    }


}
