/*
 * Names each configuration setting, covering SMTP mail, the AVI codec, administration paging and
 * preview, the PTZ session timeout, and enable, size and retention settings for each log.
 */
using VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters;
using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Member values are implicit and start at 0, so inserting a member shifts the value of every
	/// member after it.
	/// </summary>
	public enum SettingList {
		SMTPSender,
		SMTPServer,
		SMTPLogon,
		SMTPUsername,
		SMTPPassword,
		AVICodec,
		AdministrationLogPageSize,
		AdministratorPreviewFrameRate,
		AdministratorPreviewMaxCount,
		PTZManualSessionTimeoutSec,
		LogAuditEnabled,
		LogAuditMaxLogEntries,
		LogAuditTimeToKeepLogEntries,
		LogEventEnabled,
		LogEventMaxLogEntries,
		LogEventTimeToKeepLogEntries,
		LogAlertEnabled,
		LogAlertMaxLogEntries,
		LogAlertTimeToKeepLogEntries,
		LogRuleEnabled,		
		LogRuleMaxLogEntries,
		LogRuleTimeToKeepLogEntries
	};
}
