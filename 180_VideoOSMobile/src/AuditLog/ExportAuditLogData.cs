/*
 * Holds the export details that go into audit entries. They are filled either directly or from
 * ExportParams.
 */
using System;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.AuditLog
{
	public class ExportAuditLogData
	{
		public ExportType Type { get; set; }
		public bool IsPasswordProtected { get; set; }
		public bool IncludeAudio { get; set; }
		
		public ExportAuditLogData() {}
		
		public ExportAuditLogData(ExportParams entry) : this()
		{
			Type = entry.Type;
			// Only whether a password exists is kept; a null, empty or whitespace-only password
			// counts as none.
			IsPasswordProtected = !string.IsNullOrWhiteSpace(entry.Password);
			IncludeAudio = entry.IncludeAudio;
		}
	}
}
