namespace VideoOS.Mobile.Portable.Encryption
{
	/// <summary>
	/// Cryptographic random source; implemented for each platform.
	/// </summary>
	public interface IRandomGenerator
	{
		/// <summary>
		/// Fills the whole array with random bytes.
		/// </summary>
		void GetBytes(byte[] data);
	}
}
