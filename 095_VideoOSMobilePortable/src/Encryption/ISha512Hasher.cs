namespace VideoOS.Mobile.Portable.Encryption
{
	/// <summary>
	/// SHA-512 digest; implemented for each platform.
	/// </summary>
	public interface ISha512Hasher
	{
		/// <summary>
		/// Returns the 64-byte digest of the buffer.
		/// </summary>
		byte[] ComputeHash(byte[] buffer);
	}
}
