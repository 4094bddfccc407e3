using System.Configuration;
using System.Collections;

namespace VideoOS.Diagnostics.Logging.Configuration
{
	/// <summary>
	/// A collection of loggers
	/// Very simple class defines the type of the collection for strong typing 
	/// and provides an accessor method to this underlying strongly typed object
	/// </summary>
	internal class LoggerCollection : DictionaryBase
	{
		/// <summary>
		/// A default constructor to utilize this underlying dictionary object
		/// </summary>
		public LoggerCollection()
		{ }

		/// <summary>
		/// DictionaryBase does not expose an instance so it cannot be inherited
		/// We must use a property accessor to map to the instance
		/// </summary>
		/// <param name="key">The key to lookup the value</param>
		/// <returns>value</returns>
		public Logger this[string key]
		{
			// Returns null for an unknown name instead of throwing.
			get { return (Logger)Dictionary[key]; }
			set { Dictionary[key] = value; }
		}

		/// <summary>
		/// Provides the basic add accessor function of the dictionary class exposed publicly.
		/// So we must wrap the main method we need to use which is Add
		/// </summary>
		/// <param name="key">Logger name</param>
		/// <param name="value">Logger</param>
		public void Add(string key, Logger value)
		{
			// Unlike the indexer setter, this throws ArgumentException if the name is already
			// present.
			Dictionary.Add(key, value);
		}
	}
}
