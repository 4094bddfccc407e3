using System;

namespace VideoOS.Common.Proxy.Server
{
	/// <summary>
	/// A state source of the system monitor, as the server command service returns it.
	/// </summary>
	[Serializable]
	public class SystemMonitorStateSource
	{
		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public string Id { get; set; }

		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public string Name { get; set; }
	}
}
