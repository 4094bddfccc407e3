/*
 * Builds the localized LogMessage for an audit message ID. The text comes from the assembly's
 * Resources strings for the requested culture, and the ID decides the category and whether the
 * related object kind is Server or Camera. IDs without a case return null, and GetMessages then
 * stores that null under the ID.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using VideoOS.Platform;
using VideoOS.Platform.Log;

namespace VideoOS.Mobile.AuditLog
{
	internal static class LogMessageFactory
	{
		/// <summary>
		/// Reads the same resource set as the Resources class, but each call can name its own
		/// culture.
		/// </summary>
		private static readonly ResourceManager _resourceManager = new ResourceManager(typeof(Resources).FullName, Assembly.GetExecutingAssembly());
		
		internal static LogMessage CreateLogMessage(string messageId, CultureInfo culture)
		{
			var result = new LogMessage
			{
				Id = messageId,
				Message = _resourceManager.GetString(messageId, culture),
				Group = "Audit",
				Severity = "Info",
				Status = "Success"
			};

			// Example: VideoPlayback gets the category "Playback" with kind Camera, and
			// SettingChanged gets "Management" with kind Server. Severity, status and group stay
			// the same for every ID.
			switch (messageId)
			{
				case AuditLogConstants.MessageIDs.ConfigExport:
				case AuditLogConstants.MessageIDs.ExportCreated:
				case AuditLogConstants.MessageIDs.ExportDeleted:
				case AuditLogConstants.MessageIDs.ExportDownloaded:
				case AuditLogConstants.MessageIDs.InvestigationCreated:
				case AuditLogConstants.MessageIDs.InvestigationUpdated:
				case AuditLogConstants.MessageIDs.InvestigationDeleted:
					result.Category = "Export";
					result.RelatedObjectKind = Kind.Server;
					break;
				case AuditLogConstants.MessageIDs.DeviceDeleted:
				case AuditLogConstants.MessageIDs.ItemAdded:
				case AuditLogConstants.MessageIDs.ItemRemoved:
				case AuditLogConstants.MessageIDs.ItemUpdated:
				case AuditLogConstants.MessageIDs.SettingChanged:
					result.Category = "Management";
					result.RelatedObjectKind = Kind.Server;
					break;
				case AuditLogConstants.MessageIDs.TwoStepCodeSent:
				case AuditLogConstants.MessageIDs.TwoStepCorrectCodeEntered:
				case AuditLogConstants.MessageIDs.TwoStepIncorrectCodeEntered:
				case AuditLogConstants.MessageIDs.TwoStepUserNotAllowed:
					result.Category = "Security";
					result.RelatedObjectKind = Kind.Server;
					break;
				case AuditLogConstants.MessageIDs.VideoPlayback:
					result.Category = "Playback";
					result.RelatedObjectKind = Kind.Camera;
					break;
				case AuditLogConstants.MessageIDs.VideoPushStarted:
				case AuditLogConstants.MessageIDs.VideoPushStopped:
					result.Category = "Live";
					result.RelatedObjectKind = Kind.Camera;
					break;
				default:
					return null;
			}

			return result;
		}
	}
}
