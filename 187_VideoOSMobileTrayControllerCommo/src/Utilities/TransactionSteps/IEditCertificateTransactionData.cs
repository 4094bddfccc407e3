/*
 * Holds the old and new certificate thumbprint strings as settable properties.
 */
using VideoOS.Mobile.Portable.Utilities.Transaction;

namespace VideoOS.Mobile.TrayController.Common.Utilities.TransactionSteps
{
    public interface IEditCertificateTransactionData
    {
        string OldCertificateThumbprint { get; set; }
        string NewCertificateThumbprint { get; set; }
    }
}
