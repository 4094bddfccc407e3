using System;
using System.Collections.Generic;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// A toolkit that delivers media records, live or played back.
	/// </summary>
	public interface ISourceToolkit : IToolkit
	{
		void Connect();

		/// <summary>
		/// Connects and asks for the record properties named in properties; availableProperties
		/// holds the ones the source attaches to its records.
		/// </summary>
		void Connect(ISet<string> properties, out ISet<string> availableProperties);

		void Connect(ISet<string> properties, out ISet<string> availableProperties, TimeSpan timeout);

		void Disconnect();
	}
}
