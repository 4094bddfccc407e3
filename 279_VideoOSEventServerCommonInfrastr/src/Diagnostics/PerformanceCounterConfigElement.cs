using System.Configuration;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Infrastructure.Diagnostics
{
	/// <summary>
	/// To define if a performance counter should be created or not.
	/// Create a subsection with the data and syntax as below:<add counter="name1" />.
	/// </summary>
	public class PerformanceCounterConfigElement : ConfigurationElement
	{
		/// <summary>
		/// The attribute is named "counter" while the property is Name; the XML has to use
		/// counter="...".
		/// </summary>
		[ConfigurationProperty("counter")]
		public string Name
		{
			get => (string)this["counter"];

			set => this["counter"] = value;
		}
	}
}
