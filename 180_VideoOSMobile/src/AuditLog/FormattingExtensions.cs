/*
 * Turns values into the strings used as audit parameters. Booleans become "(x)" or "(-)", dates
 * become their current-culture default text, and sequences are joined with ", ". Export types and
 * investigation states become localized resource strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.AuditLog
{
	internal static class FormattingExtensions
	{
		private const string ListSeparator = ", ";
		
		private const string OptionAvailable = "(x)";
		private const string OptionMissing = "(-)";

		public static string Format(this bool value)
		{
			return value ? OptionAvailable : OptionMissing;
		}
		
		public static string Format(this DateTime date)
		{
			return $"{date}";
		}

		public static string Format(this IEnumerable<object> source)
		{
			return string.Join(ListSeparator, source);
		}
		
		public static string Format(this ExportType type)
		{
			switch (type)
			{
				case ExportType.Db: return Resources.ExportTypeDb;
				case ExportType.Avi: return Resources.ExportTypeAvi;
				case ExportType.Mkv: return Resources.ExportTypeMkv;
				// Any export type not listed gives an empty string rather than an exception;
				// unlisted investigation states are handled the same way.
				default: return string.Empty;
			}
		}
		
		public static string Format(this InvestigationState state)
		{
			switch (state)
			{
				case InvestigationState.InProgress: return Resources.InvestigationStateOngoing;
				case InvestigationState.Completed: return Resources.InvestigationStateCompleted;
				default: return string.Empty;
			}
		}
	}
}
