/*
 * Builds the per-role permission subsections of a configuration report: matrix views, federated
 * sites, public view groups, user-defined events, remote recordings, speech and PTZ. Each method
 * does nothing for administrative roles. Otherwise it builds a StandardTable whose headers come
 * from action display names in a security namespace, or from time-profile captions when
 * time-controlled access rights are licensed. It gathers items from the global StaticApp.App
 * configuration, sorts them by name, and passes each one to a per-item helper that adds its rows.
 * A heading and the table are added to the report only when at least one row was produced. The
 * device-based subsections also put a group row before each group's devices and remove it again
 * when no device row follows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;

using SecurityNamespaceInfo = VideoOS.Management.VmoClient.Proxy.SecurityNamespaceInfo;
using VideoOS.Utilities.Sorting;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Definition;
using VideoOS.Administration.AddIn.ConfigReports;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;
using ViewGroup = VideoOS.Management.VmoClient.ViewGroup;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// User control supporting reporting in a configuration report.
	/// </summary>
    public partial class UserControlConfigReports : Client.FrameworkUserControl
    {
		/// <summary>
		/// Adds a table of matrix views with the role's read permission, using the leaf security
		/// attributes of the "Matrix" category. The First call throws InvalidOperationException if
		/// namespaceInfos has no Matrix namespace, so callers must pass the full namespace list.
		/// </summary>
		private static void AddMatrixSubsectionToReport(Role role, SecurityNamespaceInfo[] namespaceInfos,
			SecurityManager securityManager, ConfigurationReport report)
		{
			if (role.RoleType != RoleType.Adminstrative)
			{
				StandardTable theTable = new StandardTable();
				theTable.SetColumnWidths(new int[] { 3, 2 });
				theTable.RepeatHeader = true;
				theTable.HeaderAngle = 0;

				SecurityNamespaceInfo info = namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.Matrix.ToString(), StringComparison.OrdinalIgnoreCase));
				// The matrix caption is a format string that takes the OEM-specific matrix
				// application name, so the header and the heading use the same text.
				theTable.SetHeaders(new string[] {
					String.Format(CultureInfo.CurrentCulture, ConfigReportResources.Matrix,
						OemResources.Instance.Manager.MatrixApplicationName), 
					ConfigReportSecurityAction.GetActionDisplayName(info, "GENERIC_READ") });

				// The leaf attribute list is built once and shared by every matrix view row, not
				// rebuilt for each view.
				IList<ReportSecurityAttributeItemType> matrixItems = ReportSecurityAttributeItemType.GetAllLeaves(
					ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "Matrix"));

				// Views are listed in the dictionary's own order and are not sorted, unlike the
				// other subsections.
				foreach (MatrixView matrixView in StaticApp.App.ServerConfigurationManager.ConfigurationManager.MatrixViews.Values)
				{
					AddMatrixToRoleTable(theTable, matrixView, role.Id, securityManager, matrixItems);
				}

				// A role with no matrix rows gets neither heading nor table, so the report has no
				// empty sections.
				if (theTable.RowCount > 0)
				{
					report.AddHeading1(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.Matrix,
						OemResources.Instance.Manager.MatrixApplicationName));
					report.AddTable(theTable);
				}
			}
		}

		/// <summary>
		/// Lists the non-deleted child sites with their enabled state for the role, under the
		/// federated sites heading.
		/// </summary>
		private static void AddServersSubsectionToReport(
			Role role, ConfigurationReport report)
		{
			if (role.RoleType != RoleType.Adminstrative)
			{
				StandardTable theTable = new StandardTable();
				theTable.SetColumnWidths(new int[] { 2, 3 });
				theTable.RepeatHeader = true;
				theTable.HeaderAngle = 0;
				// Set explicitly so this table keeps the standard table style.
				theTable.SuppressTableStyle = false;
				theTable.SetHeaders(new string[] {
					ConfigReportResources.ServerName,
					ConfigReportResources.Enabled
					});

				// Sites are copied into a list so deleted ones can be skipped and the rest sorted
				// by name before any rows are added.
				List<ChildSite> sites = new List<ChildSite>();
				foreach (ChildSite site in StaticApp.App.VmoClient.ManagementServer.ChildSites)
				{
					if (!site.IsDeleted)
					{
						sites.Add(site);
					}
				}
				sites.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));

				foreach (ChildSite site in sites)
				{
					AddSiteToRoleTable(theTable, site, role);
				}

				if (theTable.RowCount > 0)
				{
					report.AddHeading1(ConfigReportResources.FederatedSites);
					report.AddTable(theTable);
				}
			}
		}

		/// <summary>
		/// Adds a table of public view groups with read, write, delete and create-view-group
		/// columns taken from the ViewGroup namespace. There is one name column plus four action
		/// columns, matching the five widths.
		/// </summary>
		private static void AddViewGroupSubsectionToReport(
			Role role, SecurityNamespaceInfo[] namespaceInfos, ConfigurationReport report)
		{
			if (role.RoleType != RoleType.Adminstrative)
			{
				StandardTable theTable = new StandardTable();
				theTable.SetColumnWidths(new int[] { 2, 1, 1, 1, 1 });
				theTable.RepeatHeader = true;
				theTable.HeaderAngle = 0;

				SecurityNamespaceInfo info = namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.ViewGroup.ToString(), StringComparison.OrdinalIgnoreCase));
				theTable.SetHeaders(new string[] { ConfigReportResources.NameHeader, 
					ConfigReportSecurityAction.GetActionDisplayName(info, "GENERIC_READ"),
					ConfigReportSecurityAction.GetActionDisplayName(info, "GENERIC_WRITE"),
					ConfigReportSecurityAction.GetActionDisplayName(info, "DELETE"),
					ConfigReportSecurityAction.GetActionDisplayName(info, "CREATE_VIEWGROUP") });

				// Deleted view groups are dropped, and the rest are sorted by name so the row
				// order does not depend on server order.
				List<ViewGroup> viewGroups = new List<ViewGroup>();
				foreach (ViewGroup viewGroup in StaticApp.App.VmoClient.ManagementServer.PublicViewGroups)
				{
					if (!viewGroup.IsDeleted)
					{
						viewGroups.Add(viewGroup);
					}
				}
				viewGroups.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));

				// The foreach casts each list element to PublicViewGroup, so every non-deleted
				// entry from PublicViewGroups must be one or the loop throws InvalidCastException.
				foreach (PublicViewGroup viewGroup in viewGroups)
				{
					AddViewGroupToRoleTable(theTable, viewGroup, role);
				}

				if (theTable.RowCount > 0)
				{
					report.AddHeading1(ConfigReportResources.ViewGroups);
					report.AddTable(theTable);
				}
			}
		}

		/// <summary>
		/// Adds a table of user-defined events. Its second column shows a time profile when
		/// time-controlled access rights are licensed, and the TRIGGER action otherwise.
		/// </summary>
		private static void AddUserDefiedEventsSubsectionToReport(Role role,
			SecurityNamespaceInfo[] namespaceInfos, ConfigurationReport report)
		{
			if (role.RoleType != RoleType.Adminstrative)
			{
				StandardTable theTable = new StandardTable();
				theTable.SetColumnWidths(new int[] { 3, 2 });
				theTable.RepeatHeader = true;
				theTable.HeaderAngle = 0;
				// The namespace is looked up before the license check, so a missing
				// UserDefinedEvent namespace throws even when the TRIGGER header is not used.
				SecurityNamespaceInfo info = namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.UserDefinedEvent.ToString(), StringComparison.OrdinalIgnoreCase));
				if (StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
				{
					theTable.SetHeaders(new string[] { ConfigReportResources.EventName, ConfigReportResources.TimeProfile });
				}
				else
				{
					theTable.SetHeaders(new string[] { ConfigReportResources.EventName, ConfigReportSecurityAction.GetActionDisplayName(info, "TRIGGER") });
				}
				// Every event from the management server is copied into the list so it can be
				// sorted by name.
				List<UserDefinedEvent> userDefinedEvents = new List<UserDefinedEvent>();
				foreach (UserDefinedEvent userDefinedEvent in StaticApp.App.VmoClient.ManagementServer.UserDefinedEvents)
				{
					userDefinedEvents.Add(userDefinedEvent);
				}
				userDefinedEvents.Sort((x, y) => AlphanumericComparatorFast.CompareStrings(x.Name, y.Name));

				foreach (UserDefinedEvent userDefinedEvent in userDefinedEvents)
				{
					AddUserDefinedEventToRoleTable(theTable, userDefinedEvent, role);
				}

				if (theTable.RowCount > 0)
				{
					report.AddHeading1(ConfigReportResources.UserDefinedEvents);
					report.AddTable(theTable);
				}
			}
		}

		/// <summary>
		/// Adds a table of devices with the role's permission to read remote recordings. It covers
		/// camera, microphone, speaker and input groups and uses the Camera namespace for the
		/// action caption.
		/// </summary>
		private static void AddRemoteRecordingsSubsectionToReport(Role role,
		   SecurityNamespaceInfo[] namespaceInfos, SecurityManager securityManager, ConfigurationReport report)
		{
			if (role.RoleType != RoleType.Adminstrative)
			{
				StandardTable theTable = new StandardTable();
				theTable.SetColumnWidths(new int[] { 5, 2 });
				SecurityNamespaceInfo info = namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.Camera.ToString(), StringComparison.OrdinalIgnoreCase));
				theTable.SetHeaders(new string[] {
                    ConfigReportResources.NameHeader,
                    ConfigReportSecurityAction.GetActionDisplayName(info, "READ_REMOTE_RECORDINGS")
                });
				theTable.RepeatHeader = true;
				theTable.HeaderAngle = 0;

				// Each device type's groups are sorted on their own and then concatenated. The
				// final order is therefore all camera groups, then microphone, speaker and input
				// groups, each sorted within its type.
				List<DeviceGroup> cameraDeviceGroup = GetSortedDeviceGroups(DeviceTypeEnum.Camera);
				List<DeviceGroup> microphoneDeviceGroup = GetSortedDeviceGroups(DeviceTypeEnum.Microphone);
				List<DeviceGroup> speakerDeviceGroup = GetSortedDeviceGroups(DeviceTypeEnum.Speaker);
				List<DeviceGroup> microphoneDeviceGrouInput = GetSortedDeviceGroups(DeviceTypeEnum.Input);
                List<DeviceGroup> devicegroups = cameraDeviceGroup.Concat(microphoneDeviceGroup).Concat(speakerDeviceGroup).Concat(microphoneDeviceGrouInput).ToList();

                // The leaf attributes of the four edge categories are merged into one list that is
                // passed to the helper for every device, whatever the device type.
                Dictionary<string, ReportSecurityAttributeItemType> edgeCameraReportSecurityAttributes = ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "EdgeCamera");
                Dictionary<string, ReportSecurityAttributeItemType> edgeAudioInputReportSecurityAttributes = ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "EdgeAudioInput");
                Dictionary<string, ReportSecurityAttributeItemType> edgeAudioOutputReportSecurityAttributes = ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "EdgeAudioOutput");
                Dictionary<string, ReportSecurityAttributeItemType> edgeMetadataReportSecurityAttributes = ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "EdgeMetadata");
                IList<ReportSecurityAttributeItemType> deviceItems = ReportSecurityAttributeItemType.GetAllLeaves(edgeCameraReportSecurityAttributes)
                    .Concat(ReportSecurityAttributeItemType.GetAllLeaves(edgeAudioInputReportSecurityAttributes))
                    .Concat(ReportSecurityAttributeItemType.GetAllLeaves(edgeAudioOutputReportSecurityAttributes))
                    .Concat(ReportSecurityAttributeItemType.GetAllLeaves(edgeMetadataReportSecurityAttributes))
                    .ToList<ReportSecurityAttributeItemType>();

                foreach (DeviceGroup deviceGroup in devicegroups)
				{
					// The group's devices are copied into a list and sorted with DeviceComparer,
					// so the group's own collection is left unsorted.
					List<Device> devices = new List<Device>();
					devices.AddRange(deviceGroup.Devices);
					devices.Sort(new DeviceComparer());

					if (devices.Count > 0)
					{
						// A group row with a "-" placeholder goes before the group's devices. The
						// row count taken right after it is the baseline used to tell whether any
						// device rows followed.
						theTable.AddRow(new string[] { deviceGroup.Name, "-" });
						int numPreviouslyAdded = theTable.RowCount;

						foreach (Device device in devices)
						{
							AddRemoteRecordingsToRoleTable(theTable, device, role.Id,
								securityManager, deviceItems);
						}
						// Equal counts mean the helper added no row for any device in this group,
						// so the last row is still the group row. For example, with 4 rows before
						// the group, the count becomes 5 after the group row and stays 5, so row 5
						// is removed.
						if (numPreviouslyAdded == theTable.RowCount)
						{
							// Remove device group header since no devices was added for this device group
							theTable.RemoveLastRow();
						}
					}
				}
				if (theTable.RowCount > 0)
				{
					report.AddHeading1(ConfigReportResources.RemoteRecordings);
					report.AddTable(theTable);
				}
			}
		}

		/// <summary>
		/// Adds a table of speakers with the role's speak permission and priority. Only
		/// user-controlled device groups are considered, reduced by AddDeviceGroupToList to the
		/// speaker device type.
		/// </summary>
		private static void AddSpeechSubsectionToReport(Role role,
			SecurityNamespaceInfo[] namespaceInfos, SecurityManager securityManager,
			ConfigurationReport report)
		{
			if (role.RoleType != RoleType.Adminstrative)
			{
				List<DeviceGroup> deviceGroupInfos = new List<DeviceGroup>();
				foreach (DeviceGroup deviceGroup in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceGroups)
				{
					if (deviceGroup.IsUserControlled)
					{
						AddDeviceGroupToList(deviceGroup, RegisteredDeviceType.GetDeviceTypeString(DeviceTypeEnum.Speaker), deviceGroupInfos);
					}
				}
				// Groups are ordered by the path GetPath returns rather than by plain name, so
				// groups with the same name in different places are sorted by their full position.
				deviceGroupInfos.Sort((dg1, dg2) => AlphanumericComparatorFast.CompareStrings(GetPath(dg1), GetPath(dg2)));

				StandardTable theTable = new StandardTable();
				theTable.SetColumnWidths(new int[] { 2, 1, 2 });
				theTable.RepeatHeader = true;
				theTable.HeaderAngle = 0;
				// The SPEAK caption is needed only when time-controlled access rights are not
				// licensed, but the lookup runs, and can throw, in both cases.
				SecurityNamespaceInfo info = namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.Speaker.ToString(), StringComparison.OrdinalIgnoreCase));
				if (StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
				{
					theTable.SetHeaders(new string[] { ConfigReportResources.SpeakerName, ConfigReportResources.SpeakLiveTimeProfile, ConfigReportResources.Priority });
				}
				else
				{
					theTable.SetHeaders(new string[] { ConfigReportResources.SpeakerName, ConfigReportSecurityAction.GetActionDisplayName(info, "SPEAK"), ConfigReportResources.Priority });
				}

				foreach (DeviceGroup deviceGroup in deviceGroupInfos)
				{
					// The SPEAK leaf attributes do not depend on the group, yet they are fetched
					// again on each pass of the loop.
					IList<ReportSecurityAttributeItemType> speakerItems =
						ReportSecurityAttributeItemType.GetAllLeaves(
						ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(
						securityManager, "SPEAK"));

					List<Device> devices = new List<Device>();
					devices.AddRange(deviceGroup.Devices);
					devices.Sort(new DeviceComparer());

					if (devices.Count > 0)
					{
						// The group row has one "-" for each non-name column (speak and priority),
						// so it lines up with the three headers.
						theTable.AddRow(new string[] { deviceGroup.Name, "-", "-" });
						int numPreviouslyAdded = theTable.RowCount;

						foreach (Device device in devices)
						{
							AddSpeakerToRoleTable(theTable, device, role.Id,
								securityManager, speakerItems);
						}
						if (numPreviouslyAdded == theTable.RowCount)
						{
							// Remove device group header since no devices was added for this device group
							theTable.RemoveLastRow();
						}
					}
				}
				if (theTable.RowCount > 0)
				{
					report.AddHeading1(ConfigReportResources.Speech);
					report.AddTable(theTable);
				}
			}

		}

		/// <summary>
		/// Adds a table of PTZ-enabled cameras with PTZ control, preset activation and priority
		/// columns. It uses user-controlled groups reduced to the camera device type and sorted by
		/// path.
		/// </summary>
		private static void AddPtzSubsectionToReport(Role role, SecurityNamespaceInfo[] namespaceInfos,
			SecurityManager securityManager, ConfigurationReport report)
		{
			if (role.RoleType != RoleType.Adminstrative)
			{
				List<DeviceGroup> deviceGroupInfos = new List<DeviceGroup>();
				foreach (DeviceGroup deviceGroup in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceGroups)
				{
					if (deviceGroup.IsUserControlled)
					{
						AddDeviceGroupToList(deviceGroup, RegisteredDeviceType.GetDeviceTypeString(DeviceTypeEnum.Camera), deviceGroupInfos);
					}
				}
				deviceGroupInfos.Sort((dg1, dg2) => AlphanumericComparatorFast.CompareStrings(GetPath(dg1), GetPath(dg2)));

				StandardTable theTable = new StandardTable();
				theTable.SetColumnWidths(new int[] { 2, 1, 1, 1 });
				theTable.RepeatHeader = true;
				theTable.HeaderAngle = 0;
				SecurityNamespaceInfo info = namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.Camera.ToString(), StringComparison.OrdinalIgnoreCase));
				// With time-controlled access rights licensed, both PTZ columns show time
				// profiles. Otherwise they show the PTZ_CONTROL and ACTIVATE_PTZ_PRESET action
				// names from the Camera namespace.
				if (StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
				{
					theTable.SetHeaders(new string[] { ConfigReportResources.CameraName,
					ConfigReportResources.PTZtimeProfile,
					ConfigReportResources.PTZPresetTimeProfile, ConfigReportResources.Priority });
				}
				else
				{
					theTable.SetHeaders(new string[] { ConfigReportResources.CameraName,
					ConfigReportSecurityAction.GetActionDisplayName(info, "PTZ_CONTROL"),
					ConfigReportSecurityAction.GetActionDisplayName(info, "ACTIVATE_PTZ_PRESET"), ConfigReportResources.Priority });
				}
				foreach (DeviceGroup deviceGroup in deviceGroupInfos)
				{
					IList<ReportSecurityAttributeItemType> ptzItems =
						ReportSecurityAttributeItemType.GetAllLeaves(
						ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(
						securityManager, "PTZ"));

					List<Device> devices = new List<Device>();
					devices.AddRange(deviceGroup.Devices);
					devices.Sort(new DeviceComparer());

					if (devices.Count > 0)
					{
						// The group row carries three "-" placeholders to match the PTZ, preset
						// and priority columns.
						theTable.AddRow(new string[] { deviceGroup.Name, "-", "-", "-" });
						int numPreviouslyAdded = theTable.RowCount;

						foreach (Device device in devices)
						{
							// Cameras without PTZ enabled are skipped before the helper is called.
							// A group made up only of such cameras therefore ends with no device
							// rows, and its group row is removed below.
							if (device.SettingUtilities.IsPtzEnabled)
							{
								AddPtzToTable(theTable, device, role.Id,
									securityManager, ptzItems);
							}
						}
						if (numPreviouslyAdded == theTable.RowCount)
						{
							// Remove device group header since no devices was added for this device group
							theTable.RemoveLastRow();
						}
					}
				}
				// The PTZ heading and table are added only when at least one camera row remains
				// after the empty group rows are removed.
				if (theTable.RowCount > 0)
				{
					report.AddHeading1(ConfigReportResources.PTZ);
					report.AddTable(theTable);
				}
			}
		}


    }
}
