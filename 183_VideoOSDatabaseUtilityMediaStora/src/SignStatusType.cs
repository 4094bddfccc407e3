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
	}
}
