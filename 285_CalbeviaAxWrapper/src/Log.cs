/*
 * A static logger that writes each message, prefixed with a timestamp, the process file name, the
 * process id and the native thread id, to any mix of three sinks: Trace, standard output and an
 * append-mode log file. The first call to WriteLine, Flush or OpenLogFile runs Initialize, which
 * copies the settings from LogSettings (after an optional registry load), opens the file if asked
 * and hooks unhandled AppDomain exceptions. Two locks share the state: _globalLock orders
 * initialization and file opening, and _rwLock guards the writers, the file path and the shared
 * StringBuilder. The JSON helpers serialize their arguments first and then pass the text through
 * WriteLine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;

using Calbevia.AxWrapper.Extensions;
using NativeMethods = Calbevia.AxWrapper.Interop.NativeMethods;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Calbevia.AxWrapper
{
	static class Log
	{
		private static readonly object _globalLock = new object();
		private static bool _initialized = false;
		/// <summary>
		/// True only while InitializeInternal runs; callers test it so that OpenLogFile, which
		/// InitializeInternal calls on the same thread under the re-entrant monitor, does not call
		/// Initialize again while _initialized is still false.
		/// </summary>
		private static bool _initializing = false;

		private static readonly Process _process;
		private static readonly String _processFullFileName;
		private static readonly String _processFileName;

		/// <summary>
		/// Passing false means the encoder emits no byte order mark, so neither standard output nor
		/// the appended file receives one.
		/// </summary>
		private static readonly Encoding _encoding = new System.Text.UTF8Encoding(false);
		/// <summary>
		/// Guards _logFile, _fileWriter, _stdOutWriter, _logToStandardOutput and _sb; only the
		/// LogFile getter takes the read side, and every path that writes or formats a line takes
		/// the write side.
		/// </summary>
		private static readonly ReaderWriterLockSlim _rwLock = new ReaderWriterLockSlim();

		/// <summary>
		/// The process object and its file name are fetched once here because every log line's
		/// prefix uses them.
		/// </summary>
		static Log()
		{
			_process = Process.GetCurrentProcess();
			_processFullFileName = NativeMethods.CurrentProcessFileName;
			_processFileName = Path.GetFileName(_processFullFileName);
		}


		/// <summary>
		/// _initialized is set only after InitializeInternal returns, so if it throws, the flag
		/// stays false and the next logging call tries again; the check inside the lock stops a
		/// second run once it has succeeded.
		/// </summary>
		internal static void Initialize()
		{
			lock (_globalLock)
			{
				if (_initialized)
					return;

				_initializing = true;
				try
				{
					InitializeInternal();
					_initialized = true;
				}
				finally
				{
					_initializing = false;
				}
			}
		}

		/// <summary>
		/// Settings are copied before OpenLogFile runs. Because the setter on LogToStandardOutput
		/// opens or disposes the stdout writer itself, copying the flag here is enough to create
		/// that sink.
		/// </summary>
		private static void InitializeInternal()
		{
			// This goes straight to Trace, whatever LogToTrace holds, because that flag has not
			// been loaded yet.
			Trace.WriteLine(String.Format("Environment.CurrentDirectory: {0}", Environment.CurrentDirectory));

			if (LogSettings.EnableRegistryLoad)
				LogSettings.LoadRegistrySettings();

			LogToStandardOutput = LogSettings.LogToStandardOutput;
			LogToTrace = LogSettings.LogToTrace;
			Verbose = LogSettings.Verbose;

			if (LogSettings.LogToFile)
			{
				OpenLogFile(LogSettings.NewLogPath);
			}

			AppDomain.CurrentDomain.UnhandledException += AppDomain_UnhandledException;
		}

		public static bool Initialized { get { lock (_globalLock) { return _initialized; } } }

		/// <summary>
		/// One shared buffer for the line prefix, which is why WriteLine must hold the write lock
		/// rather than the read lock.
		/// </summary>
		private static StringBuilder _sb = new StringBuilder(4096);
		private static string _logFile;
		private static StreamWriter _fileWriter;
		public static string LogFile
		{
			get
			{
				_rwLock.EnterReadLock();
				try
				{
					return _logFile;
				}
				finally
				{
					_rwLock.ExitReadLock();
				}
			}
		}

		public static bool LogToTrace { get; set; }

		private static bool _logToStandardOutput = false;
		public static bool LogToStandardOutput
		{
			get
			{
				return _logToStandardOutput;
			}

			set
			{
				// Going through SetLogToStandardOutput keeps _stdOutWriter in step with the flag:
				// it is opened when the flag turns on and disposed when it turns off.
				SetLogToStandardOutput(value);
			}
		}

		public static bool Verbose { get; set; }
		private static StreamWriter _stdOutWriter;

		
		/// <summary>
		/// Lock order is _globalLock, then _rwLock. Any open file is closed first. The new file
		/// opens in append mode with FileShare.ReadWrite, so other handles can read or write it at
		/// the same time, and AutoFlush pushes each line out as it is written.
		/// </summary>
		public static void OpenLogFile(String logPath, bool appendTimestamp = false)
		{
			lock (_globalLock)
			{
				if (!_initialized && !_initializing)
					Initialize();

				_rwLock.EnterWriteLock();
				try
				{
					CloseLogFileUnsafe();

					_logFile = logPath;

					string dir = Path.GetDirectoryName(logPath);
					// A bare file name gives an empty directory and opens relative to the current
					// directory; a missing directory tree is created.
					if (!String.IsNullOrEmpty(dir) && !Directory.Exists(dir))
					{
						Directory.CreateDirectory(dir);
					}

					_fileWriter = new StreamWriter(File.Open(logPath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite), _encoding) { AutoFlush = true };
				}
				finally
				{
					_rwLock.ExitWriteLock();
				}
			}
		}

		public static void CloseLogFile()
		{
			_rwLock.EnterWriteLock();
			try
			{
				CloseLogFileUnsafe();
			}
			finally
			{
				_rwLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Expects the caller to hold the write lock. It clears _logFile even when no writer is
		/// open.
		/// </summary>
		private static void CloseLogFileUnsafe()
		{
			if (_fileWriter != null)
			{
				Trace.WriteLine(String.Format("Closing log: {{writer={0}, file={1}}}", _fileWriter, ((FileStream) _fileWriter.BaseStream).Name));
				_fileWriter.Dispose();
				_fileWriter = null;
			}
			_logFile = null;
		}

		/// <summary>
		/// The write lock keeps a flush from interleaving with a line that is only partly written.
		/// </summary>
		public static void Flush()
		{
			if (!_initialized && !_initializing)
				Initialize();

			_rwLock.EnterWriteLock();
			try
			{
				if (LogToTrace)
				{
					Trace.Flush();
				}
				if (LogToStandardOutput)
				{
					_stdOutWriter.Flush();
				}
				if (_fileWriter != null)
				{
					_fileWriter.Flush();
				}
			}
			finally
			{
				_rwLock.ExitWriteLock();
			}
		}

		private static void SetLogToStandardOutput(bool value)
		{
			// ReaderWriterLockSlim's default policy rejects recursive entry, so the lock is taken
			// only when this thread doesn't already hold it for writing; that lets the setter be
			// called both from outside and from code that holds the write lock.
			bool lockIsHeld = _rwLock.IsWriteLockHeld;
			if (!lockIsHeld)
			{
				_rwLock.EnterWriteLock();
			}
			try
			{
				// Returning early when nothing changes stops a second assignment of true from
				// opening another stdout stream over the first.
				if (value == _logToStandardOutput)
				{
					return;
				}

				if (value)
				{
					_stdOutWriter = new StreamWriter(Console.OpenStandardOutput(), _encoding) { AutoFlush = true };
				}
				else
				{
					// A failed dispose is ignored so that the flag and the writer field are still
					// cleared.
					try
					{
						_stdOutWriter.Dispose();
					}
					catch
					{
					}
					_stdOutWriter = null;
				}
				_logToStandardOutput = value;
			}
			finally
			{
				if (!lockIsHeld)
				{
					_rwLock.ExitWriteLock();
				}
			}
		}
		#region read/write log

		public static void WriteDisposingException(IDisposable target, Exception exeption, object userObject)
		{
			var targetType = target.GetType();
			WriteLine("Exception while disposing object (type={0}, target=\"{1}\"): {2}", targetType.FullName, target, exeption);
		}

		public static void WriteHandlerInvoke(Delegate handler, params object[] args)
		{
		}

		public static void WriteHandlerInvokeError(Exception error, Delegate hander, params object[] args)
		{
			// The placeholders are out of order on purpose: handler, then a newline, then the
			// error, so the exception text starts on its own line.
			WriteLine("Exception while invoking handler {1}:{0}{2}", Environment.NewLine, hander, error);
		}


		/// <summary>
		/// The write lock is needed even though no file is being opened, because WriteLineUnsafe
		/// reuses _sb and writes to shared writers.
		/// </summary>
		public static void WriteLine(string message)
		{
			if (!_initialized && !_initializing)
				Initialize();

			_rwLock.EnterWriteLock();
			try
			{
				WriteLineUnsafe(message);
			}
			finally
			{
				_rwLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// String.Format runs before any lock is taken; a placeholder index beyond args throws
		/// FormatException and nothing is logged.
		/// </summary>
		public static void WriteLine(string format, params object[] args)
		{
			WriteLine(
				String.Format(format, args)
			);
		}

		/// <summary>
		/// Expects the caller to hold the write lock. The prefix has the form "[round-trip local
		/// time with offset] [name.exe:1234:5678] ", where 1234 is the process id and 5678 the OS
		/// thread id.
		/// </summary>
		private static void WriteLineUnsafe(string message)
		{
			_sb.Clear();

			DateTime now = DateTime.Now;
			_sb.AppendFormat("[{0:o}] ", now);

			_sb.Append("[");
			_sb.Append(_processFileName);
			int processId = _process.Id;
			_sb.Append(":");
			_sb.Append(processId);
			// The native thread id is used rather than the managed one, so it matches what OS
			// tools and debuggers show.
			uint threadId = NativeMethods.GetCurrentThreadId();
			_sb.Append(":");
			_sb.Append(threadId);
			_sb.Append("] ");

			message = _sb.ToString() + message;

			if (LogToTrace)
			{
				Trace.WriteLine(message);
			}

			if (LogToStandardOutput)
			{
				_stdOutWriter.WriteLine(message);
			}

			if (_fileWriter != null)
			{
				_fileWriter.WriteLine(message);
			}
		}

		#endregion read/write log

		#region JSON

		/// <summary>
		/// Each argument is replaced by its JSON text. If serializing one throws, the original
		/// object is kept, so String.Format falls back to its ToString for that argument only.
		/// </summary>
		public static void WriteJsonLine(string format, params object[] args)
		{
			var newArgs = new object[args.Length];
			for (int i = 0, count = args.Length; i < count; i++)
			{
				try
				{
					newArgs[i] = args[i].ToJsonString();
				}
				catch
				{
					newArgs[i] = args[i];
				}
			}
			WriteLine(format, newArgs);
		}

		public static void WriteJsonLine(Formatting formatting, string format, params object[] args)
		{
			var newArgs = new object[args.Length];
			for (int i = 0, count = args.Length; i < count; i++)
			{
				try
				{
					newArgs[i] = args[i].ToJsonString(formatting);
				}
				catch
				{
					newArgs[i] = args[i];
				}
			}
			WriteLine(format, newArgs);
		}

		public static void WriteJsonLine(Formatting formatting, JsonConverter[] converters, string format, params object[] args)
		{
			var newArgs = new object[args.Length];
			for (int i = 0, count = args.Length; i < count; i++)
			{
				try
				{
					newArgs[i] = args[i].ToJsonString(formatting, converters);
				}
				catch
				{
					newArgs[i] = args[i];
				}
			}
			WriteLine(format, newArgs);
		}

		/// <summary>
		/// Only a JsonException leads to the string-only fallback; any other exception from
		/// serializing or writing passes to the caller.
		/// </summary>
		public static void WriteJsonLine(string prefix, IDictionary<string, object> items)
		{
			try
			{
				String json = items.ToJsonString();
				WriteLine(prefix + json);
			}
			catch (JsonException x)
			{
				if (LogToTrace)
				{
					Trace.WriteLine(String.Format("[Log.WriteJsonLine] Exception: {0}", x));
				}

				WriteJsonLineFallback(Formatting.None, prefix, items);
			}
		}

		public static void WriteJsonLine(Formatting formatting, string prefix, IDictionary<string, object> items)
		{
			try
			{
				String json = items.ToJsonString(formatting);
				WriteLine(prefix + json);
			}
			catch (JsonException x)
			{
				if (LogToTrace)
				{
					Trace.WriteLine(String.Format("[Log.WriteJsonLine] Exception: {0}", x));
				}

				WriteJsonLineFallback(formatting, prefix, items);
			}
		}

		public static void WriteJsonLine(Formatting formatting, JsonConverter[] converters, string prefix, IDictionary<string, object> items)
		{
			try
			{
				String json = items.ToJsonString(formatting, converters);
				WriteLine(prefix + json);
			}
			catch (JsonException x)
			{
				if (LogToTrace)
				{
					Trace.WriteLine(String.Format("[Log.WriteJsonLine] Exception: {0}", x));
				}

				WriteJsonLineFallback(formatting, prefix, items);
			}
		}

		/// <summary>
		/// Every value becomes a JSON string made from its ToString, or null; for example, an int
		/// 42 is written as "42". This avoids whatever made the full serializer fail.
		/// </summary>
		static void WriteJsonLineFallback(Formatting formatting, string prefix, IDictionary<string, object> items)
		{
			var jsonObject = new JObject();
			foreach (var kvp in items)
			{
				JToken value = new JValue(kvp.Value != null ? kvp.Value.ToString() : null);
				jsonObject[kvp.Key] = value;
			}
			WriteLine(prefix + jsonObject.ToJsonString(formatting));
		}

		#endregion JSON

		#region Throw / Exceptions

		/// <summary>
		/// The exception is logged with its IsTerminating flag; the placeholder order puts the
		/// exception on a line after the sender and the flag.
		/// </summary>
		static void AppDomain_UnhandledException(Object sender, UnhandledExceptionEventArgs e)
		{
			Object exObj = e.ExceptionObject;
			bool isTerminating = e.IsTerminating;
			WriteLine("Unhandled AppDomain exception [Sender={1}, IsTerminating={3}]:{0}{2}", Environment.NewLine, sender, exObj, isTerminating);
		}

		static void AppDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
		{
			Exception error = e.Exception;
		}

		#endregion Throw / Exceptions
	}
}
