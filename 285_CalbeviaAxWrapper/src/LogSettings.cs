/*
 * Holds the logging configuration as static properties that Log.InitializeInternal copies when it
 * starts. The static constructor switches on registry loading and Trace output and leaves every
 * other flag off; LoadRegistrySettings can then overwrite the values from the registry. NewLogPath
 * turns the configured file name and directory into the path that Log opens when file logging is
 * on.
 */
using System;
using System.IO;

using Microsoft.Win32;

namespace Calbevia.AxWrapper
{
	internal static class LogSettings
	{
		/// <summary>
		/// Registry32 makes the keys come from the 32-bit registry view, even in a 64-bit process
		/// on 64-bit Windows.
		/// </summary>
		private const RegistryView REGVIEW = RegistryView.Registry32;
		private const String REGKEY = @"Software\MELVANIA\Calbevia ActiveX Wrapper";
		private static readonly RegistryHive[] _RegHives = { RegistryHive.LocalMachine, RegistryHive.CurrentUser };

		private const string _DefaultFilename = "Calbevia.AxWrapper.log";
		private const string _TimestampFormat = "yyyy-MM-dd_HHmmss";


		static LogSettings()
		{
			EnableRegistryLoad = true;
			LogToTrace = true;
		}


		public static string DefaultFilename
		{
			get { return _DefaultFilename; }
		}


		public static bool EnableRegistryLoad { get; set; }

		public static string LogDir { get; set; }

		public static string LogFile { get; set; }

		public static bool LogToFile { get; set; }

		public static bool LogToStandardOutput { get; set; }

		public static bool LogToTrace { get; set; }

		public static bool Verbose { get; set; }


		/// <summary>
		/// Example: no LogFile, no LogDir and TEMP set to C:\T gives C:\T\Calbevia.AxWrapper
		/// 2024-01-31_120000.log; with no TEMP either, the path stays relative to the current
		/// directory.
		/// </summary>
		public static string NewLogPath
		{
			get
			{
				string file = LogFile;
				if (String.IsNullOrEmpty(file))
				{
					file = AddTimestampToFilename(_DefaultFilename);
				}

				// A rooted LogFile is used as is; a relative one goes under LogDir, or under TEMP
				// if LogDir is empty.
				if (!Path.IsPathRooted(file))
				{
					String dir = LogDir;
					if (!String.IsNullOrEmpty(dir))
					{
						file = Path.Combine(dir, file);
					}
					else
					{
						String envTemp = Environment.GetEnvironmentVariable("TEMP");
						if (!String.IsNullOrEmpty(envTemp))
						{
							file = Path.Combine(envTemp, file);
						}
					}
				}

				return file;
			}
		}


		/// <summary>
		/// The file name gets a space and the current local time in yyyy-MM-dd_HHmmss form before
		/// its extension, so each start of the process gets its own default log file.
		/// </summary>
		public static string AddTimestampToFilename(string filename)
		{
			return CommandHelper.MakeValidFileName(
				String.Format(
					"{0} {2}{1}",
					Path.GetFileNameWithoutExtension(filename),
					Path.GetExtension(filename),
					DateTime.Now.ToString(_TimestampFormat)
				)
			);
		}


		/// <summary>
		/// LocalMachine is read before CurrentUser, and each value defaults to the current property
		/// value. CurrentUser settings therefore win, a missing value keeps what was there before,
		/// and a hive without the key is skipped.
		/// </summary>
		public static void LoadRegistrySettings()
		{
			foreach (RegistryHive rh in _RegHives)
			{
				using (RegistryKey topKey = RegistryKey.OpenBaseKey(rh, REGVIEW))
				using (RegistryKey key = topKey.OpenSubKey(REGKEY))
				{
					if (key == null)
						continue;

					// A value that is not a string turns into null through the as cast.
					LogDir = key.GetValue("LogDir", LogDir) as string;
					LogFile = key.GetValue("LogFile", LogFile) as string;
					// Flag values must be DWORDs, because the unboxing cast accepts only a boxed
					// int; a string value such as "1" throws InvalidCastException.
					LogToFile = ((int) key.GetValue("LogToFile", LogToFile ? 1 : 0)) != 0;
					LogToStandardOutput = ((int) key.GetValue("LogToStandardOutput", LogToStandardOutput ? 1 : 0)) != 0;
					LogToTrace = ((int) key.GetValue("LogToTrace", LogToTrace ? 1 : 0)) != 0;
					Verbose = ((int) key.GetValue("LogVerbose", Verbose ? 1 : 0)) != 0;
				}
			}
		}
	}
}
