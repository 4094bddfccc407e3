using System.Collections.Concurrent;
using System.Threading;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// The server's performance counters, one per counter name (PerformanceCounterHelper's keys) and instance.
	/// The counters are kept in the process: no category for them is created anywhere in the tree.
	/// </summary>
	public static class GeminiPerformanceCounterManager
	{
		private static readonly ConcurrentDictionary<string, GeminiPerformanceCounter> _counters = new ConcurrentDictionary<string, GeminiPerformanceCounter>();

		/// <summary>
		/// Gets the counter of the given name and instance; providers asking for the same pair share it.
		/// </summary>
		public static GeminiPerformanceCounter GetPerformanceCounter(string counterName, string instanceName)
		{
			return _counters.GetOrAdd(counterName + "/" + instanceName, key => new GeminiPerformanceCounter());
		}
	}

	/// <summary>
	/// One performance counter value
	/// </summary>
	public class GeminiPerformanceCounter
	{
		private long _rawValue;

		public long RawValue
		{
			get { return Interlocked.Read(ref _rawValue); }
		}

		public long Increment()
		{
			return Interlocked.Increment(ref _rawValue);
		}
	}
}
