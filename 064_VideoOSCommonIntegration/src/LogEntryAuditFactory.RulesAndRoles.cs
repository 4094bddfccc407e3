using System;
using System.Globalization;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Holds factory methods for audit LogEntry objects.
	/// </summary>
	/// <since>20200804</since>
	public static partial class LogEntryAuditFactory
	{
		#region Rule

		/// <summary>
		/// Creates LogEntryAudit entry for Rule deleted.
		/// </summary>
		/// <param name="ruleId">Rule Id</param>
		/// <param name="ruleName">Rule name</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRuleDeleted(Guid ruleId, string ruleName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// ruleId.ToString() uses the default "D" format: 32 lowercase hex digits in groups of
			// 8-4-4-4-12 joined by hyphens, 36 characters in all. Rule entries name the management
			// server as source and always record the action as granted.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRuleDeleted,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.Server,
					sourceName: managementServerName,
					userCredentials: userCredentials,
					objectType: ResourceType.Rules,
					objectName: ruleName,
					managementServerName: managementServerName,
					objectId: ruleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);

			// Every inserted value is already a string, so CultureInfo.CurrentCulture does not
			// change the output, and the English sentence is fixed. A null ruleName is formatted
			// as an empty string, giving "Rule '' deleted".
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Rule '{0}' deleted", ruleName);
			// Arguments hold the values in the same order as the Description placeholders ({0} =
			// ruleName), so a change to the format string must be matched here. A null name stays
			// null in this array even though Description shows it as empty.
			logEntryAudit.Arguments = new string[] { ruleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Rule edited.
		/// </summary>
		/// <param name="ruleId">Rule Id</param>
		/// <param name="ruleName">Rule name</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRuleEdited(Guid ruleId, string ruleName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// This has the same field layout as the delete entry; only LogEntryId and the verb in
			// the text differ.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditRuleEdited,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: ResourceType.Rules,
				objectName: ruleName,
				managementServerName: managementServerName,
				objectId: ruleId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Rule '{0}' edited", ruleName);
			logEntryAudit.Arguments = new string[] { ruleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Rule disabled.
		/// </summary>
		/// <param name="ruleId">Rule Id</param>
		/// <param name="ruleName">Rule name</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRuleDisabled(Guid ruleId, string ruleName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// Disabling is logged with its own LogEntryId, and the rule keeps its id and name as
			// the entry object.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditRuleDisabled,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: ResourceType.Rules,
				objectName: ruleName,
				managementServerName: managementServerName,
				objectId: ruleId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Rule '{0}' disabled", ruleName);
			logEntryAudit.Arguments = new string[] { ruleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Rule enabled.
		/// </summary>
		/// <param name="ruleId">Rule Id</param>
		/// <param name="ruleName">Rule name</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRuleEnabled(Guid ruleId, string ruleName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// Enabling mirrors the disable entry; only the id and the verb change.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditRuleEnabled,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: ResourceType.Rules,
				objectName: ruleName,
				managementServerName: managementServerName,
				objectId: ruleId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Rule '{0}' enabled", ruleName);
			logEntryAudit.Arguments = new string[] { ruleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Rule renamed.
		/// </summary>
		/// <param name="ruleId">Rule Id</param>
		/// <param name="ruleName">Rule name</param>
		/// <param name="newRuleName">newRuleName</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRuleRenamed(Guid ruleId, string ruleName, string newRuleName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// objectName keeps the old name, so the entry is filed under the name the rule had
			// before the rename. The new name appears only in Description and Arguments.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditRuleRenamed,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: ResourceType.Rules,
				objectName: ruleName,
				managementServerName: managementServerName,
				objectId: ruleId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Rule '{0}' renamed to '{1}'", ruleName, newRuleName);
			// {0} is the old name and {1} the new one, in that order in both fields. Passing them
			// the other way round logs the rename backwards.
			logEntryAudit.Arguments = new string[] { ruleName, newRuleName };
			return logEntryAudit;
		}

		#endregion

		#region MediaRestriction

		/// <summary>
		/// Creates LogEntryAudit entry for media restriction created.
		/// </summary>
		/// <param name="mediaRestrictionId">The id of the restricted media.</param>
		/// <param name="mediaRestrictionName">The name of the media restriction.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditMediaRestrictionCreated(Guid mediaRestrictionId, string mediaRestrictionName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// mediaRestrictionId is stored as objectId in the default Guid text form, and the
			// restriction name is the entry object.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditMediaRestrictionCreated,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: ResourceType.MediaRestriction,
				objectName: mediaRestrictionName,
				managementServerName: managementServerName,
				objectId: mediaRestrictionId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);

			// This sentence ends with a period, unlike the rule and time profile texts; the
			// wording is fixed per entry type.
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The media restriction '{0}' was created.", mediaRestrictionName);
			logEntryAudit.Arguments = new string[] { mediaRestrictionName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for media restriction updated.
		/// </summary>
		/// <param name="mediaRestrictionId">The id of the restricted media.</param>
		/// <param name="mediaRestrictionName">The name of the media restriction.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditMediaRestrictionUpdated(Guid mediaRestrictionId, string mediaRestrictionName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// The update entry records no details of what changed, only which restriction changed.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditMediaRestrictionUpdated,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: ResourceType.MediaRestriction,
				objectName: mediaRestrictionName,
				managementServerName: managementServerName,
				objectId: mediaRestrictionId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The media restriction '{0}' was updated.", mediaRestrictionName);
			logEntryAudit.Arguments = new string[] { mediaRestrictionName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for media restriction deleted.
		/// </summary>
		/// <param name="mediaRestrictionId">The id of the restricted media.</param>
		/// <param name="mediaRestrictionName">The name of the media restriction.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditMediaRestrictionDeleted(Guid mediaRestrictionId, string mediaRestrictionName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// The restriction's name is passed in by the caller, since the entry is built from the
			// values given here.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditMediaRestrictionDeleted,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: ResourceType.MediaRestriction,
				objectName: mediaRestrictionName,
				managementServerName: managementServerName,
				objectId: mediaRestrictionId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The media restriction '{0}' was deleted.", mediaRestrictionName);
			logEntryAudit.Arguments = new string[] { mediaRestrictionName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for restricted media live mode entered.
		/// </summary>
		/// <param name="deviceId">The Id of the device.</param>
		/// <param name="deviceName">The name of the device.</param>
		/// <param name="deviceType">The type of the device.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditMediaRestrictionLiveModeEntered(Guid deviceId, string deviceName, ResourceType deviceType, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// objectType comes from the caller's deviceType rather than a fixed ResourceType.
			// objectId and objectName identify the device, not a media restriction, so these
			// entries are filed per device.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditMediaRestrictionLiveModeEntered,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: deviceType,
				objectName: deviceName,
				managementServerName: managementServerName,
				objectId: deviceId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "'{0}' has entered restricted live mode.", deviceName);
			logEntryAudit.Arguments = new string[] { deviceName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for restricted media live mode exited.
		/// </summary>
		/// <param name="deviceId">The Id of the device.</param>
		/// <param name="deviceName">The name of the device.</param>
		/// <param name="deviceType">The type of the device.</param>
		/// <param name="mediaRestrictionName">New media restriction name.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditMediaRestrictionLiveModeExited(Guid deviceId, string deviceName, ResourceType deviceType, string mediaRestrictionName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// The entry is filed under the device, like the enter case. mediaRestrictionName is
			// not stored in any entry field, only in the text.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditMediaRestrictionLiveModeExited,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: deviceType,
				objectName: deviceName,
				managementServerName: managementServerName,
				objectId: deviceId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);
			// mediaRestrictionName is the playback restriction the live restriction became.
			// Arguments list the device first and the restriction second, as in the sentence.
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "'{0}' has exited restricted live mode and has been transformed into playback restriction '{1}'", deviceName, mediaRestrictionName);
			logEntryAudit.Arguments = new string[] { deviceName, mediaRestrictionName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for restricted media live mode updated.
		/// </summary>
		/// <param name="deviceId">The Id of the device.</param>
		/// <param name="deviceName">The name of the device.</param>
		/// <param name="deviceType">The type of the device.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditMediaRestrictionLiveUpdated(Guid deviceId, string deviceName, ResourceType deviceType, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// Filed under the device and its caller-supplied deviceType, the same as the other
			// live-mode entries.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditMediaRestrictionLiveUpdated,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: deviceType,
				objectName: deviceName,
				managementServerName: managementServerName,
				objectId: deviceId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The restricted Media live '{0}' was updated.", deviceName);
			logEntryAudit.Arguments = new string[] { deviceName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for restricted media live mode deleted.
		/// </summary>
		/// <param name="deviceId">The Id of the device.</param>
		/// <param name="deviceName">The name of the device.</param>
		/// <param name="deviceType">The type of the device.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditMediaRestrictionLiveDeleted(Guid deviceId, string deviceName, ResourceType deviceType, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// The deletion is recorded against the device id and name, so deleting the live
			// restriction still leaves the device as the object.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
				logEntryId: LogEntryId.AuditMediaRestrictionLiveDeleted,
				adminClientIP: locationIPAddress,
				sourceType: SourceType.Server,
				sourceName: managementServerName,
				userCredentials: userCredentials,
				objectType: deviceType,
				objectName: deviceName,
				managementServerName: managementServerName,
				objectId: deviceId.ToString(),
				auditType: AuditType.Management,
				accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The restricted Media live '{0}' was deleted.", deviceName);
			logEntryAudit.Arguments = new string[] { deviceName };
			return logEntryAudit;
		}

		#endregion

		#region TimeProfile

		/// <summary>
		/// Creates LogEntryAudit entry for Time Profile created.
		/// </summary>
		/// <param name="timeProfileId">The Id of the time profile.</param>
		/// <param name="timeProfileName">The name of the time profile.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditTimeProfileCreated(Guid timeProfileId, string timeProfileName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// Time profile entries use ResourceType.TimeProfiles and name the management server as
			// source, like the rule entries.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditTimeProfileCreated,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.Server,
					sourceName: managementServerName,
					userCredentials: userCredentials,
					objectType: ResourceType.TimeProfiles,
					objectName: timeProfileName,
					managementServerName: managementServerName,
					objectId: timeProfileId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Time profile '{0}' created", timeProfileName);
			logEntryAudit.Arguments = new string[] { timeProfileName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Time Profile Deleted.
		/// </summary>
		/// <param name="timeProfileId">The Id of the time profile.</param>
		/// <param name="timeProfileName">The name of the time profile.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditTimeProfileDeleted(Guid timeProfileId, string timeProfileName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// Deletion is recorded with the profile's id and its name at the time of the call.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditTimeProfileDeleted,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.Server,
					sourceName: managementServerName,
					userCredentials: userCredentials,
					objectType: ResourceType.TimeProfiles,
					objectName: timeProfileName,
					managementServerName: managementServerName,
					objectId: timeProfileId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Time profile '{0}' deleted", timeProfileName);
			logEntryAudit.Arguments = new string[] { timeProfileName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Time Profile Edited.
		/// </summary>
		/// <param name="timeProfileId">The Id of the time profile.</param>
		/// <param name="timeProfileName">The name of the time profile.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditTimeProfileEdited(Guid timeProfileId, string timeProfileName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// An edit entry records only which profile changed, not the changed values.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditTimeProfileEdited,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.Server,
					sourceName: managementServerName,
					userCredentials: userCredentials,
					objectType: ResourceType.TimeProfiles,
					objectName: timeProfileName,
					managementServerName: managementServerName,
					objectId: timeProfileId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Time profile '{0}' edited", timeProfileName);
			logEntryAudit.Arguments = new string[] { timeProfileName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Time Profile Renamed.
		/// </summary>
		/// <param name="timeProfileId">The Id of the time profile.</param>
		/// <param name="timeProfileName">The (old) name of the time profile.</param>
		/// <param name="newTimeProfileName">The new (changed) name of the time profile.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditTimeProfileRenamed(Guid timeProfileId, string timeProfileName, string newTimeProfileName, string managementServerName, string userCredentials, string locationIPAddress)
		{
			// The entry is filed under the old time profile name; newTimeProfileName reaches only
			// the text and Arguments.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditTimeProfileRenamed,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.Server,
					sourceName: managementServerName,
					userCredentials: userCredentials,
					objectType: ResourceType.TimeProfiles,
					objectName: timeProfileName,
					managementServerName: managementServerName,
					objectId: timeProfileId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Time profile '{0}' renamed to '{1}'", timeProfileName, newTimeProfileName);
			logEntryAudit.Arguments = new string[] { timeProfileName, newTimeProfileName };
			return logEntryAudit;
		}

		#endregion

		#region Role

		/// <summary>
		/// Creates LogEntryAudit entry for Role created.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleCreated(Guid roleId, string roleName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// Role entries use ResourceType.Roles with the server as source. The permission
			// entries further down set a different source for the same role.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleCreated,
						adminClientIP: locationIPAddress,
						sourceType: SourceType.Server,
						sourceName: managementServerName,
						userCredentials: userCredentials,
						objectType: ResourceType.Roles,
						objectName: roleName,
						managementServerName: managementServerName,
						objectId: roleId.ToString(),
						auditType: AuditType.Management,
						accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Role '{0}' created", roleName);
			logEntryAudit.Arguments = new string[] { roleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Deleted.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleDeleted(Guid roleId, string roleName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// Deletion keeps the role id and name as the entry object; nothing else about the role
			// is recorded.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleDeleted,
						adminClientIP: locationIPAddress,
						sourceType: SourceType.Server,
						sourceName: managementServerName,
						userCredentials: userCredentials,
						objectType: ResourceType.Roles,
						objectName: roleName,
						managementServerName: managementServerName,
						objectId: roleId.ToString(),
						auditType: AuditType.Management,
						accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Role '{0}' deleted", roleName);
			logEntryAudit.Arguments = new string[] { roleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Edited.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleEdited(Guid roleId, string roleName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// The entry id is AuditRoleEdited, but the text written below speaks of changed access
			// permissions.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleEdited,
						adminClientIP: locationIPAddress,
						sourceType: SourceType.Server,
						sourceName: managementServerName,
						userCredentials: userCredentials,
						objectType: ResourceType.Roles,
						objectName: roleName,
						managementServerName: managementServerName,
						objectId: roleId.ToString(),
						auditType: AuditType.Management,
						accessGranted: AccessGranted.Granted);
			// The text reads "access permissions changed" although the id is AuditRoleEdited.
			// Anything matching on Description should expect this wording rather than "edited".
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Role '{0}' access permissions changed", roleName);
			logEntryAudit.Arguments = new string[] { roleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Renamed.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="newRoleName">The new name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleRenamed(Guid roleId, string roleName, string newRoleName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// The entry is filed under the old role name; newRoleName reaches only the text and
			// Arguments.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleRenamed,
						adminClientIP: locationIPAddress,
						sourceType: SourceType.Server,
						sourceName: managementServerName,
						userCredentials: userCredentials,
						objectType: ResourceType.Roles,
						objectName: roleName,
						managementServerName: managementServerName,
						objectId: roleId.ToString(),
						auditType: AuditType.Management,
						accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "Role '{0}' renamed to '{1}'", roleName, newRoleName);
			// Arguments keep the same old-then-new order as the placeholders.
			logEntryAudit.Arguments = new string[] { roleName, newRoleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for User added to Role.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="userName">The name of the user that was added to the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleUserAdded(Guid roleId, string roleName, string userName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// The entry is filed under the role (objectType Roles, objectName roleName, objectId
			// roleId). The added user is not an object of the entry and can only be found through
			// Description or Arguments.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleUserAdded,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.Server,
					sourceName: managementServerName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);

			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "User '{0}' added to the '{1}' role", userName, roleName);
			// Argument order follows the Description, so userName comes first and roleName second,
			// the reverse of the parameter order.
			logEntryAudit.Arguments = new string[] { userName, roleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for User Removed from Role.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="userName">The name of the user that was removed from the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleUserRemoved(Guid roleId, string roleName, string userName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// Removal is filed under the role, exactly like the add case.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleUserRemoved,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.Server,
					sourceName: managementServerName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);

			// As for the add case, userName is {0} and roleName is {1} in both fields.
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "User '{0}' removed from the '{1}' role", userName, roleName);
			logEntryAudit.Arguments = new string[] { userName, roleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for User Group Added to Role.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="groupName">The name of the group that was added to the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleGroupAdded(Guid roleId, string roleName, string groupName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// The group is recorded only in the text. The entry itself identifies the role the
			// group was added to.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleGroupAdded,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.Server,
					sourceName: managementServerName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "User group '{0}' added to the '{1}' role", groupName, roleName);
			// groupName precedes roleName here, matching the placeholders rather than the
			// parameter list.
			logEntryAudit.Arguments = new string[] { groupName, roleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for User Group Removed to Role.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="groupName">The name of the group that was removed from the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleGroupRemoved(Guid roleId, string roleName, string groupName, string managementServerName, string userCredentials, string locationIPAddress)
        {
			// Filed under the role; the removed group appears only in the text.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleGroupRemoved,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.Server,
					sourceName: managementServerName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "User group '{0}' removed from the '{1}' role", groupName, roleName);
			// Same order as the add case: group first, role second.
			logEntryAudit.Arguments = new string[] { groupName, roleName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Permission changed.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="accessStatus">The new access status.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20210107</since>
		 public static LogEntryAudit AuditRoleOverallSecurityChanged(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string accessStatus, string userCredentials, string locationIPAddress)
        {
			// This factory keeps SourceType.Server with the server as source, unlike the other
			// permission entries below. The state is passed as free text in accessStatus rather
			// than chosen by LogEntryId.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleOverallSecurityChanged,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.Server,
					sourceName: managementServerName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			// {3} is the only placeholder here without quotes, so accessStatus is printed bare at
			// the end of the sentence. A null accessStatus leaves the sentence ending in "changed
			// to: ".
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The access permission '{0}' - '{1}' on role '{2}' has been changed to: {3}"
				, accessRight, securityGroup, roleName, accessStatus);
			// The four Arguments follow the placeholder order, with roleName in third place, not
			// the parameter order. They must stay aligned with the format string above.
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup, roleName, accessStatus };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Access Permission Granted.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleOverallSecurityGranted(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string userCredentials, string locationIPAddress)
		{
			// From here on, the permission entries set SourceType.IdentityProvider and use
			// roleName as sourceName. The rule, time profile, membership and
			// AuditRoleOverallSecurityChanged entries instead use SourceType.Server and the
			// management server name. managementServerName is still filled in, so the server stays
			// recorded even though it is not the source.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleOverallSecurityGranted,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			// The role name is not in this text. Which role changed is known only from objectName,
			// objectId and sourceName, and Arguments hold just accessRight and securityGroup.
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The state Allow for the access permission '{0}'-'{1}' is granted", accessRight, securityGroup);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Access Permission Revoked.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleOverallSecurityRevoked(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string userCredentials, string locationIPAddress)
		{
			// AccessGranted.Granted is passed here as in every factory in this class, so that
			// field cannot tell a revoke apart from a grant. The permission outcome is carried
			// only by LogEntryId, Description and Arguments, and any filter must read those.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleOverallSecurityRevoked,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The state Allow for the access permission '{0}'-'{1}' is revoked", accessRight, securityGroup);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Access Permission Denied.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleOverallSecurityDenied(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string userCredentials, string locationIPAddress)
		{
			// This records a Deny setting being put in place, yet accessGranted is still Granted.
			// Granted here refers to the administrative change having been carried out, not to the
			// permission state it sets.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleOverallSecurityDenied,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			// The wording "state Deny ... is granted" pairs with the revoked-deny text below. Only
			// the LogEntryId and these words tell the four Allow/Deny entries apart.
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The state Deny for the access permission '{0}'-'{1}' is granted", accessRight, securityGroup);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Access Permission Revoked Denied.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleOverallSecurityRevokedDenied(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string userCredentials, string locationIPAddress)
		{
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleOverallSecurityRevokedDenied,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			// This removes a Deny setting. Like the other three Allow/Deny entries it carries two
			// Arguments and no role or object name.
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The state Deny for the access permission '{0}'-'{1}' is revoked", accessRight, securityGroup);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Object Security Granted.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="objectName">The name of the object.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleObjectSecurityGranted(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, string userCredentials, string locationIPAddress)
		{
			// The objectName parameter names the object the permission applies to, but the entry's
			// own objectName is set to roleName. The object appears only in Description and
			// Arguments, so a search by entry object finds the role, not the object.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleObjectSecurityGranted,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The access permission '{0}'-'{1}' is granted on '{2}'", accessRight, securityGroup, objectName);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup, objectName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Object Security Revoked.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="objectName">The name of the object.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleObjectSecurityRevoked(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, string userCredentials, string locationIPAddress)
		{
			// As with the grant, the entry is filed under the role. The object the permission was
			// revoked on appears only as {2} in the text and as the last argument.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleObjectSecurityRevoked,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The access permission '{0}'-'{1}' is revoked on '{2}'", accessRight, securityGroup, objectName);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup, objectName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Object Security Time-Profile To Profile Change.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="objectName">The name of the object.</param>
		/// <param name="oldTimeProfileName">Old time profile name.</param>
		/// <param name="newTimeProfileName">New time profile name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleObjectSecurityTimeProfileToProfileChange(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, string oldTimeProfileName, string newTimeProfileName, string userCredentials, string locationIPAddress)
		{
			// objectName is a parameter ahead of the two profile names, but it becomes the last
			// placeholder {4} in the text. {2} is the old profile and {3} the new one.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleObjectSecurityTimeProfileToProfileChange,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The time profile is changed for access permission '{0}'-'{1}' from time profile '{2}' to time profile '{3}' on '{4}'", accessRight, securityGroup, oldTimeProfileName, newTimeProfileName, objectName);
			// Arguments mirror the placeholder order, not the parameter order: accessRight,
			// securityGroup, old profile, new profile, then objectName. Keep both lists in step if
			// the format string changes.
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup, oldTimeProfileName, newTimeProfileName, objectName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Role Object Security Time-Profile To System Profile Change.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="objectName">The name of the object.</param>
		/// <param name="oldTimeProfileName">Old time profile name.</param>
		/// <param name="newSystemTimeProfileName">New system time profile name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200804</since>
		public static LogEntryAudit AuditRoleObjectSecurityTimeProfileToSystemProfileChange(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, string oldTimeProfileName, string newSystemTimeProfileName, string userCredentials, string locationIPAddress)
		{
			// The four time profile change factories differ only in LogEntryId and in whether each
			// side is called "time profile" or "system time profile". The caller picks the method
			// by the kind of the old and new profile, because no flag selects the wording.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleObjectSecurityTimeProfileToSystemProfileChange,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The time profile is changed for access permission '{0}'-'{1}' from time profile '{2}' to system time profile '{3}' on '{4}'", accessRight, securityGroup, oldTimeProfileName, newSystemTimeProfileName, objectName);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup, oldTimeProfileName, newSystemTimeProfileName, objectName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Time Profile To System Profile Change.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="objectName">The name of the object.</param>
		/// <param name="oldSystemTimeProfileName">Old system time profile name.</param>
		/// <param name="newTimeProfileName">New time profile name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200626</since>
		public static LogEntryAudit AuditRoleObjectSecuritySystemTimeProfileToProfileChange(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, string oldSystemTimeProfileName, string newTimeProfileName, string userCredentials, string locationIPAddress)
		{
			// The old side is a system time profile and the new side an ordinary one, the reverse
			// of the factory above. Swapping the two would log the wrong direction.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleObjectSecuritySystemTimeProfileToProfileChange,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The time profile is changed for access permission '{0}'-'{1}' from system time profile '{2}' to time profile '{3}' on '{4}'", accessRight, securityGroup, oldSystemTimeProfileName, newTimeProfileName, objectName);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup, oldSystemTimeProfileName, newTimeProfileName, objectName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for System Time Profile To System Profile Change.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="objectName">The name of the object.</param>
		/// <param name="oldSystemTimeProfileName">Old system time profile name.</param>
		/// <param name="newSystemTimeProfileName">New system time profile name.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200626</since>
		public static LogEntryAudit AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, string oldSystemTimeProfileName, string newSystemTimeProfileName, string userCredentials, string locationIPAddress)
		{
			// Both sides are system time profiles. The argument order is the same as in the other
			// three variants: old, new, then objectName.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleObjectSecuritySystemTimeProfileToSystemProfileChange,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The time profile is changed for access permission '{0}'-'{1}' from system time profile '{2}' to system time profile '{3}' on '{4}'", accessRight, securityGroup, oldSystemTimeProfileName, newSystemTimeProfileName, objectName);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup, oldSystemTimeProfileName, newSystemTimeProfileName, objectName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for No Restriction To Days.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="objectName">The name of the object.</param>
		/// <param name="newRestrictedDays">New restricted days value.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200615</since>
		public static LogEntryAudit AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, int newRestrictedDays, string userCredentials, string locationIPAddress)
		{
			// Like the other permission entries, this is filed under the role with
			// IdentityProvider as source. The restricted object appears only in the text.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToDays,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);

			// newRestrictedDays is converted with the invariant culture so that Description and
			// Arguments get the same text whatever the current culture's number settings; for
			// example 7 becomes "7" in both. There is no range check, so 0 or a negative count is
			// recorded as given.
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The restriction is changed for access permission '{0}'-'{1}' from no restriction to be restricted '{2}' days on '{3}'", accessRight, securityGroup, newRestrictedDays.ToString(CultureInfo.InvariantCulture), objectName);
			// This repeats the invariant conversion from the Description line, so both fields stay
			// identical. If one conversion changes, the other must change the same way.
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup, newRestrictedDays.ToString(CultureInfo.InvariantCulture), objectName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for No Restriction To Minutes.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="objectName">The name of the object.</param>
		/// <param name="newRestrictedMins">New restricted mins value.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200615</since>
		public static LogEntryAudit AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, int newRestrictedMins, string userCredentials, string locationIPAddress)
		{
			// Minutes get a separate LogEntryId and text from days; the unit is chosen by the
			// method, not by a parameter.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleObjectSecurityRestrictedChangedNoRestrictionToMinutes,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);

			// newRestrictedMins is converted with the invariant culture, so the same digits appear
			// in Description and Arguments; 90 gives "90" in both, not "1.5" or any other unit.
			// Zero or negative values are not rejected.
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The restriction is changed for access permission '{0}'-'{1}' from no restriction to be restricted '{2}' minutes on '{3}'", accessRight, securityGroup, newRestrictedMins.ToString(CultureInfo.InvariantCulture), objectName);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup, newRestrictedMins.ToString(CultureInfo.InvariantCulture), objectName };
			return logEntryAudit;
		}

		/// <summary>
		/// Creates LogEntryAudit entry for Restricted Minutes To No Restriction.
		/// </summary>
		/// <param name="roleId">The Id of the role.</param>
		/// <param name="roleName">The name of the role.</param>
		/// <param name="managementServerName">Management server name.</param>
		/// <param name="accessRight">The access right, typically "Central".</param>
		/// <param name="securityGroup">The group, typically "Overall Security".</param>
		/// <param name="objectName">The name of the object.</param>
		/// <param name="oldRestrictedMins">The old value of the restricted mins.</param>
		/// <param name="userCredentials">The credentials of the user.</param>
		/// <param name="locationIPAddress">The IP Address of the client/service making the indirect call on the proxy server</param>
		/// <since>20200615</since>
		public static LogEntryAudit AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToNoRestriction(Guid roleId, string roleName, string managementServerName, string accessRight, string securityGroup, string objectName, int oldRestrictedMins, string userCredentials, string locationIPAddress)
		{
			// This is the reverse of the no-restriction-to-minutes entry and carries the old
			// minute count instead of a new one.
			LogEntryAudit logEntryAudit = new LogEntryAudit(
					logEntryId: LogEntryId.AuditRoleObjectSecurityRestrictedChangedRestrictionMinutesToNoRestriction,
					adminClientIP: locationIPAddress,
					sourceType: SourceType.IdentityProvider,
					sourceName: roleName,
					userCredentials: userCredentials,
					objectType: ResourceType.Roles,
					objectName: roleName,
					managementServerName: managementServerName,
					objectId: roleId.ToString(),
					auditType: AuditType.Management,
					accessGranted: AccessGranted.Granted);

			// oldRestrictedMins is the value before the change, and the new state is always "no
			// restriction". It is converted with the invariant culture like the other counts and
			// is not range checked.
			logEntryAudit.Description = string.Format(CultureInfo.CurrentCulture, "The restriction is changed for access permission '{0}'-'{1}' from restricted '{2}' minutes to be without any restriction on '{3}'", accessRight, securityGroup, oldRestrictedMins.ToString(CultureInfo.InvariantCulture), objectName);
			logEntryAudit.Arguments = new string[] { accessRight, securityGroup, oldRestrictedMins.ToString(CultureInfo.InvariantCulture), objectName };
			return logEntryAudit;
		}


		#endregion
	}
}
