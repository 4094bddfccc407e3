/*
 * A snapshot of an investigation's name, time span and state, taken from an IInvestigationEntry
 * for use in audit messages.
 */
using System;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Platform;

namespace VideoOS.Mobile.AuditLog
{
	public class InvestigationAuditLogData
	{
		public string Name { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public InvestigationState State { get; set; }
		/// <summary>
		/// Exports and Cameras are not set by the constructor and stay null until assigned.
		/// </summary>
		public ExportAuditLogData[] Exports { get; set; }
		public Item[] Cameras { get; set; }

		public InvestigationAuditLogData(IInvestigationEntry entry)
		{
			Name = entry.Name;
			Start = entry.StartTime;
			End = entry.EndTime;
			State = entry.State;
		}
	}
}
