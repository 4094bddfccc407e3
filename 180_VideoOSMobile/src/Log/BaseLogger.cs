/*
 * Writes log entries to one file per day from a background thread. Callers add entries to a
 * synchronized queue. After LogInit sets the root directory, Run polls every 50 ms and opens or
 * rolls over to FilePrefix.date.FileSufix when the day changes. It writes each entry to the file
 * and to Trace, using the ILogEntry text or ToString, and prunes old files. Setting Separator
 * rebuilds the format strings used for header and timestamp lines. Close sets the shutdown flag
 * and joins the thread, which writes the session-end line before closing the file.
 */
using ILogEntry = VideoOS.Mobile.Portable.Log.ILogEntry;
using System;
using System.IO;
using System.Collections;
using System.Diagnostics;
using System.Threading;

namespace VideoOS.Mobile.Log
{
	/// <summary>
	/// Structure to handle internal logging.
	/// Is used by Log
	/// </summary>
	public class BaseLogger
	{
		public delegate void LogOnEvent(StreamWriter stream);
		public delegate void SeparatorChange(string separator);
		public LogOnEvent OnNewDayLog;
		public LogOnEvent OnLogEnd;
		public SeparatorChange OnSeparatorChange;
		public bool LoggingEnabled;

		/// <summary>
		/// Time in days to keep a log
		/// </summary>
		private int _daysToKeepLog = 3;

		public string FilePrefix = "Mobile";
		public string FileSufix = "log";
		public bool TraceFlag = true;

		private string _dailyLogFileName = "";
		public string DailyLogFileName
		{
			get { return _dailyLogFileName; }
		}
		private string _dailyLogDirectory = "";
		/// <summary>
		/// Get daily log directory
		/// </summary>
		public string DailyLogDirectory
		{
			get { return _dailyLogDirectory; }
		}

		/// <summary>
		/// _entries wraps _baseEntries so that producers and the log thread can call Count, Enqueue
		/// and Dequeue concurrently; all access goes through _entries.
		/// </summary>
		private readonly Queue _baseEntries;
		private readonly Queue _entries;

		private Thread _thread;
		private bool _shutDown;

		public bool LoggerInitialized { get; private set; }

		private string _systemName = "";
		private string _root = "";

		public int DaysToKeepLog {
			get { return _daysToKeepLog; }
			// Changing the value immediately deletes files older than the new number of days. The
			// thread also prunes with the current value at each day change.
			set
			{
				if (value != _daysToKeepLog)
					DeleteLog(value);
				_daysToKeepLog = value;
			}
		}

		public string Separator {
			get
			{ return _separator; }
			set
			{
				_separator = value;
				// The pattern joins date, time and offset with the separator. An offset of 7200
				// seconds prints as UTC+02:00.
				_dateTimeFormat = "{0}" + _separator + "{1}" + _separator + "UTC{2:+0#;-0#}:{3:0#}";
				_newLogFormat = "{0}" + _separator + "{1}" + _separator + "{2}" + _separator + "{3}";
				if (OnSeparatorChange != null)
					OnSeparatorChange(_separator);
			}
		}
		private string _separator;
		private string _dateTimeFormat;
		private string _newLogFormat;

		public BaseLogger()
		{
			_baseEntries = new Queue();
			_entries = Queue.Synchronized(_baseEntries);
			// Setting the property here builds the format strings before any header line needs
			// them.
			Separator = " ";

			OnNewDayLog = NewDayLog;
			OnLogEnd = LogClose;
		}

		/// <summary>
		/// Logging starts here.
		/// </summary>
		/// <param name="rootPath">Path to store logs</param>
		public void LogInit(string rootPath)
		{
			// Calling LogInit again with the same path does nothing. A new path closes the running
			// thread first, then starts one that logs under the new root.
			if (_root != rootPath )
			{
				Close();
				_root = rootPath;
				_dailyLogDirectory = _root;
				LoggerInitialized = true;
				Start();
			}
		}

		/// <summary>
		/// Internal method to launch logging thread
		/// </summary>
		private void Start()
		{
			if (IsRunning())
				return;

			_shutDown = false;

			_thread = new Thread(Run) {Name = "LogThread"};
			_thread.Start();
		}

		/// <summary>
		/// Writes the header lines of a new daily log file.
		/// </summary>
		public void NewDayLog(StreamWriter stream)
		{
			var now = DateTime.Now;
			var dtNow = now.ToUniversalTime();
			var localNow = DateTime.Now;
			stream.WriteLine(string.Format(_newLogFormat, LogDateTime(dtNow), "Info".PadRight(8), "Log".PadRight(20), "-------------------------- Version:1.0.0.0"));
			stream.WriteLine(string.Format(_newLogFormat, LogDateTime(dtNow), "Info".PadRight(8), "Log".PadRight(20), "Local time is now:" + localNow.ToLongTimeString()));
		}

		/// <summary>
		/// End of logging file, called when system closes down.
		/// </summary>
		public void LogClose(StreamWriter stream)
		{
			var now = DateTime.Now;
			var dtNow = now.ToUniversalTime();
			DateTime localNow = DateTime.Now;
			stream.WriteLine(string.Format(_newLogFormat, LogDateTime(dtNow), "Info".PadRight(8), "Log".PadRight(20), "-------------------------- Session End"));
		}

		/// <summary>
		/// Internal method to log entry
		/// </summary>
		public void Enqueue(object entry)
		{
			// While no log thread is alive, entries are dropped rather than buffered, so anything
			// logged before LogInit or after Close is lost.
			if (IsRunning())
				_entries.Enqueue(entry);
		}

		private void Run()
		{
			var lastDay = 0;
			StreamWriter streamWriter = null;

			try
			{
				while (true)
				{
					// lastDay starts at 0, which never equals a day of the month, so the first
					// pass always opens a file. After that, a change in the day of month closes
					// the old file and opens the next.
					if (lastDay != DateTime.Now.Day)
					{
						if (streamWriter != null)
							streamWriter.Close();

						var fileDate = GetDateStr(DateTime.Now);
						lastDay = DateTime.Now.Day;

						string fileName = FilePrefix + "." + fileDate + "." + FileSufix;

						// CreateDirectory also returns an existing directory. _root is replaced
						// with its full path so that later file names are absolute.
						var directory = Directory.CreateDirectory(_root);

						if (!_root.Equals(directory.FullName))
						{
							_root = directory.FullName;
							_dailyLogDirectory = _root;
						}
						// The file opens in append mode, so a restart on the same day continues
						// that day's file.
						streamWriter = new StreamWriter(_root + @"\" + fileName, true);
						_dailyLogFileName = _root + (_root.Trim().EndsWith(@"\") ? fileName : @"\" +fileName);
						if (OnNewDayLog != null)
							OnNewDayLog(streamWriter);
						DeleteLog(DaysToKeepLog);
					}

					// The whole queue is drained before flushing, and _shutDown is checked only
					// afterwards, so entries queued before Close are written in the final pass.
					while (_entries.Count > 0 && streamWriter != null)
					{
						var entry = _entries.Dequeue();

						string entryStr;
						var le = entry as ILogEntry;
						if (le != null)
						{
							entryStr = le.GetLogEntry();
						}
						else
						{
							entryStr = entry.ToString();
						}						
						if (entryStr != null)
						{
							streamWriter.WriteLine(entryStr);
							Trace.WriteLine(entryStr);
						}
					}
					streamWriter.Flush();

					if (_shutDown)
						break;

					Thread.Sleep(50);
				}

				// Any exception ends the loop silently, but the writer is still closed below.
				if (OnLogEnd != null)
				{
					OnLogEnd(streamWriter);
					streamWriter.Flush();
				}
			}
			catch (Exception)
			{
			}
			if (streamWriter != null)
				streamWriter.Close();
		}

		/// <summary>
		/// Delete logfiles older than a certain time
		/// </summary>
		internal void DeleteLog(int daysAgo)
		{
			try
			{
				var di = new DirectoryInfo(_root);
				var files = di.GetFiles("*." + FileSufix);
				foreach (var file in files)
				{
					// Age is measured from each file's last write time; with daysAgo 3, a file
					// last written 3.5 days ago is deleted. Any file in the root with the suffix
					// matches, whatever its prefix.
					if ((DateTime.Now - file.LastWriteTime).TotalDays > daysAgo)
						file.Delete();
				}
			}
			catch (Exception)
			{
			}
		}

		public string LogDateTime(DateTime dt)
		{
			DateTime local = dt.ToLocalTime();
			// Ticks are 100 ns, so dividing by 10,000,000 gives the offset in whole seconds. For
			// example, 7200 gives hour 2 and minute 0.
			long deltaSec = ((local.Ticks - dt.Ticks) / 10000000);
			string ts = string.Format(_dateTimeFormat, local.ToString("yyyy-MM-dd"), local.ToLongTimeString(), (deltaSec / 3600), ((deltaSec / 60) % 60));
			return ts;
		}

		/// <summary>
		/// Produces the same layout as LogDateTime, but starts from a local time instead of UTC.
		/// </summary>
		public string LogDateTimeLocal(DateTime local)
		{
			DateTime dt = local.ToUniversalTime();

			long deltaSec = ((local.Ticks - dt.Ticks) / 10000000);
			string ts = string.Format(_dateTimeFormat, local.ToString("yyyy-MM-dd"), local.ToLongTimeString(), (deltaSec / 3600), ((deltaSec / 60) % 60));
			return ts;
		}

		public static string GetDateStr(DateTime t)
		{
			// The parts are zero-padded to four, two and two digits and joined by hyphens; this
			// string goes into the daily file name.
			return (String.Format("{0:000#}-{1:0#}-{2:0#}", t.Year, t.Month, t.Day));
		}

		public static string GetTimeStr(DateTime t)
		{
			return (String.Format("{0:0#}-{1:0#}-{2:0#}", t.Hour, t.Minute, t.Second));
		}

		/// <summary>
		/// Waits for the thread with no timeout. Clearing _root means a later LogInit with the same
		/// path starts logging again.
		/// </summary>
		public void Close()
		{
			_shutDown = true;
			if (IsRunning())
				_thread.Join();
			_thread = null;
			_root = "";
		}

		public bool IsRunning()
		{
			return _thread != null && _thread.IsAlive;
		}
	}
}
