namespace VideoOS.Mobile.Portable.Encryption
{
	/// <summary>
	/// SHA-512 through the platform's hasher (Sha512Hasher.Sha512HasherFactory, set by the platform
	/// environment).
	/// </summary>
	public class Sha512HasherImplementer : ISha512Hasher
	{
		public byte[] ComputeHash(byte[] buffer)
		{
			return Sha512Hasher.Sha512HasherFactory.CreateHasher().ComputeHash(buffer);
		}
	}
}
