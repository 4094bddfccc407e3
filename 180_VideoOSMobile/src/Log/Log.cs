/*
 * Static front end for the shared BaseLogger. Info, Error and Debug wrap text in SimpleLogEntry
 * objects stamped with UTC time and enqueue them. The Debug overloads, including those for byte
 * and string dumps, do nothing when TraceFlag is false. GetLogEntry joins the logger's timestamp,
 * the level padded to 8 and the origin padded to 20 with single spaces.
 */
using ILogEntry = VideoOS.Mobile.Portable.Log.ILogEntry;
using System;

namespace VideoOS.Mobile.Log
{
	/// <summary>
	/// Class for logging
	/// </summary>
	public class Log
	{
		public static readonly BaseLogger Logger = new BaseLogger(){DaysToKeepLog = 3, FilePrefix = "Mobile", FileSufix = "log", Separator = " "};
		public static bool TraceFlag = true;

		public static void Entry(SimpleLogEntry sle)
		{
			Logger.Enqueue(sle);
		}

		public static void Info(string origin, string tx)
		{
            Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Info, tx, DateTime.Now.ToUniversalTime(), origin));
		}

		public static void Error(string origin, string tx)
		{
            Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Error, tx, DateTime.Now.ToUniversalTime(), origin));
		}

		public static void Debug(string origin, string tx)
		{
			if (!TraceFlag)
				return;
			Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, tx, DateTime.Now.ToUniversalTime(), origin));
		}

		// Create a hexdump message
		public static void Debug(string origin, string tx, byte[] dump)
		{
			if (!TraceFlag)
				return;

			var s = tx;
			// Each pass first enqueues the pending line s, which starts as tx, then builds the
			// next row: the offset as four hex digits, 16 characters with bytes below 32 shown as
			// '.', then the bytes in hex. A null tx skips the dump. For example, 20 bytes give
			// rows 0000 and 0010, the second padded with 12 spaces.
			for (int i = 0; s != null && i < dump.Length; i += 16)
			{
				Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, s, DateTime.Now.ToUniversalTime(), origin));
				s = "   " + $"{i:x4}: ";

				int j;
				for (j = 0; j < 16; j++)
				{
					if (j + i < dump.Length)
					{
						if (dump[i + j] < 32)
						{
							s = s + ".";
						}
						else
							s += Convert.ToChar(dump[i + j]);
					}
					else
						s += ' ';
				}
				s = s + "    ";

				for (j = 0; j < 16; j++)
				{
					if (j + i < dump.Length)
						s += $"{dump[i + j]:x2} ";
				}
			}
			// The loop sends each row only at the start of the next pass, so the last row built is
			// enqueued here.
			if (s != null)
			{
				Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, s, DateTime.Now.ToUniversalTime(), origin));
			}
		}

		public static void Debug(string origin, string tx, string dump)
		{
			if (!TraceFlag)
				return;

			// This first entry adds local date and time text plus tx and the raw string, on top of
			// the entry's own timestamp.
			string s = DateTime.Now.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToLongTimeString() + "  " + tx;
			Logger.Enqueue(new SimpleLogEntry(SimpleLogEntry.LogContent.Trace, s + dump, DateTime.Now.ToUniversalTime(), origin));

			// Each char is converted separately. A char above 255 makes Convert.ToByte throw; it
			// is stored as 55 and logged as an error.
			var bytes = new byte[dump.Length];
			int i;
			for (i = 0; i < dump.Length; i++)
			{
				var ch = dump[i];
				try
				{
					bytes[i] = Convert.ToByte(ch);
				}
				catch (Exception)
				{
					bytes[i] = 55;
					Error("Log::Debug", "Byte too big:" + Convert.ToInt32(ch));
				}
			}

			Debug(origin, tx, bytes);
		}	
		
		public static void LogInit(string rootParm)
		{
			Logger.LogInit(rootParm);
		}
		
		public static void Close()
		{
			Logger.Close();
		}
	}

	public class SimpleLogEntry : ILogEntry
	{
		public enum LogContent { Info, Debug, Audit, Config, Error, Trace, Other }
		public LogContent LogType;
		public string Text;
		public DateTime DateTime;
		public string Origin;

		public SimpleLogEntry(LogContent logType, string text, DateTime dateTime, string origin)
		{
			LogType = logType;
			Text = text;
			DateTime = dateTime;
			Origin = origin;
		}

		/// <summary>
		/// The conversion goes by name, so each LogContent member must exist under the same name in
		/// the portable enum, or Enum.Parse throws.
		/// </summary>
		public VideoOS.Mobile.Portable.Log.LogContent LogLevel => (VideoOS.Mobile.Portable.Log.LogContent)Enum.Parse(typeof(VideoOS.Mobile.Portable.Log.LogContent), LogType.ToString());

		public string GetLogEntry()
		{
			// Origin must be non-null, because PadRight is called on it.
			return $"{Log.Logger.LogDateTime(DateTime)} {LogType.ToString().PadRight(8)} {Origin.PadRight(20)} {Text}";
		}
	}
}
