/*
 * Writes audit-log entries for mobile-server actions through a LogClient. The constructor
 * registers one message dictionary for each of fourteen cultures, making sure each holds a
 * placeholder message, and then writes one placeholder entry. Each public method packs its
 * arguments into a parameter dictionary keyed "0", "1" and so on, then passes it with a message ID
 * to AuditEntry. When no camera is given, AuditEntry falls back to the first Server item. The
 * message dictionaries are built once per culture and cached in a static dictionary that all
 * instances share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Log;

namespace VideoOS.Mobile.AuditLog
{
	public class AuditLog : IAuditLog
	{
		/// <summary>
		/// Application and Component are sent with every entry and with every registered
		/// dictionary; Version is used only for the dictionaries.
		/// </summary>
		private const string Application = "MobileServer";
		private const string Component = "All";
		private const string Version = "v.0.6";

		/// <summary>
		/// ID of the placeholder message that is added to every culture's dictionary and written
		/// once by each constructor.
		/// </summary>
		private const string DummyMessageId = "DummyMessage";

		/// <summary>
		/// Each of these fourteen cultures gets its own registered dictionary. The CultureInfo
		/// objects are created once, when the type is first used.
		/// </summary>
		private static readonly CultureInfo[] _supportedCultures = new[]
		{
			"da-DK", "de-DE", "en-US", "es-ES", "fr-FR", "it-IT", "ja-JP", "ko-KR", "pt-BR", "ru-RU", "sv-SE", "tr-TR", "zh-CN", "zh-TW"
		}.Select(name => new CultureInfo(name)).ToArray();
		
		/// <summary>
		/// Filled lazily by GetMessages and shared by all AuditLog instances. Because the
		/// constructor adds the placeholder into these cached dictionaries, later instances find it
		/// already there.
		/// </summary>
		private static readonly Dictionary<CultureInfo, Dictionary<string, LogMessage>> _messagesByCulture =
			new Dictionary<CultureInfo, Dictionary<string, LogMessage>>();

		/// <summary>
		/// Resolved once when the type is initialised and used as the related object for entries
		/// that have no camera. It is null if the configuration has no Server item.
		/// </summary>
		private static readonly Item _relatedItem = VideoOS.Platform.Configuration.Instance.GetItemsByKind(Kind.Server).FirstOrDefault();
		private LogClient _logClient;
		
		/// <summary>
		/// All culture dictionaries are registered on the given client before the placeholder entry
		/// is written.
		/// </summary>
		public AuditLog(LogClient logClient)
		{
			_logClient = logClient;

			foreach (var culture in _supportedCultures)
			{
				// GetMessages returns the cached dictionary itself, not a copy, so the placeholder
				// added below changes the shared cache.
				var messages = GetMessages(culture);

				//a single message must exists which is then automatically registered by the LogClient
				if (!messages.ContainsKey(DummyMessageId))
				{
					messages[DummyMessageId] = GetDummyMessage();
				}

				var messageDictionary = new LogMessageDictionary(culture.Name, Version, Application, Component, messages, "Server");

				_logClient.RegisterDictionary(messageDictionary);
			}
			
			DummyMessage();
		}

		/// <summary>
		/// The parameters are 0 = server, 1 = setting name, 2 = old value and 3 = new value.
		/// ExportLocationChanged reuses this method.
		/// </summary>
		public void SettingChanged(string serverName, string name, string oldValue, string newValue)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", name },
					{ "2", oldValue },
					{ "3", newValue }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.SettingChanged, parameters);
		}

		public void RegisteredDeviceDeleted(string serverName, string deviceName)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", deviceName },
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.DeviceDeleted, parameters);
		}
		
		/// <summary>
		/// Logged as a SettingChanged entry whose setting name is the localized ExportLocation
		/// resource string.
		/// </summary>
		public void ExportLocationChanged(string serverName, string oldValue, string newValue)
		{
			SettingChanged(serverName, Resources.ExportLocation, oldValue, newValue);
		}
		
		public void ConfigExported(string serverName, string fileName)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", fileName }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.ConfigExport, parameters);
		}

		public void AddedItem(string serverName, string itemName, string newItem)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", itemName },
					{ "2", newItem },
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.ItemAdded, parameters);
		}

		public void RemovedItem(string serverName, string itemName, string oldItem)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", itemName },
					{ "2", oldItem }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.ItemRemoved, parameters);
		}

		public void UpdatedItem(string serverName, string itemName, string oldItem, string newItem)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", itemName },
					{ "2", oldItem },
					{ "3", newItem }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.ItemUpdated, parameters);
		}

		/// <summary>
		/// The camera fills parameter 4 and also becomes the related item of the entry, in place of
		/// the default server item.
		/// </summary>
		public void InvestigationCreated(string serverName, InvestigationAuditLogData details, Item camera)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", details.Name },
					{ "2", details.Start.Format() },
					{ "3", details.End.Format() },
					{ "4", camera.Name }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.InvestigationCreated, parameters, camera);
		}

		/// <summary>
		/// Nine parameters: the old and new name, the old start and end, the new start and end, the
		/// camera name, and the new state formatted by FormattingExtensions. The old state is not
		/// logged.
		/// </summary>
		public void InvestigationUpdated(string serverName, InvestigationAuditLogData oldDetails, InvestigationAuditLogData newDetails, Item camera)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", oldDetails.Name },
					{ "2", newDetails.Name },
					{ "3", oldDetails.Start.Format() },
					{ "4", oldDetails.End.Format() },
					{ "5", newDetails.Start.Format() },
					{ "6", newDetails.End.Format() },
					{ "7", camera.Name },
					{ "8", newDetails.State.Format() }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.InvestigationUpdated, parameters, camera);
		}

		public void InvestigationDeleted(string serverName, InvestigationAuditLogData details, Item camera)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", details.Name },
					{ "2", details.Start.Format() },
					{ "3", details.End.Format() },
					{ "4", camera.Name }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.InvestigationDeleted, parameters, camera);
		}

		/// <summary>
		/// Booleans become "(x)" or "(-)" and the export type becomes its localized name.
		/// ExportDownloaded uses the same eight parameters.
		/// </summary>
		public void ExportCreated(string serverName, InvestigationAuditLogData investigation, ExportAuditLogData export, Item camera)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", investigation.Name },
					{ "2", investigation.Start.Format() },
					{ "3", investigation.End.Format() },
					{ "4", camera.Name },
					{ "5", export.IsPasswordProtected.Format() },
					{ "6", export.IncludeAudio.Format() },
					{ "7", export.Type.Format() }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.ExportCreated, parameters, camera);
		}

		public void ExportDownloaded(string serverName, InvestigationAuditLogData investigation, ExportAuditLogData export, Item camera)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", investigation.Name },
					{ "2", investigation.Start.Format() },
					{ "3", investigation.End.Format() },
					{ "4", camera.Name },
					{ "5", export.IsPasswordProtected.Format() },
					{ "6", export.IncludeAudio.Format() },
					{ "7", export.Type.Format() }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.ExportDownloaded, parameters, camera);
		}

		/// <summary>
		/// Unlike ExportCreated, only the export type is logged at position 5; the password and
		/// audio flags are left out.
		/// </summary>
		public void ExportDeleted(string serverName, InvestigationAuditLogData investigation, ExportAuditLogData export, Item camera)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName },
					{ "1", investigation.Name },
					{ "2", investigation.Start.Format() },
					{ "3", investigation.End.Format() },
					{ "4", camera.Name },
					{ "5", export.Type.Format() }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.ExportDeleted, parameters, camera);
		}
		
		/// <summary>
		/// Only the server name is a parameter; the camera is passed as the related item.
		/// </summary>
		public void VideoPushStarted(string serverName, Item camera)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.VideoPushStarted, parameters, camera);
		}

		public void VideoPushStopped(string serverName, Item camera)
		{
			var parameters = new Dictionary<string, string>
				{
					{ "0", serverName }
				};
			
			AuditEntry(AuditLogConstants.MessageIDs.VideoPushStopped, parameters, camera);
		}
		
		/// <summary>
		/// The two-step verification entries carry only the server name and relate to the default
		/// server item.
		/// </summary>
		public void TwoStepVerificationUserNotAllowed(string serverName)
		{
			var parameters = new Dictionary<string, string>
			{
				{ "0", serverName }
			};
			
			AuditEntry(AuditLogConstants.MessageIDs.TwoStepUserNotAllowed, parameters);
		}

		public void TwoStepVerificationCodeSent(string serverName)
		{
			var parameters = new Dictionary<string, string>
			{
				{ "0", serverName }
			};
			
			AuditEntry(AuditLogConstants.MessageIDs.TwoStepCodeSent, parameters);
		}

		public void TwoStepVerificationCorrectCodeEntered(string serverName)
		{
			var parameters = new Dictionary<string, string>
			{
				{ "0", serverName }
			};
			
			AuditEntry(AuditLogConstants.MessageIDs.TwoStepCorrectCodeEntered, parameters);
		}
		
		public void TwoStepVerificationIncorrectCodeEntered(string serverName)
		{
			var parameters = new Dictionary<string, string>
			{
				{ "0", serverName }
			};
			
			AuditEntry(AuditLogConstants.MessageIDs.TwoStepIncorrectCodeEntered, parameters);
		}

		/// <summary>
		/// Both times are turned into text with the current culture's default DateTime format, the
		/// same way FormattingExtensions formats dates.
		/// </summary>
		public void VideoPlayback(string serverName, DateTime from, DateTime to, Item camera)
		{
			var parameters = new Dictionary<string, string>
			{
				{ "0", serverName },
				{ "1", $"{from}" },
				{ "2", $"{to}" }
			};

			AuditEntry(AuditLogConstants.MessageIDs.VideoPlayback, parameters, camera);
		}

		/// <summary>
		/// On the first request for a culture, one LogMessage is created for each ID in
		/// EnumerateAll. IDs that LogMessageFactory has no case for are stored with a null value.
		/// </summary>
		private static Dictionary<string, LogMessage> GetMessages(CultureInfo culture)
		{
			if (!_messagesByCulture.ContainsKey(culture))
			{
				_messagesByCulture[culture] = AuditLogConstants.MessageIDs.EnumerateAll.ToDictionary(id => id, id => LogMessageFactory.CreateLogMessage(id, culture));
			}

			return _messagesByCulture[culture];
		}

		/// <summary>
		/// Unlike the resource-based messages, its text is fixed English in every culture.
		/// </summary>
		private static LogMessage GetDummyMessage()
		{
			return new LogMessage
			{
				Id = DummyMessageId,
				Message = "Audit log initializing message",
				Group = "Audit",
				Severity = "Info",
				Status = "Success",
				RelatedObjectKind = Kind.Server,
				Category = "Unknown"
			};
		}

		/// <summary>
		/// Every regular entry is written with the outcome "Granted" and is tied to the given item
		/// or, if none is given, to the cached server item.
		/// </summary>
		private void AuditEntry(string messageID, Dictionary<string, string> stringParams, Item item = null)
		{
			_logClient.AuditEntry(Application, Component, messageID, item ?? _relatedItem, stringParams, "Granted");
		}
		
		/// <summary>
		/// Written with no related item, no parameters and the outcome "Default".
		/// </summary>
		private void DummyMessage()
		{
			_logClient.AuditEntry(Application, Component, DummyMessageId, null, new Dictionary<string, string>(), "Default");
		}
	}
}
