using System.Configuration;
using System.Collections;

namespace VideoOS.Diagnostics.Logging.Configuration
{
	/// <summary>
	/// Collection to contain a list of appenders for a given logger
	/// </summary>
	internal class AppenderCollection : CollectionBase
	{
		/// <summary>
		/// CollectionBase does not expose an instance so it cannot be inherited
		/// We must use a property accessor to map to the instance
		/// </summary>
		public Appender this[int index]
		{
			// Throws ArgumentOutOfRangeException for an index outside 0..Count-1.
			get { return (Appender)List[index]; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		internal AppenderCollection()
		{ }

		/// <summary>
		/// Wrapper to expose the method
		/// </summary>
		/// <param name="value">The appender to add</param>
		/// <returns>index</returns>
		public int Add(Appender value)
		{
			return List.Add(value);
		}
	}
}
