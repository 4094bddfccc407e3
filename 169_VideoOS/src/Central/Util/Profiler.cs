/*
 * Collects named elapsed-time measurements in a static table. Start creates or restarts a
 * TimerInfo for a name, End folds the interval into its count, total, minimum and maximum, and
 * TraceWrite formats each timer's statistics and then discards all timers.
 */
namespace VideoOS.Central.Util
{
	using System;
	using System.Collections;

	/// <summary>
	/// Summary description for Profiler.
	/// </summary>
	public class TimerCheck
	{
		static Hashtable	checks = new Hashtable();

		public TimerCheck()
		{
		}

		public  static void Start(string name)
		{
			TimerInfo ti = checks[name] as TimerInfo;
			if (ti == null)
			{
				ti = new TimerInfo(name);
				checks.Add(name,ti);
			}
			ti.Start();
		}
		public  static void End(string name)
		{
			TimerInfo ti = checks[name] as TimerInfo;
			if (ti != null)
				ti.End();
		}

		public static void TraceWrite()
		{
			foreach (TimerInfo ti in checks.Values)
			{
				if (ti.count > 0)
				{
					// Ticks are 100 ns, so dividing by TicksPerMillisecond/1000 (10) gives
					// microseconds. For example, a total of 25,000 ticks over 2 calls gives 2 ms
					// total and 1250 us average.
					String.Format("{0:30}  Count={1}  Total time={2}ms  Avg time={3}us  min={4}us  max={5}us", 
						ti.name, ti.count, ti.total/TimeSpan.TicksPerMillisecond, ti.total/ti.count/(TimeSpan.TicksPerMillisecond/1000), 
						ti.min/(TimeSpan.TicksPerMillisecond/1000), ti.max/(TimeSpan.TicksPerMillisecond/1000));
				}
			}
            checks = new Hashtable();
		}
	}


	public class TimerInfo 
	{
		internal String name;
		internal Int64 ticks;
		internal int count;
		internal Int64 total;
		/// <summary>
		/// Starting at the largest value makes the first measured interval always become the
		/// minimum.
		/// </summary>
		internal Int64 min = Int64.MaxValue;
		internal Int64 max; 
		bool active = false;
		public TimerInfo(string name)
		{
			this.name = name;
		}
		internal void Start()
		{
			ticks = DateTime.Now.Ticks;
			active = true;
		}
		internal void End()
		{
			if (!active) return;
			Int64 time = DateTime.Now.Ticks - ticks;
			total += time;
			if (time > max) max = time;
			if (time < min) min = time;
			count++;
			active = false;
		}
	}

}
