/*
 * Four outcomes: success, success with warning, error, and failure.
 */
namespace VideoOS.Mobile.Portable.Utilities.Transaction
{
    public enum TransactionResult
    {
        Ok,
        OkWithWarning,
        Error,
        Failed
    }
}
