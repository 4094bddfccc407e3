/*
 * Lists verification outcomes, with zero meaning no signature, then three verified results.
 */
#pragma warning disable 1591

namespace VideoOS.DatabaseUtility.MediaStorage
{
	public enum VerificationStatus
	{
		NotSigned = 0,
		VerifiedSuccessfully = 1,
		VerifiedPartially = 2,
		VerifiedWithFailures = 3,
	}
}
