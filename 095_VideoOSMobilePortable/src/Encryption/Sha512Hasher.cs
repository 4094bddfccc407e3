/*
 * Holds a settable static hasher factory, and SHA-512 counts as supported only while that factory
 * is non-null.
 */
namespace VideoOS.Mobile.Portable.Encryption
{
	public interface ISha512HasherFactory
	{
		ISha512Hasher CreateHasher();
	}

	public class Sha512Hasher
	{
		public static ISha512HasherFactory Sha512HasherFactory { get; set; }
		public static bool IsSha512Supported
		{
			get { return !(null == Sha512HasherFactory); }
		}
	}
}
