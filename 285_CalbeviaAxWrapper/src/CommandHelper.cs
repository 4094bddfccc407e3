using System;
using System.IO;
using System.Linq;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// Parsing and normalizing of the values that commands bring: "NAME=unit,unit" command texts,
	/// times of unspecified kind, and file names.
	/// </summary>
	internal static class CommandHelper
	{
		/// <summary>
		/// A time that a COM client passes without a kind is taken as local time.
		/// </summary>
		public static void CheckDateTimeKind(ref DateTime value)
		{
			if (value.Kind == DateTimeKind.Unspecified)
				value = DateTime.SpecifyKind(value, DateTimeKind.Local);
		}

		public static void CheckDateTimeKind(ref DateTime? value)
		{
			if (value.HasValue)
			{
				var time = value.Value;
				CheckDateTimeKind(ref time);
				value = time;
			}
		}

		/// <summary>
		/// The command's name and, after the first '=', its units.
		/// </summary>
		public static string[] SplitRecords(string command)
		{
			return command.Split(new[] { '=' }, 2);
		}

		public static string[] SplitUnits(string record)
		{
			return record.Split(',');
		}

		/// <summary>
		/// Characters that no file name may hold become '_'.
		/// </summary>
		public static string MakeValidFileName(string fileName)
		{
			var invalid = Path.GetInvalidFileNameChars();
			return new string(fileName.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
		}
	}
}
