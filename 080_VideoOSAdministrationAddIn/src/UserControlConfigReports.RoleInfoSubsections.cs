/*
 * Writes the sections of a configuration report that describe one role: a general info table, its
 * users and groups, its external identity provider claims, its overall security permissions and an
 * Output device permission table. Each Add method writes headings and tables straight into the
 * ConfigurationReport it is given, so the order in which they are called sets the order of
 * sections. Data comes from the VMO client proxies, the static app's server configuration and
 * feature licensing, and the SecurityManager dataset. The device method takes and returns a flag
 * recording whether the Device heading has been written, so that heading appears once however far
 * the flag is passed along.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Security;

using VideoOS.Administration.WpfControls;
using VideoOS.Administration.AddIn.ConfigReports;
using StaticApp = VideoOS.Administration.Client.StaticApp;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlConfigReports : Client.FrameworkUserControl
    {
        /// <summary>
        /// Builds the Output subsection: one dashes row for each device group that has devices,
        /// then one row for each device that yields a row. The heading and table are added only
        /// when at least one row exists. The returned flag is true if it was passed in true or if
        /// this call wrote the Device heading.
        /// </summary>
        private static bool AddDeviceSubsectionToReportOutput(Management.VmoClient.Role role,
            Management.VmoClient.Proxy.SecurityNamespaceInfo[] namespaceInfos, SecurityManager securityManager,
            ConfigurationReport report, bool deviceHeadingAdded)
        {
            List<DeviceGroup> sortedDeviceGroups = GetSortedDeviceGroups(DeviceTypeEnum.Output);
            StandardTable table = new StandardTable { RepeatHeader = true, HeaderAngle = 0 };
            // Picks the Output namespace by id, ignoring case; First throws if the server returned
            // no such namespace. Each returned action supplies a column's width, its header and
            // the action string used to fill that column in each device row.
            List<ConfigReportSecurityAction> actions = ConfigReportSecurityAction.GetSecurityActionConfig(namespaceInfos.First(f => f.NamespaceId.Equals(Management.Common.SecurityNamespaceIdentifier.Output.ToString(), StringComparison.OrdinalIgnoreCase)), ConfigurationDevice.Output, new[] { "GENERIC_READ", "ACTIVATE" });

            // Widths and headers come from the same actions list, so the table has actions.Count
            // columns and every row added below is built to that count.
            table.SetColumnWidths(actions.Select(s => s.Width).ToArray());
            table.SetHeaders(actions.Select(s => s.Header).ToArray());

            List<string[]> allRows = new List<string[]>();

            foreach (DeviceGroup deviceGroup in sortedDeviceGroups)
            {
                // Leaf item types of the Output security attributes, handed to each device row
                // lookup.
                IList<ReportSecurityAttributeItemType> securityAttributeItemTypes = ReportSecurityAttributeItemType.GetAllLeaves(ReportSecurityAttributeItemType.GetSecurityAttributeItemTypes(securityManager, "Output"));
                // The devices are copied into a new list, so sorting with DeviceComparer leaves
                // the order of deviceGroup.Devices untouched.
                List<Device> sortedDevices = new List<Device>();
                sortedDevices.AddRange(deviceGroup.Devices);
                sortedDevices.Sort(new DeviceComparer());
                // Groups with no devices get no dashes row. A group whose devices are all disabled
                // or have nothing allowed still gets its dashes row, so a table of dashes rows
                // alone is possible and still counts as rows below.
                if (sortedDevices.Count > 0)
                {
                    // The group name plus actions.Count - 1 dashes fills exactly one row of
                    // actions.Count cells; with 4 actions this gives name, -, -, -.
                    allRows.Add(GetDashesRow(deviceGroup.Name, actions.Count - 1));
                    foreach (Device device in sortedDevices)
                    {
                        string[] tableStrings = GetDeviceTableStrings(
                            actions.Select(s => s.BuildInDeviceSecurity).ToList(),
                            device, role.Id, securityManager, securityAttributeItemTypes);
                        // Null means the device is disabled or none of its actions is allowed, and
                        // such devices are left out of the table.
                        if (tableStrings != null)
                        {
                            allRows.Add(tableStrings);
                        }
                    }
                }
            }

            if (allRows.Count > 0)
            {
                foreach (string[] values in allRows)
                {
                    table.AddRow(values);
                }
            }

            // The heading pair is written here rather than up front so that a role with no Output
            // rows produces no empty Output section.
            if (table.RowCount > 0)
            {
                if (!deviceHeadingAdded)
                {
                    report.AddHeading1(ConfigReportResources.Device);
                    deviceHeadingAdded = true;
                }
                report.AddHeading2(ConfigReportResources.Output);
                report.AddTable(table);
            }

            return deviceHeadingAdded;
        }

        /// <summary>
        /// Basic roles get no overall security section. For any other role, every namespace the
        /// server returns is checked, and those whose Name is in OverallSecurity or whose
        /// NamespaceId is a key of the DRARIVELAdminRights icon dictionary each get a second-level
        /// heading and a permission table.
        /// </summary>
        private static void AddOverallSecuritySubsectionToReport(Management.VmoClient.Role role, ConfigurationReport report)
        {
            if (role.RoleType == Management.Common.RoleType.Basic)
            {
                return;
            }

            report.AddHeading1(ConfigReportResources.OverallSecurity);
            Management.VmoClient.Proxy.SecurityProxy securityClient = StaticApp.App.VmoClient.ServerConnection.GetClientProxy<Management.VmoClient.Proxy.SecurityProxy>();
            SecurityInfoResourceRepository repository = new SecurityInfoResourceRepository(DRARIVELAdminRights.GetDrarivelResources());
            Management.VmoClient.Proxy.SecurityNamespaceInfo[] infos = securityClient.QuerySecurityNamespaces(string.Empty);
            List<string> drarivelNamespaces = DRARIVELAdminRights.GetDrarivelIcons().Keys.ToList();

            foreach (Management.VmoClient.Proxy.SecurityNamespaceInfo info in infos)
            {
                if (OverallSecurity.Contains(info.Name) || drarivelNamespaces.Contains(info.NamespaceId))
                {
                    // The heading text is the SecurityGroup format filled with the namespace's
                    // display name from the repository built on the DRARIVELAdminRights resources.
                    report.AddHeading2(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SecurityGroup, repository.LookupNamespaceDisplayName(info)));
                    AddAccessControlEntries(role, report, securityClient, info);
                }
            }
        }

        /// <summary>
        /// Lists each action of the namespace with the role's permission for it, read from the
        /// entries at path "/" for the role's id. An action with no matching entry is shown as not
        /// allowed. Several matching entries give several rows for the same action, for example one
        /// allowed row and one denied row.
        /// </summary>
        private static void AddAccessControlEntries(Management.VmoClient.Role role, ConfigurationReport report, Management.VmoClient.Proxy.SecurityProxy securityClient, Management.VmoClient.Proxy.SecurityNamespaceInfo info)
        {
            IEnumerable<Management.Client.Proxy.AccessControlEntry> entries = securityClient.QueryPermissions(info.NamespaceId, "/", role.Id.ToString());
            KeyValueTable table = new KeyValueTable();
            table.SetColumnWidths(2, 3);

            if (info.Name.Equals("RecordingServer", StringComparison.OrdinalIgnoreCase) ||
                info.Name.Equals("Hardware", StringComparison.OrdinalIgnoreCase) ||
                info.Name.Equals("LogServer", StringComparison.OrdinalIgnoreCase) ||
                info.Name.Equals("SaveSearch", StringComparison.OrdinalIgnoreCase) ||
                info.Name.Equals("MetadataSearch", StringComparison.OrdinalIgnoreCase))
            {
                // Drops GENERIC_READ, compared case-sensitively, from the actions of these five
                // namespaces. This reassigns info.Actions on the object passed in, so the change
                // stays visible to any later user of that same namespace info.
                info.Actions = info.Actions.Where(f => !f.Name.Equals("GENERIC_READ")).ToArray();
            }

            foreach (Management.VmoClient.Proxy.ActionDefinition action in info.Actions)
            {
                string actionName = SecurityInfoResourceRepository.LookupActionDefinitionDisplayName(action);
                // Entries are matched to the role's id, ignoring case, and to the action name. The
                // query is lazy, so Count() and the foreach below each enumerate entries again.
                var result = entries.Where(x =>
                    x.Sid.Equals(role.Id.ToString(), StringComparison.OrdinalIgnoreCase) &&
                    x.ActionId.Equals(action.Name, StringComparison.OrdinalIgnoreCase));

                if (result != null)
                {
                    if (result.Count() > 0)
                    {
                        foreach (var r in result)
                        {
                            if (r.AccessDeny)
                            {
                                table.AddRow(actionName, ConfigReports.PermissionControlResources.ResourceManager.GetString("PERMISSION_DENIED", CultureInfo.CurrentUICulture));
                            }
                            else
                            {
                                table.AddRow(actionName, ConfigReports.PermissionControlResources.ResourceManager.GetString("PERMISSION_ALLOWED", CultureInfo.CurrentUICulture));
                            }
                        }
                    }
                    else
                    {
                        // Show that not allowed
                        table.AddRow(actionName, ConfigReports.PermissionControlResources.ResourceManager.GetString("PERMISSION_NOT_ALLOWED", CultureInfo.CurrentUICulture));
                    }
                }
            }

            report.AddTable(table);
        }

        /// <summary>
        /// Lists the role's members alphabetically by display name in a two-column table, and
        /// writes nothing when there are none. Null and invalid identities are skipped.
        /// SortedList.Add throws ArgumentException if two members produce the same display name.
        /// </summary>
        private static void AddUsersAndGroupsSubsectionToReport(Management.VmoClient.Role role, ConfigurationReport report)
        {
            Management.Common.Identity[] originalIdentites = role.EnumMembers(Management.Common.QueryMembership.None, false);
            SortedList<string, string> identities = new SortedList<string, string>();
            if (originalIdentites != null)
            {
                foreach (Management.Common.Identity identity in originalIdentites)
                {
                    if (identity is null || identity.Type == Management.Common.IdentityType.InvalidIdentity)
                    {
                        continue;
                    }

                    // Identities that are not basic users are shown as Domain\AccountName with the
                    // identity's own description.
                    if (identity.Type != Management.Common.IdentityType.BasicUser)
                    {
                        identities.Add($"{identity.Domain}\\{identity.AccountName}", identity.Description);
                        continue;
                    }

                    // For basic users, the stored basic user supplies the name and description.
                    // External ones have their name put through the ExternalSuffix format. If no
                    // basic user is found, the identity's account name and description are used
                    // instead.
                    Management.VmoClient.BasicUser basicUser = GetBasicUser(identity);
                    identities.Add(basicUser?.IsExternal == true ? string.Format(CultureInfo.CurrentCulture, Administration.AddIn.Properties.AddInResources.ExternalSuffix, basicUser.UserName) : (basicUser?.UserName ?? identity.AccountName), basicUser?.Description ?? identity.Description);
                }
            }

            if (identities.Count > 0)
            {
                StandardTable table = new StandardTable();
                table.SetColumnWidths(2, 3);
                table.SetHeaders(ConfigReportResources.NameHeader, ConfigReportResources.DescriptionHeader);

                report.AddHeading1(ConfigReportResources.UsersAndGroups);

                foreach (KeyValuePair<string, string> identity in identities)
                {
                    table.AddRow(identity.Key, identity.Value);
                }

                report.AddTable(table);
            }
        }

        /// <summary>
        /// Matches on Sid, ignoring case. It returns null when no basic user matches and throws
        /// when more than one does.
        /// </summary>
        private static Management.VmoClient.BasicUser GetBasicUser(Management.Common.Identity identity)
        {
            return Client.StaticApp.App.VmoClient.ManagementServer.SecuritySection.BasicUsers.SingleOrDefault(u => u.Sid.Equals(identity.Sid, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Joins the role's claims to the claims registered by all login providers, matching name
        /// and provider id exactly (ordinal). The rows are sorted by provider name and then by
        /// claim name.
        /// </summary>
        private static void AddExternalIdpSubsectionToReport(Management.VmoClient.Role role, ConfigurationReport report)
        {
            Management.VmoClient.Claim[] roleClaims = role.EnumClaims();
            Management.VmoClient.RegisteredClaim[] registeredClaims = Client.StaticApp.App.VmoClient.ManagementServer.SecuritySection.LoginProviders.SelectMany(l => l.Claims).ToArray();
            // A claim with no registered match shows "?" as its provider and its raw name instead
            // of a display name. The query is lazy, so Any() and the foreach each evaluate it.
            var enrichedClaims = roleClaims
                .Select(c => new
                {
                    Claim = c,
                    Info = registeredClaims.FirstOrDefault(ci => string.Equals(ci.Name, c.Name, StringComparison.Ordinal) && string.Equals(ci.LoginProviderId, c.LoginProviderId, StringComparison.Ordinal))
                })
                .Select(c => new { ProviderName = c.Info?.LoginProvider?.Name ?? "?", ClaimName = c.Info?.DisplayName ?? c.Claim.Name, ClaimValue = c.Claim.Value })
                .OrderBy(c => c.ProviderName)
                .ThenBy(c => c.ClaimName);

            if (enrichedClaims.Any())
            {
                StandardTable table = new StandardTable();
                table.SetColumnWidths(2, 2, 3);
                table.SetHeaders(ConfigReportResources.ExternalIdpHeader, ConfigReportResources.ClaimNameHeader, ConfigReportResources.ClaimValueHeader);

                report.AddHeading1(ConfigReportResources.ClaimsTableHeader);

                foreach (var roleClaim in enrichedClaims)
                {
                    table.AddRow(roleClaim.ProviderName, roleClaim.ClaimName, roleClaim.ClaimValue);
                }

                report.AddTable(table);
            }
        }

        /// <summary>
        /// Builds the Info key/value table of the role. Name and description are always included;
        /// each later row depends on a licensed feature, and some also need the role to be other
        /// than Basic. The checkbox rows are appended last, just before the table is added to the
        /// report.
        /// </summary>
        private static void AddRoleInfoSubsectionToReport(Management.VmoClient.Role role, ConfigurationReport report, ClientRetentionOptionRoleRelationCollection retentionOptionRelation, SecurityManager securityManager)
        {
            report.AddHeading1(ConfigReportResources.Info);
            KeyValueTable roleInfo = new KeyValueTable();
            roleInfo.SetColumnWidths(2, 3);

            roleInfo.AddRow(ConfigReportResources.NameProperty, role.Name);

            roleInfo.AddRow(ConfigReportResources.DescriptionProperty, role.Description);

            if (role.RoleType != Management.Common.RoleType.Basic && StaticApp.App.FeatureManager.IsFeatureLicensed("ManagementClientProfiles"))
            {
                roleInfo.AddRow(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.UIProfile, OemResources.Instance.Manager.ApplicationNameShort), Administration.Controls.UIProfileTree.GetProfileName(role.AttachedManagementClientProfile));
            }

            if (StaticApp.App.FeatureManager.IsFeatureLicensed("SmartClientProfiles"))
            {
                roleInfo.AddRow(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SmartClientProfile, OemResources.Instance.SmartClient.ClientName), Administration.Controls.ClientProfileTree.GetProfileName(role.AttachedSmartClientProfile));
            }

            if (StaticApp.App.FeatureManager.IsFeatureLicensed("EvidenceLock"))
            {
                // Retention options are deserialized from the system setting's XML string. A role
                // with an entry in retentionOptionRelation gets the option whose Id string matches
                // that entry, ignoring case; any other role gets the default option. Single throws
                // if no option, or more than one, matches.
                RetentionOptionsXmlFormatter options = RetentionOptionsXmlManager.Deserialize((string)StaticApp.App.ServerConfigurationManager.ConfigurationManager.SystemSettings[VideoOS.Vms.Utilities.SystemSettings.SettingList.RetentionOptions].Value);
                RetentionTimeOption option = retentionOptionRelation.Contains(role.Id)
                                                    ? options.RetentionOptions.Single(i => string.Compare(i.Id.ToString(), retentionOptionRelation[role.Id].IdRetentionOption, StringComparison.OrdinalIgnoreCase) == 0)
                                                    : options.RetentionOptions.Single(i => i.Default);

                roleInfo.AddRow(string.Format(CultureInfo.CurrentCulture, "{0}:", ConfigReportResources.OptionsEvidenceLock), option.Name);
            }

            if (role.RoleType != Management.Common.RoleType.Basic &&
                StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
            {
                roleInfo.AddRow(ConfigReportResources.DefaultTimeProfile, ReportTimeProfileSecurity.GetDefaultTimeProfileName(role.Id, securityManager));
            }

            // The Smart Client login row is driven by the role's APPLICATIONACCESSCLIENTLOGIN
            // permission row. No permission row, or a null time profile, shows Always. A true
            // IsDefaultTimeProfile shows the default indicator. Otherwise the time profile with
            // the stored id is named, and no row is added if no profile has that id.
            if (role.RoleType != Management.Common.RoleType.Basic &&
                StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights"))
            {
                SecurityDataSet.SecurityPermissionsRow clientLogin = securityManager.DataSet.SecurityPermissions.FindByIDRoleSecurityAttributeID(role.Id.ToString(), "APPLICATIONACCESSCLIENTLOGIN");
                if (clientLogin != null)
                {
                    if ((bool)clientLogin["IsDefaultTimeProfile"])
                    {
                        roleInfo.AddRow(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SmartClientLoginWithinProfile, OemResources.Instance.SmartClient.ClientName), ConfigReportResources.DefaultTimeProfileIndicator);
                    }
                    else if (clientLogin.IsIDTimeProfileNull()) //Always
                    {
                        roleInfo.AddRow(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SmartClientLoginWithinProfile, OemResources.Instance.SmartClient.ClientName), ConfigReportResources.AlwaysTimeProfile);
                    }
                    else  //Selected custom time profile
                    {
                        // The Guid constructor throws FormatException if the stored string is not
                        // a GUID.
                        Guid timeProfile = new Guid((string)clientLogin["IDTimeProfile"]);
                        foreach (Management.VmoClient.TimeProfile timeProfileDisplay in StaticApp.App.VmoClient.ManagementServer.TimeProfiles)
                        {
                            if (timeProfileDisplay.Id.Equals(timeProfile))
                            {
                                roleInfo.AddRow(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SmartClientLoginWithinProfile, OemResources.Instance.SmartClient.ClientName), timeProfileDisplay.Name);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    roleInfo.AddRow(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SmartClientLoginWithinProfile, OemResources.Instance.SmartClient.ClientName), ConfigReportResources.AlwaysTimeProfile);
                }
            }

            AddCheckboxInfoToReport(role, roleInfo);
            report.AddTable(roleInfo);
        }

        /// <summary>
        /// Adds yes/no rows to the info table. The dual authorization row needs both a non-Basic
        /// role and the DualAuthorization license. The anonymous PTZ row needs only the ExtendedPtz
        /// license, for any role type.
        /// </summary>
        private static void AddCheckboxInfoToReport(Management.VmoClient.Role role, KeyValueTable roleInfoTable)
        {
            // Dual authorization required
            if (role.RoleType != Management.Common.RoleType.Basic
                && StaticApp.App.FeatureManager.IsFeatureLicensed("DualAuthorization"))
            {
                roleInfoTable.AddRow(ConfigReportResources.RequiresDualAuthorization, role.DualAuthorizationRequired ? ConfigReportResources.Yes : ConfigReportResources.No);
            }

            //Allow PTZ reserved at user "Anonymous"
            if (StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPtz"))
            {
                roleInfoTable.AddRow(ConfigReportResources.ShowPtzSessionUserAsAnonomous, role.ShowPtzReservedNameAsAnonymous ? ConfigReportResources.Yes : ConfigReportResources.No);
            }
        }

        /// <summary>
        /// Returns the name followed by lenth dashes, for example ("Group A", 2) gives ["Group A",
        /// "-", "-"]. Zero or a negative lenth gives the name alone.
        /// </summary>
        private static string[] GetDashesRow(string name, int lenth)
        {
            List<string> strLst = new List<string>();
            strLst.Add(name);
            for (int i = 0; i < lenth; i++)
            {
                strLst.Add("-");
            }
            return strLst.ToArray();
        }

        /// <summary>
        /// Passes each user-controlled device group, with the type string for deviceType, to
        /// AddDeviceGroupToList, which adds to sortedDeviceGroups. The result is then sorted by
        /// comparing the strings GetPath returns with AlphanumericComparatorFast.CompareStrings.
        /// </summary>
        private static List<DeviceGroup> GetSortedDeviceGroups(DeviceTypeEnum deviceType)
        {
            List<DeviceGroup> sortedDeviceGroups = new List<DeviceGroup>();

            foreach (DeviceGroup dg in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceGroups)
            {
                if (dg.IsUserControlled)
                {
                    AddDeviceGroupToList(dg, RegisteredDeviceType.GetDeviceTypeString(deviceType), sortedDeviceGroups);
                }
            }

            sortedDeviceGroups.Sort(delegate(DeviceGroup dg1, DeviceGroup dg2)
            { return VideoOS.Utilities.Sorting.AlphanumericComparatorFast.CompareStrings(GetPath(dg1), GetPath(dg2)); });

            return sortedDeviceGroups;
        }

        /// <summary>
        /// Builds one table row: the device name followed by one cell for each non-empty action
        /// string, so an empty entry in the list adds no cell. It returns null for a disabled
        /// device or when none of the listed actions is allowed. The indexer on attributes throws
        /// KeyNotFoundException for an action it does not hold.
        /// </summary>
        private static string[] GetDeviceTableStrings(List<string> buildInSecurityActions, Device device, Guid roleId, SecurityManager securityManager, IEnumerable<ReportSecurityAttributeItemType> secItemTypes)
        {
            if (!device.Enabled)
            {
                return null;
            }

            Dictionary<string, ReportSecurityAttributeItem> attributes = ReportDeviceSecurity.GetSecurityAttributes(device, roleId, securityManager, secItemTypes);

            List<string> row = new List<string>();
            row.Add(device.Name);

            bool deviceElementAdded = false;
            bool firstRecordedAction = true;
            foreach (string buildInAction in buildInSecurityActions)
            {
                if (!string.IsNullOrEmpty(buildInAction))
                {
                    if (attributes[buildInAction].Allow) deviceElementAdded = true;

                    string actionValue = string.Empty;
                    // With TimeControlledAccessRights licensed, live actions show the time profile
                    // name; without it they show the allowed flag as text.
                    if (IsLiveAction(buildInAction))
                    {
                        actionValue = StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights") ? attributes[buildInAction].TimeProfileName : GetBoolString(attributes[buildInAction].Allow);
                    }
                    else if (IsRecordedAction(buildInAction))
                    {
                        // Only the first recorded action in the list shows LimitPeriod, whatever
                        // its kind; later recorded actions are treated like live ones. For
                        // example, with DEVICERECORDEDBROWSE followed by DEVICEMICRECORDEDBROWSE,
                        // the first cell gets LimitPeriod and the second gets the time profile or
                        // the allowed flag.
                        if (!firstRecordedAction)
                        {
                            actionValue = StaticApp.App.FeatureManager.IsFeatureLicensed("TimeControlledAccessRights") ? attributes[buildInAction].TimeProfileName : GetBoolString(attributes[buildInAction].Allow);
                        }
                        else
                        {
                            firstRecordedAction = false;
                            actionValue = attributes[buildInAction].LimitPeriod;
                        }
                    }
                    else
                    {
                        actionValue = GetBoolString(attributes[buildInAction].Allow);
                    }
                    row.Add(actionValue);
                }
            }

            return deviceElementAdded == true ? row.ToArray() : null;
        }

        /// <summary>
        /// Exact, case-sensitive match against the four recorded browse action names.
        /// </summary>
        private static bool IsRecordedAction(string action)
        {
            return action.Equals("DEVICERECORDEDBROWSE") ||
                   action.Equals("DEVICEMICRECORDEDBROWSE") ||
                   action.Equals("DEVICESPEAKERRECORDEDBROWSE") ||
                   action.Equals("DEVICEMETADATARECORDEDBROWSE");
        }

        /// <summary>
        /// Exact, case-sensitive match against the four live view action names.
        /// </summary>
        private static bool IsLiveAction(string action)
        {
            return action.Equals("DEVICELIVEVIEW") ||
                   action.Equals("DEVICEMICLIVEVIEW") ||
                   action.Equals("DEVICESPEAKERLIVEVIEW") ||
                   action.Equals("DEVICEMETADATALIVEVIEW");
        }
    }
}
