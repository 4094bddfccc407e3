/*
 * Fills the per-role permission tables of a configuration report and runs three report tasks:
 * basic owner information, basic users and options. Most row builders first look up a role's
 * permissions on one object, such as a device, video wall, user-defined event, view group or
 * matrix view. They return without a row when nothing is granted, so tables list only granted
 * items; the child-site builder is the exception. When the TimeControlledAccessRights feature is
 * licensed, some cells show a time profile name instead of a check box. Each task casts its
 * TaskData to ReportTaskData and applies its cultures to the thread. It then appends a section,
 * reports progress after each step, stops as soon as CheckAbortAndSetResult says so, and marks the
 * task Succeeded only after reaching 100.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Windows.Forms;


using VideoOS.Administration.AddIn.PlatformAddIn;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;

using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Threading;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Login;
using VideoOS.Utilities.Sorting;
using Device = VideoOS.Common.Integration.Configuration.Device;
using TimeProfile = VideoOS.Management.VmoClient.TimeProfile;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlConfigReports : FrameworkUserControl
    {
        #region Device Reports

        #region PTZ

        /// <summary>
        /// Adds one PTZ row for a device, with columns for name, control, presets and priority. The
        /// device is skipped when none of the three PTZ permissions is allowed. The lookup assumes
        /// all three keys exist in the returned dictionary.
        /// </summary>
        private static void AddPtzToTable(StandardTable table, Device device, Guid roleId, SecurityManager securityManager, IEnumerable<ReportSecurityAttributeItemType> secItemTypes)
        {
            Dictionary<string, ReportSecurityAttributeItem> securityAttributes = ReportDeviceSecurity.GetSecurityAttributes(device, roleId, securityManager, secItemTypes);

            // A device with no PTZ permission at all gets no row, so the table lists only devices
            // the role can use.
            if (!securityAttributes["DEVICEPTZCONTROL"].Allow &&
                !securityAttributes["DEVICEPTZPRESETS"].Allow &&
                !securityAttributes["DEVICEPTZPRIORITY"].Allow)
            {
                return;
            }

            string ptzControlText;
            string ptzPresetsText;
            // With time-controlled rights licensed, the cell shows the time profile name from the
            // attribute item instead of a check box.
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
            {
                ptzControlText = securityAttributes["DEVICEPTZCONTROL"].TimeProfileName;
                ptzPresetsText = securityAttributes["DEVICEPTZPRESETS"].TimeProfileName;
            }
            else
            {
                ptzControlText = GetBoolString(securityAttributes["DEVICEPTZCONTROL"].Allow);
                ptzPresetsText = GetBoolString(securityAttributes["DEVICEPTZPRESETS"].Allow);
            }
            // The priority cell holds the raw stored number when priority is allowed, otherwise it
            // stays empty.
            table.AddRow(device.Name,
                         ptzControlText,
                         ptzPresetsText,
                         securityAttributes["DEVICEPTZPRIORITY"].Allow ? GetSecAttByNameAsString("DEVICEPTZPRIORITY", roleId,
                                                                                                 device.ID, securityManager) : string.Empty);

        }

        #endregion

        #region Speaker

        /// <summary>
        /// Adds a speaker row with the device name, the speak control cell and a named priority
        /// level. The device is skipped when neither speak control nor speak priority is allowed.
        /// </summary>
        private static void AddSpeakerToRoleTable(StandardTable table, Device device, Guid roleId, SecurityManager securityManager, IEnumerable<ReportSecurityAttributeItemType> secItemTypes)
        {
            Dictionary<string, ReportSecurityAttributeItem> securityAttributes = ReportDeviceSecurity.GetSecurityAttributes(device, roleId, securityManager, secItemTypes);

            if (!securityAttributes["DEVICESPEAKCONTROL"].Allow &&
                !securityAttributes["DEVICESPEAKPRIORITY"].Allow)
            {
                return;
            }

            string speakerText;
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
            {
                speakerText = securityAttributes["DEVICESPEAKCONTROL"].TimeProfileName;
            }
            else
            {
                speakerText = GetBoolString(securityAttributes["DEVICESPEAKCONTROL"].Allow);
            }
            // Priority is shown as a level word from GetSpeakPriorityAsString, not as the stored
            // number used in the PTZ table.
            table.AddRow(device.Name, speakerText,
                         securityAttributes["DEVICESPEAKPRIORITY"].Allow ?
                              GetSpeakPriorityAsString(roleId, device.ID, securityManager) : string.Empty);
        }

        /// <summary>
        /// Maps the stored speak priority onto five level names using inclusive upper bounds of
        /// 1000, 2000, 3000 and 4000. For example, 2500 fails the first two tests and passes the
        /// third, so it gives Medium.
        /// </summary>
        private static string GetSpeakPriorityAsString(Guid roleid, Guid deviceid, SecurityManager securityManager)
        {
            // A result of -1 means there was no row or the stored value was not an integer.
            int value = GetSecAttByNameAsPositiveInt("DEVICESPEAKPRIORITY", roleid, deviceid, securityManager);
            // Returns an empty cell when there is no usable value, rather than a level name.
            if (value < 0)
            {
                return string.Empty;
            }

            // Zero and any value up to 1000 both count as very low.
            if (value <= 1000)
            {
                return ConfigReportResources.DeviceSpeakPriorityVeryLow;
            }
            if (value <= 2000)
            {
                return ConfigReportResources.DeviceSpeakPriorityLow;
            }
            if (value <= 3000)
            {
                return ConfigReportResources.DeviceSpeakPriorityMedium;
            }
            if (value <= 4000)
            {
                return ConfigReportResources.DeviceSpeakPriorityHigh;
            }

            // Anything above 4000 is very high, with no upper limit.
            return ConfigReportResources.DeviceSpeakPriorityVeryHigh;
        }

        #endregion

        #region Remote Recordings
        
        /// <summary>
        /// Adds a row only for enabled devices of the four types that have an edge-recording
        /// retrieval permission, and only when the role is allowed that permission.
        /// </summary>
        private static void AddRemoteRecordingsToRoleTable(StandardTable table, Device device, Guid roleId, SecurityManager securityManager, IEnumerable<ReportSecurityAttributeItemType> secItemTypes)
        {
            if (!device.Enabled)
            {
                return;
            }
            
            string permission;
            // Selects the retrieve-edge-recordings attribute that belongs to the device type. Any
            // other type returns before security attributes are fetched.
            switch (device.DeviceType)
            {
            case "Camera":
                permission = "DEVICERETRIEVEEDGERECORDINGS";
                break;
            case "AudioInput":
                permission = "DEVICEMICRETRIEVEEDGERECORDINGS";
                break;
            case "AudioOutput":
                permission = "DEVICESPEAKERRETRIEVEEDGERECORDINGS";
                break;
            case "Metadata":
                permission = "DEVICEMETADATARETRIEVEEDGERECORDINGS";
                break;
            default:
                return;
            }
            
            Dictionary<string, ReportSecurityAttributeItem> securityAttributes = ReportDeviceSecurity.GetSecurityAttributes(device, roleId, securityManager, secItemTypes);

            // Unlike the PTZ and speaker builders, this checks that the key exists, so a missing
            // attribute skips the device instead of throwing.
            if (!securityAttributes.ContainsKey(permission) || !securityAttributes[permission].Allow)
            {
                return;
            }
                
            // Reaching this line means the permission is allowed, so the cell always holds a
            // checked box.
            table.AddRow(device.Name, GetBoolString(securityAttributes[permission].Allow));
        }

        #endregion

        #endregion //Device reports 

        #region SmartWall

        /// <summary>
        /// Adds a smart wall section to a role's report. It lists non-deleted video walls, sorted
        /// by name, that the role may read. Administrative roles are skipped, and so is the whole
        /// section when the SmartWall feature is unlicensed.
        /// </summary>
        private static void AddSmartWallToRolesReport(ConfigurationReport report, Role role, SecurityNamespaceInfo[] namespaceInfos)
        {
            if (role.RoleType == RoleType.Adminstrative || !StaticApp.App.FeatureManager.IsFeatureLicensed("SmartWall"))
            {
                return;
            }

            StandardTable standardTable = new StandardTable { RepeatHeader = true };
            standardTable.SetColumnWidths(new int[] { 2, 3 });
            standardTable.HeaderAngle = 0;
            // First throws if no namespace entry matches the SmartWall identifier, so the
            // namespace list must contain it. The match ignores case.
            SecurityNamespaceInfo securityNameSpace = namespaceInfos.First(f => f.NamespaceId.Equals(SecurityNamespaceIdentifier.SmartWall.ToString(), StringComparison.OrdinalIgnoreCase));

            // The second header takes the display name of the generic read action from that
            // namespace.
            standardTable.SetHeaders(new[]
            {
                ConfigReportResources.NameHeader,
                ConfigReportSecurityAction.GetActionDisplayName(securityNameSpace, "GENERIC_READ")
            });

            // Deleted walls are filtered out before sorting, so they never show up in the report.
            List<VideoWall> videoWalls = new List<VideoWall>();
            foreach (VideoWall videoWall in StaticApp.App.VmoClient.ManagementServer.VideoWalls)
            {
                if (!videoWall.IsDeleted)
                {
                    videoWalls.Add(videoWall);
                }
            }

            // Sort video walls on name
            videoWalls.Sort(delegate (VideoWall x, VideoWall y)
            {
                // The alphanumeric compare orders embedded numbers by value, so a wall named Wall
                // 2 would sort before Wall 10.
                return AlphanumericComparatorFast.CompareStrings((x.Name), (y.Name));
            });

            // The collected walls are gathered here but are not read again inside this method.
            Collection<VideoWall> addedVideoWalls = new Collection<VideoWall>();
            foreach (VideoWall videoWall in videoWalls)
            {
                if (AddSmartWallToRoleTable(standardTable, videoWall, role))
                {
                    addedVideoWalls.Add(videoWall);
                }
            }

            //Make sure we only add the section if we have atleast a single row
            if (standardTable.RowCount > 0)
            {
                // The heading text is a format string that gets the short video wall application
                // name.
                report.AddHeading1(string.Format(CultureInfo.InvariantCulture, ConfigReportResources.SmartWall, OemResources.Instance.VideoWall.ApplicationNameShort));
                report.AddTable(standardTable);
            }
        }

        /// <summary>
        /// Adds a checked read row for the wall and returns true only when the role's read
        /// permission state is Allow.
        /// </summary>
        private static bool AddSmartWallToRoleTable(StandardTable table, VideoWall smartWall, Role role)
        {
            PermissionState permissionState;

            // When the read permission is not found, permissionState is left as the out default.
            // That default counts as Allow only if Allow is the enum's zero value.
            PermissionHelper.TryGetPermissionState(smartWall.EnumPermissions(role.DomainAccountName),
                                                   VideoWallPermissionSetValue.Read.ToString(), out permissionState);
            if (permissionState == PermissionState.Allow)
            {
                table.AddRow(smartWall.Name, GetBoolString(true));
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Adds a row for a user-defined event when the role's trigger permission is allowed. The
        /// cell shows a time profile name when time-controlled rights are licensed, otherwise a
        /// checked box.
        /// </summary>
        private static void AddUserDefinedEventToRoleTable(StandardTable table, UserDefinedEvent udev, Role role)
        {
            bool anyAllowedTrigger = false;
            // Only the first permission entry marked as a trigger decides the result, because the
            // loop breaks right after it.
            foreach (UserDefinedEventPermissionInfo udePerm in udev.EnumPermissions(role.DomainAccountName))
                if (udePerm.PermissionType.TriggerEvent)
                {
                    anyAllowedTrigger = udePerm.PermissionState == PermissionState.Allow;
                    break;
                }

            if (!anyAllowedTrigger)
                return;

            if (StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
            {
                // Time-based security is queried by the role's id as a string, and
                // GetTimeProfileName turns the result into display text.
                var timebased = udev.QueryTimebasedSecurity(role.Id.ToString(), UserDefinedEventPermission.Trigger);
                table.AddRow(udev.Name, GetTimeProfileName(timebased));
            }
            else
            {
                table.AddRow(udev.Name, GetBoolString(true));
            }
        }

        /// <summary>
        /// Adds a view group row with read, edit, delete and a fourth cell. Permissions not found
        /// count as Revoke, and the row is skipped when none of the four is Allow.
        /// </summary>
        private static void AddViewGroupToRoleTable(StandardTable table, PublicViewGroup vg, Role role)
        {
            // The private view group is left out of role reports entirely.
            if (vg.Id == CommonIds.PrivateViewGroupId)
            {
                //  Skip 'Private'
                return;
            }

            // The permissions are enumerated once for the role's domain account and reused for all
            // four lookups.
            PublicViewGroupPermissionInfo[] secPermissions = vg.EnumPermissions(role.DomainAccountName);
            PermissionState readPS;
            if (!PermissionHelper.TryGetPermissionState(secPermissions, PublicViewGroupPermissionSetValue.Read.ToString(), out readPS))
                readPS = PermissionState.Revoke;
            PermissionState ePS;
            if (!PermissionHelper.TryGetPermissionState(secPermissions, PublicViewGroupPermissionSetValue.Edit.ToString(), out ePS))
                ePS = PermissionState.Revoke;
            PermissionState dPS;
            if (!PermissionHelper.TryGetPermissionState(secPermissions, PublicViewGroupPermissionSetValue.Delete.ToString(), out dPS))
                dPS = PermissionState.Revoke;
            PermissionState cPS;
            if (!PermissionHelper.TryGetPermissionState(secPermissions, PublicViewGroupPermissionSetValue.Edit.ToString(), out cPS))
                cPS = PermissionState.Revoke;

            // The row appears when at least one of the four states is Allow.
            if (readPS != PermissionState.Allow && ePS != PermissionState.Allow &&
                dPS != PermissionState.Allow && cPS != PermissionState.Allow)
            {
                return;
            }

            table.AddRow(vg.Name,
                         GetBoolString(readPS == PermissionState.Allow),
                         GetBoolString(ePS == PermissionState.Allow),
                         GetBoolString(dPS == PermissionState.Allow),
                         GetBoolString(cPS == PermissionState.Allow)
                         );
        }

        /// <summary>
        /// Turns a time-profile permission into display text in priority order. The default-profile
        /// flag gives the default indicator, an empty id gives the always text, and a parsable id
        /// found in the repository gives that profile's name. Null, an unparsable id or an unknown
        /// profile all give an empty string.
        /// </summary>
        private static string GetTimeProfileName(TimeProfilePermissionInfo timeProfilePermission)
        {
            if (timeProfilePermission != null)
            {
                if (timeProfilePermission.IsDefaultTimeProfile)
                {
                    return ConfigReportResources.DefaultTimeProfileIndicator;
                }

                if (string.IsNullOrEmpty(timeProfilePermission.TimeProfileId))
                {
                    return ConfigReportResources.AlwaysTimeProfile;
                }

                Guid timeProfileGuid;
                if (Guid.TryParse(timeProfilePermission.TimeProfileId, out timeProfileGuid))
                {
                    // The repository lookup uses the parsed Guid, and a null result falls through
                    // to the empty string.
                    TimeProfile timeProfile = StaticApp.App.VmoClient.Repositories.GetObjectById<TimeProfile>(timeProfileGuid, false);
                    if (timeProfile != null)
                    {
                        return timeProfile.Name;
                    }
                }
            }
            return string.Empty;
        }
        
        #region SiteSites
        
        /// <summary>
        /// Adds a row for a child site whatever the outcome, with a checked box only when the
        /// role's effective permissions include Read.
        /// </summary>
        private static void AddSiteToRoleTable(StandardTable table, ChildSite ss, Role role)
        {
            SitePermissionSet permissionSet = null;
            // A VmoException while reading effective permissions is swallowed, so a site that
            // cannot be queried shows an unchecked box instead of ending the report.
            try
            {
                permissionSet = ss.EffectivePermissions(role.DomainAccountName);
            }
            catch (VmoException)
            {

            }

            bool hasReadPermission = false;

            if (permissionSet != null)
            {
                if (permissionSet.Read)
                {
                    hasReadPermission = true;
                }
            }

            table.AddRow(ss.Name, GetBoolString(hasReadPermission));
        }

        #endregion //SiteSites

        #region Matrix

        /// <summary>
        /// Adds a matrix row only when the role has the MATRIXVISIBLE attribute allowed. The lookup
        /// assumes that key is always in the returned dictionary.
        /// </summary>
        private static void AddMatrixToRoleTable(StandardTable table, MatrixView matrix, Guid roleId, SecurityManager securityManager, IEnumerable<ReportSecurityAttributeItemType> secItemTypes)
        {
            Dictionary<string, ReportSecurityAttributeItem> securityAttributes = ReportMatrixSecurity.GetSecurityAttributes(matrix.IDMatrix, roleId, securityManager, secItemTypes);

            if (!securityAttributes["MATRIXVISIBLE"].Allow)
            {
                return;
            }

            table.AddRow(matrix.Name, GetBoolString(securityAttributes["MATRIXVISIBLE"].Allow));
        }

        #endregion

        #region Security

        /// <summary>
        /// Reads a device permission value from the security data set by attribute name, role id
        /// and device id, and returns it formatted as text. A stored value that is not an integer
        /// gives an empty string. When no row is found, value keeps its -1 start and is formatted
        /// as that number.
        /// </summary>
        private static string GetSecAttByNameAsString(string permission, Guid roleid, Guid deviceid, SecurityManager securityManager)
        {
            int value = -1;
            // The data set keys hold the role and device ids as strings, so both Guids are
            // converted with ToString before the lookup.
            SecurityDataSet.SecurityPermissionsDeviceRow securityRow = securityManager.DataSet.SecurityPermissionsDevice.FindBySecurityAttributeIDIDRoleIDDevice(permission, roleid.ToString(), deviceid.ToString());
            if (securityRow != null)
            {
                if (!Int32.TryParse(securityRow.Value, out value))
                {
                    return string.Empty;
                }
            }
            return value.ToString(NumberFormatInfo.CurrentInfo);
        }

        /// <summary>
        /// Same lookup as GetSecAttByNameAsString, but returns the number itself. Both a missing
        /// row and a value that is not an integer give -1, which callers treat as no value.
        /// </summary>
        private static int GetSecAttByNameAsPositiveInt(string permission, Guid roleid, Guid deviceid, SecurityManager securityManager)
        {
            int value = -1;
            SecurityDataSet.SecurityPermissionsDeviceRow securityRow = securityManager.DataSet.SecurityPermissionsDevice.FindBySecurityAttributeIDIDRoleIDDevice(permission, roleid.ToString(), deviceid.ToString());
            if (securityRow != null)
            {
                if (!Int32.TryParse(securityRow.Value, out value))
                {
                    return -1;
                }
            }
            return value;
        }

        #endregion

        #region Common operations for reports
        /// <summary>
        /// Gets the check mark representation for boolean values suitable for reports
        /// </summary>
        /// <param name="value">A boolean value.</param>
        /// <returns>A unicode value for a box with or without check mark.</returns>
        internal static string GetBoolString(bool value)
        {
            if (value)
                return "\u2611";
            return "\u2610";
        }
        #endregion

        /// <summary>
        /// Report task that writes the basic owner information as a two-column name and description
        /// table. If that table has no rows, it writes a not-defined text instead.
        /// </summary>
        private static void AddBasicInfoReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            // The task runs on a worker thread, so the requested cultures must be set here for
            // resource strings and number formats to match the user's choice.
            Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport report = reportTaskData.Report;
            List<BasicOwnerInfo> bois = new List<BasicOwnerInfo>();
            foreach (BasicOwnerInfo boi in StaticApp.App.VmoClient.ManagementServer.BasicOwnerInformation)
            {
                bois.Add(boi);
            }
            // Sorting by Order decides the order in which properties are joined inside each group
            // below.
            bois.Sort(delegate (BasicOwnerInfo x, BasicOwnerInfo y)
            {
                return AlphanumericComparatorFast.CompareStrings((x.Order), (y.Order));
            });

            double percentageDone = 0.0;
            report.AddSection(ConfigReportResources.BasicInfoReportSection);
            StandardTable standardTable = new StandardTable();
            standardTable.SetHeaders(new string[2] { ConfigReportResources.NameHeader, ConfigReportResources.DescriptionHeader });
            var bisDict = GenerateFormatedBasicInfo(bois);
            // Math.Max keeps the divisor at least 1. With four dictionary entries, each row adds
            // 25 percent.
            double increment = 100.0 / Math.Max(bisDict.Count, 1);
            foreach (KeyValuePair<string, string> keyValuePair in bisDict)
            {
                standardTable.AddRow(new string[2] { keyValuePair.Key, keyValuePair.Value });
                percentageDone += increment;
                reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
                // On abort, the method returns before setting Succeeded, so the result status is
                // left to CheckAbortAndSetResult.
                if (CheckAbortAndSetResult(taskState, abortRequested))
                    return;
            }

            // The dictionary always holds the server name entry, so in practice the table branch
            // runs.
            if (standardTable.RowCount > 0)
            {
                report.AddTable(standardTable);
            }
            else
            {
                report.AddText(ConfigReportResources.BasicInfoNotDefined);
            }
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }
        
        /// <summary>
        /// Builds the display pairs for basic info. The server name comes first, then owner entries
        /// are grouped by the part of their Name before the first dot into address, admin and
        /// additional. Names with any other prefix are ignored.
        /// </summary>
        private static Dictionary<string, string> GenerateFormatedBasicInfo(List<BasicOwnerInfo> basicInfos)
        {
            var bisDict = new Dictionary<string, string>();
            bisDict.Add(ConfigReportResources.BasicInfo_Name, StaticApp.App.VmoClient.ManagementServer.Name);
            foreach (BasicOwnerInfo boi in basicInfos)
            {
                // Split on a name without a dot returns the whole name, so index 0 is always
                // present.
                var cutBoi = boi.Name.Split('.');
                switch (cutBoi[0])
                {
                    case "address":
                        if (!bisDict.ContainsKey(ConfigReportResources.BasicInfo_Address))
                            bisDict.Add(ConfigReportResources.BasicInfo_Address, "");
                        // Each property is added with a leading newline. Entries address.a and
                        // address.b with properties X and Y become the newline, X, newline, Y, so
                        // the text starts with a line break.
                        bisDict[ConfigReportResources.BasicInfo_Address] += Environment.NewLine + boi.Property;
                        break;
                    case "admin":
                        if (!bisDict.ContainsKey(ConfigReportResources.BasicInfo_Admin))
                            bisDict.Add(ConfigReportResources.BasicInfo_Admin, "");
                        bisDict[ConfigReportResources.BasicInfo_Admin] += Environment.NewLine + boi.Property;
                        break;
                    case "additional":
                        if (!bisDict.ContainsKey(ConfigReportResources.BasicInfo_Additional))
                            bisDict.Add(ConfigReportResources.BasicInfo_Additional, "");
                        bisDict[ConfigReportResources.BasicInfo_Additional] += Environment.NewLine + boi.Property;
                        break;
                }
            }
            return bisDict;
        }

        /// <summary>
        /// Report task that lists basic users sorted by user name, with columns for name,
        /// description and status. If there are no users, it writes a not-defined text instead.
        /// </summary>
        private static void AddBasicUserReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport report = reportTaskData.Report;

            List<BasicUser> bus = new List<BasicUser>();
            foreach (BasicUser bu in StaticApp.App.VmoClient.ManagementServer.SecuritySection.BasicUsers)
            {
                bus.Add(bu);
            }
            bus.Sort(delegate(BasicUser x, BasicUser y)
            {
                return AlphanumericComparatorFast.CompareStrings((x.UserName), (y.UserName));
            });
            double percentageDone = 0.0;
            // With zero users, the divisor is 1 and the loop does not run, so progress jumps
            // straight to 100 at the end.
            double increment = 100.0 / Math.Max(bus.Count, 1);
            report.AddSection(ConfigReportResources.BasicUserReportSection);
            StandardTable standardTable = new StandardTable();
            standardTable.SetHeaders(new[]
                {
                    ConfigReportResources.NameHeader,
                    ConfigReportResources.DescriptionHeader,
                    ConfigReportResources.StatusHeader
                });
            foreach (BasicUser bu in bus)
            {
                string stringStatus = GetBasicUserStatus(bu.Status);

                // External users are shown through the ExternalSuffix format string wrapped around
                // their user name.
                standardTable.AddRow(bu.IsExternal ? string.Format(CultureInfo.CurrentCulture, AddInResources.ExternalSuffix, bu.UserName) : bu.UserName, bu.Description, stringStatus);

                percentageDone += increment;
                reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
                if (CheckAbortAndSetResult(taskState, abortRequested))
                    return;
            }

            if (standardTable.RowCount > 0)
            {
                report.AddTable(standardTable);
            }
            else
            {
                report.AddText(ConfigReportResources.BasicUsersNotDefined);
            }

            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Turns a basic user status into its display text; any unlisted status falls back to the
        /// enabled text.
        /// </summary>
        private static string GetBasicUserStatus(BasicUserStatus status)
        {
            switch (status)
            {
                case BasicUserStatus.LockedOutByAdmin:
                    return ConfigReportResources.StatusLockedOutByAdmin;
                case BasicUserStatus.LockedOutBySystem:
                    return ConfigReportResources.StatusLockedOutBySystem;
                case BasicUserStatus.Enabled:
                default:
                    return ConfigReportResources.StatusEnabled;
            }
        }

        /// <summary>
        /// Report task that writes the options section as a series of fixed sub-sections followed
        /// by one sub-section per options dialog plugin. Progress and the abort check run after
        /// every step.
        /// </summary>
        private static void AddOptionsReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            ReportTaskData reportTaskData = (ReportTaskData)taskState.TaskData;
            Thread.CurrentThread.CurrentUICulture = reportTaskData.UICulture;
            Thread.CurrentThread.CurrentCulture = reportTaskData.Culture;
            ConfigurationReport report = reportTaskData.Report;
            SystemSettings serverSettings = StaticApp.App.ServerConfigurationManager.ConfigurationManager.SystemSettings;
            // The plugins are found before the increment is computed, because their count is part
            // of the divisor.
            Collection<ToolsOptionsDialogPlugin> optionsDialogPlugins = PlatformConfigReport.FindOptionsDialogPlugins();

            double percentageDone = 0.0;
            // Nine fixed steps plus one per plugin. With 3 plugins, each step adds 100/12 ≈ 8.33,
            // so progress reaches about 75 after the fixed steps. No Max guard is needed because
            // the divisor is at least 9.
            double increment = 100.0 / (9 + optionsDialogPlugins.Count);

            report.AddSection(ConfigReportResources.OptionsReport);

            AddGeneralOptions(report, serverSettings);

            percentageDone += increment;
            reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            AddServerLogOptions(report, serverSettings);

            percentageDone += increment;
            reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            AddMailServerOptions(report, serverSettings);

            percentageDone += increment;
            reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;
            
            AddAviGenerationOptions(report, serverSettings);

            percentageDone += increment;
            reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            AddNetworkOptions(report, serverSettings);

            percentageDone += increment;
            reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            // Bookmark options appear only when that feature is licensed, but the step still
            // advances progress so the totals stay in line with the divisor.
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("Bookmarking"))
                AddBookmarkOptions(report, serverSettings);

            percentageDone += increment;
            reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            AddUserSettingsOptions(report);

            percentageDone += increment;
            reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            AddLoginProviderOptions(report);

            percentageDone += increment;
            reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;

            // Evidence lock options likewise depend on the license while still counting as one of
            // the nine steps.
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("EvidenceLock"))
                AddEvidenceLockOptions(report, serverSettings);

            percentageDone += increment;
            reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
            if (CheckAbortAndSetResult(taskState, abortRequested))
                return;
            // Each plugin adds its own options section through the platform report helper, in the
            // order FindOptionsDialogPlugins returned them.
            foreach (ToolsOptionsDialogPlugin optionsDialogPlugin in optionsDialogPlugins)
            {
                PlatformConfigReport.AddOptionsDialogPlugin(report, optionsDialogPlugin);
                percentageDone += increment;
                reportProgress(taskState.TaskID, Convert.ToInt32(percentageDone, CultureInfo.CurrentCulture));
                if (CheckAbortAndSetResult(taskState, abortRequested))
                    return;
            }

            // Sends a final 100 so the bar completes even when rounding of the summed increments
            // stops just short of it.
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }
    }
}
