/*
 * Puts a swappable random-generator factory behind one shared instance, and CreateGenerator
 * forwards to whatever Implementer was assigned.
 */
namespace VideoOS.Mobile.Portable.Encryption
{
	public interface IRandomGeneratorFactory
	{
		IRandomGenerator CreateGenerator();
	}

	public class RandomGeneratorFactory : IRandomGeneratorFactory
	{
		public static RandomGeneratorFactory Instance = new RandomGeneratorFactory();

		private RandomGeneratorFactory() { }

		public IRandomGeneratorFactory Implementer { get; set; }

		public IRandomGenerator CreateGenerator()
		{
			// Implementer must be set first, or this dereferences null.
			return Implementer.CreateGenerator();
		}
	}
}
