#pragma warning disable 1591

namespace VideoOS.DatabaseUtility.MediaStorage
{
	/// <summary>
	/// Records only whether video is signed; verification results are kept separately in
	/// VerificationStatus.
	/// </summary>
	public enum SignStatusType
	{
		NotSigned = 0,
		Signed = 1,

		// The offline client's overall signing states of a table (240); this build's own values.
		Failed = 2,
		Verified = 3,
	}
}
