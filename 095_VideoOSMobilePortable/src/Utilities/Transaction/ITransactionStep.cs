/*
 * One step with an action, its rollback, and a stop-on-fail flag.
 */
namespace VideoOS.Mobile.Portable.Utilities.Transaction
{
    public interface ITransactionStep
    {
        TransactionResult Action();
        TransactionResult Rollback();
        bool StopActionOnFail { get;}
    }
}
