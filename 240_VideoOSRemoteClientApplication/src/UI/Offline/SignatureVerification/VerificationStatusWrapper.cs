namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    /// <summary>
    /// The status of a verified result item as the dialog shows it: the media storage's <see
    /// cref="DatabaseUtility.MediaStorage.VerificationStatus"/> values, and Canceled when the user stopped the verification.
    /// </summary>
    internal enum VerificationStatusWrapper
    {
        NotSigned,
        VerifiedSuccessfully,
        VerifiedPartially,
        VerifiedWithFailures,
        Canceled,
    }
}
