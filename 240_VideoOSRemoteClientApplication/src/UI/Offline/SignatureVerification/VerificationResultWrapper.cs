/*
 * Splits a storage verification result into exported and recorded ResultItemWrappers, giving both
 * the same cancel flag so that either half reports Canceled when the run was canceled.
 */
namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    internal class VerificationResultWrapper
    {
        public ResultItemWrapper ExportedSignatures;
        public ResultItemWrapper RecordedSignatures;

        public VerificationResultWrapper(DatabaseUtility.MediaStorage.VerificationResult result, bool isCanceled)
        {
           ExportedSignatures = new ResultItemWrapper(result.ExportedSignatures, isCanceled);
           RecordedSignatures = new ResultItemWrapper(result.RecordedSignatures, isCanceled);
        }
    }
}
