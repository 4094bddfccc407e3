/*
 * Builds the license and federated-site sections of the configuration report as task routines,
 * each given a TaskState, a progress callback and an abort check. AddLicenseReport applies the
 * task's cultures to the thread and parses the server's license XML. For a valid license it writes
 * the license code, care details, the automatic activation setting, a license count table, expiry
 * notes, features and per-plugin sections; for any other state it writes one error message. It
 * then adds the management server version. AddFederatedSiteHierarchyReport refreshes the child
 * sites and renders them recursively as nested bullets. Both routines check for abort between
 * stages and set Succeeded only after reaching their end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.ConfigReports;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Integration.Threading;
using VideoOS.Licensing;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;
using VideoOS.Platform.License;
using VideoOS.Utilities.Sorting;
using VideoOS.Vms.Utilities;
using SystemSettings = VideoOS.Common.Integration.Configuration.SystemSettings;
using LicenseInformation = VideoOS.Common.Integration.LicenseInfo.LicenseInformation;
using LicenseState = VideoOS.Common.Integration.LicenseInfo.LicenseState;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// This class represents the user control for the tree based config reports. It is responsible for
    /// reporting all initial state information for the management server. This includes the general licenses
    /// information for the installation, and the structure of the MeltaLio Federated architecture including
    /// information about the parent/child links and current status, as well as specifics about each site.
    /// </summary>
    public partial class UserControlConfigReports : VideoOS.Administration.Client.FrameworkUserControl
    {
        #region Private methods (threads)

        /// <summary>
        /// Task routine for the license section. It runs in stages: parse the license, write either
        /// the full valid-license content or an error message, then write the server version. The
        /// abort check runs after parsing, after the license content and after the version table,
        /// so an abort leaves the report holding only the stages already written.
        /// </summary>
        private static void AddLicenseReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            // TaskData is cast without a check, so the task must have been created with a
            // ReportTaskData instance.
            var taskData = (ReportTaskData)taskState.TaskData;
            // Resource strings and the CurrentCulture and NumberFormatInfo.CurrentInfo formatting
            // used below follow the thread running this task, so both cultures are copied from the
            // task data first.
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;

            // Get references to the main report areas, and add the main header.
            ConfigurationReport report = taskData.Report;
            report.AddSection(ConfigReportResources.LicenseReport);

            // Get the license information from the server.
            const string propertyName = "SmartWall";
            string licenseString = StaticApp.App.ServerManager.GetLicenseInformation();
            // Supplies display names for the two license keys derived from the "SmartWall"
            // property name: the application name and the license code section title.
            var keyToDisplayNameMap = new Dictionary<string, string>
            {
                { LicenseDisplayNameKeys.ApplicationNameKey(propertyName), OemResources.Instance.VideoWall.ApplicationName },
                { LicenseDisplayNameKeys.SLCKey(propertyName), ConfigReportResources.SoftwareLicenseCodeSection }
            };
            // The parsed object drives everything below; its LicenseState selects between the
            // detailed valid-license output and the error message branch.
            var licenseInfo = LicenseInformation.FromXml(licenseString, keyToDisplayNameMap);
            // Progress jumps straight to 99 once the license data is fetched and parsed; 100 is
            // reported only after the final abort check.
            reportProgress(taskState.TaskID, 99);

            // Returns without writing further content when the abort check reports true; the
            // section heading added above stays in the report.
            if (CheckAbortAndSetResult(taskState, abortRequested))
            {
                return;
            }

            // Add to report.
            if (licenseInfo.LicenseState == LicenseState.Valid)
            {
                // The second argument to AddSubsection is true for every subsection added in this
                // file.
                report.AddSubsection(ConfigReportResources.SoftwareLicenseCodeSection, true);
                report.AddText(licenseInfo.Slc);
                // The owner line is written only when owner data exists and the customer name is
                // non-empty; the contact address goes on a new line after the name.
                if (licenseInfo.Owner.HasData)
                {
                    if (!string.IsNullOrEmpty(licenseInfo.Owner.CustomerName))
                    {
                        report.AddText(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.License_Owner, licenseInfo.Owner.CustomerName + Environment.NewLine + licenseInfo.Owner.ContactAddress));
                    }
                }

                // Report care expiry with reference to product name in UI.
                report.AddSubsection(OemResources.Instance.Manager.SupportProgramName, true);
                // The care level line is written even when the owner has no data, because it sits
                // outside the HasData check.
                report.AddText(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.CareInformation_Level, licenseInfo.Owner.CareLevel));
                // The upgrade ID line needs a CareId with at least one non-whitespace character.
                if (!string.IsNullOrWhiteSpace(licenseInfo.Owner.CareId))
                    report.AddText(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.SoftwareUpgrade_ID, OemResources.Instance.Manager.SupportProgramName, licenseInfo.Owner.CareId));

                // Only the Calbevia vendor's license codes carry a premium care expiry; other
                // vendors show the basic support plan date alone.
                if (SLC.GetVendor(licenseInfo.Slc) == SLC.Vendor.Calbevia)
                {
                    // DateTime.MaxValue means no date, so a date line appears only when a real
                    // date is set.
                    if (licenseInfo.Owner.SupportPlanDate != DateTime.MaxValue)
                    {
                        report.AddText(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.CareInformation_ExpirationDate, OemResources.Instance.Manager.SupportProgramLevel1,
                                                        licenseInfo.Owner.SupportPlanDate));                        
                    }

                    // The premium expiry line uses the same MaxValue rule and is reached only for
                    // the vendor value tested above.
                    if (licenseInfo.Owner.CarePremiumExpiryDate != DateTime.MaxValue)
                    {
                        report.AddText(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.CareInformation_ExpirationDate, ConfigReportResources.CareInformation_LevelPremium,
                                                        licenseInfo.Owner.CarePremiumExpiryDate));
                    }
                }
                else
                {
                    // Every other vendor gets at most the basic support plan date.
                    if (licenseInfo.Owner.SupportPlanDate != DateTime.MaxValue)
                    {
                        report.AddText(string.Format(CultureInfo.CurrentCulture, ConfigReportResources.CareInformation_ExpirationDate, OemResources.Instance.Manager.SupportProgramLevel1,
                                                        licenseInfo.Owner.SupportPlanDate));
                    }
                }

                // The automatic activation setting is read from the server's system settings
                // rather than from the license XML.
                SystemSettings systemSetting = StaticApp.App.ServerConfigurationManager.ConfigurationManager.SystemSettings;
                report.AddHeading2(ConfigReportResources.LicenseAutomaticActivation);
                // The heading is always written; the text under it is the enabled or disabled
                // message depending on this flag.
                if (Convert.ToBoolean(systemSetting[VideoOS.Vms.Utilities.SystemSettings.SettingList.EnableAutomaticActivation].ValueAsBool))
                {
                    report.AddText(ConfigReportResources.LicenseAutomaticactivationEnabled);
                }
                else
                {
                    report.AddText(ConfigReportResources.LicenseAutomaticactivationDisabled);
                }

                report.AddSubsection(ConfigReportResources.LicenseInformationSection, true);
                // The table has eight columns. Each AddRow below passes eight strings in header
                // order, with the NA resource for columns that do not apply to that license type.
                var licenseInfoTable = new StandardTable();
                licenseInfoTable.SetHeaders(
                    ConfigReportResources.Type,
                    ConfigReportResources.LicenseInfoTableHeaderTotalActivated,
                    ConfigReportResources.LicenseInfoTableHeaderObtained,
                    ConfigReportResources.LicenseInfoTableHeaderActivatedLicensesUsed,
                    ConfigReportResources.LicenseInfoTableHeaderActivationWithoutChanges,
                    ConfigReportResources.LicenseInfoTableHeaderTemporaryLicensesUsed,
                    ConfigReportResources.LicenseInfoTableHeaderExpiredLicenses,
                    ConfigReportResources.LicenseInfoTableHeaderMissingLicenses);

                var recorderLicenses = licenseInfo.RecorderLicenses;
                // int.MaxValue in Available means unlimited. The recorder row is skipped only when
                // licenses are unlimited and none are missing; for example, Available 5 with
                // Missing 0 still adds the row.
                if (recorderLicenses.Available != int.MaxValue || recorderLicenses.Missing != 0)
                {
                    licenseInfoTable.AddRow(new string[]
                        {
                            ConfigReportResources.LicenseType_Recorder,
                            ConfigReportResources.LicenseInformationNA,
                            recorderLicenses.Available == int.MaxValue ? ConfigReportResources.LicenseInfoTableUnlimitedLicenses : recorderLicenses.Available.ToString(NumberFormatInfo.CurrentInfo),
                            recorderLicenses.Used.ToString(NumberFormatInfo.CurrentInfo),
                            ConfigReportResources.LicenseInformationNA,
                            ConfigReportResources.LicenseInformationNA,
                            ConfigReportResources.LicenseInformationNA,
                            recorderLicenses.Missing.ToString(NumberFormatInfo.CurrentInfo)
                        });
                }

                // hardware or channel licenses
                if (licenseInfo.HardwareLicenses.Available != int.MaxValue ||
                    licenseInfo.HardwareLicenses.Expired != 0 ||
                    licenseInfo.HardwareLicenses.Missing != 0)
                {
                    // Text for the replacement column. With Replaced 3 and TotalReplacementLimit
                    // 10, XOutOfYPattern is formatted with 3 and 10; with an unlimited limit only
                    // "3" is shown.
                    string replacedString = string.Empty;
                    if (licenseInfo.HardwareLicenses.TotalReplacementLimit != int.MaxValue)
                    {
                        replacedString = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.XOutOfYPattern, licenseInfo.HardwareLicenses.Replaced, licenseInfo.HardwareLicenses.TotalReplacementLimit);
                    }
                    else
                    {
                        replacedString = licenseInfo.HardwareLicenses.Replaced.ToString(CultureInfo.CurrentCulture);
                    }

                    // The row label reads as channel licenses when the "ChannelLicensing" feature
                    // is licensed, and as hardware licenses otherwise.
                    string feturename = StaticApp.App.FeatureManager.IsFeatureLicensed("ChannelLicensing") ? ConfigReportResources.LicenseType_Channel : ConfigReportResources.LicenseType_Hardware;
                    licenseInfoTable.AddRow(
                        new string[]
                        {
                            feturename,
                            LicenseCountToDisplayString(licenseInfo.TotalActivated.HardwareCount),
                            AvailableLicensesDisplayString(licenseInfo.HardwareLicenses.Available),
                            licenseInfo.HardwareLicenses.Used.ToString(NumberFormatInfo.CurrentInfo),
                            replacedString,
                            licenseInfo.HardwareLicenses.Temporary.ToString(NumberFormatInfo.CurrentInfo),
                            licenseInfo.HardwareLicenses.Expired.ToString(NumberFormatInfo.CurrentInfo),
                            licenseInfo.HardwareLicenses.Missing.ToString(NumberFormatInfo.CurrentInfo),
                        });
                }

                // Interconnected system license
                if (licenseInfo.Features.Any(f => string.Equals(f.Name, "InterconnectedProducts", StringComparison.Ordinal)))
                {
                    // Interconnected feed rows are added only when a feature named exactly
                    // "InterconnectedProducts" (ordinal comparison) is present.
                    AddICPLicenseInformation(licenseInfo, licenseInfoTable);
                }

                // Plugin license rows need a loaded EnvironmentManager; without one, the table
                // holds only the core rows.
                if (EnvironmentManager.Instance != null)
                {
                    foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
                    {
                        var pluginLicenses = pluginDefinition.PluginLicenseRequest;
                        if (pluginLicenses != null)
                        {
                            foreach (VideoOS.Platform.License.LicenseInformation license in pluginLicenses)
                            {
                                // Null entries and requests that ShouldShowLicenseInfo rejects are
                                // skipped.
                                if (license != null &&
                                    ShouldShowLicenseInfo(license))
                                {
                                    // Counts come from ResolvedLicenseCount, built from the plugin
                                    // id and the request.
                                    var resolvedLicenseCount = new ResolvedLicenseCount(pluginDefinition.Id, license);
                                    // The last column is the shortfall, Used minus Available,
                                    // floored at 0: Used 7 and Available 5 gives 2, Used 3 and
                                    // Available 5 gives 0. When Available has no value, the
                                    // available column shows NA and the shortfall shows "0".
                                    licenseInfoTable.AddRow(
                                        new string[]
                                        {
                                            license.Name,
                                            resolvedLicenseCount.TotalActivated.ToString(NumberFormatInfo.CurrentInfo),
                                            resolvedLicenseCount.Available.HasValue ? resolvedLicenseCount.Available.Value.ToString(NumberFormatInfo.CurrentInfo) : ConfigReportResources.LicenseInformationNA,
                                            resolvedLicenseCount.Activated.ToString(NumberFormatInfo.CurrentInfo),
                                            ConfigReportResources.LicenseInformationNA,
                                            resolvedLicenseCount.Temporary.ToString(NumberFormatInfo.CurrentInfo),
                                            resolvedLicenseCount.Expired.ToString(NumberFormatInfo.CurrentInfo),
                                            resolvedLicenseCount.Available.HasValue ? Math.Max(0, resolvedLicenseCount.Used - resolvedLicenseCount.Available.Value).ToString(NumberFormatInfo.CurrentInfo) : "0"
                                        });
                                }
                            }
                        }
                    }
                }

                // The table is added even when no row passed its condition, leaving only the
                // headers.
                report.AddTable(licenseInfoTable);

                // When an update is required, only that message is written and both expiry notes
                // are suppressed.
                if (licenseInfo.UpdateRequired)
                {
                    report.AddText(ConfigReportResources.InfoMsgUpdateLicenseImmedeately);
                }
                else
                {                    
                    // ToLocalTime().Date shows the expiry as a local calendar day without time;
                    // MaxValue means no expiry and writes nothing.
                    if (licenseInfo.LicenseExpirationDate != DateTime.MaxValue)
                    {
                        string text = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.InfoMsgLicenseExpiresFormat, licenseInfo.LicenseExpirationDate.ToLocalTime().Date);
                        report.AddText(text);
                    }

                    // Same rule for the earliest grace period end among hardware licenses.
                    if (licenseInfo.HardwareLicenses.FirstGraceExpirationDate != DateTime.MaxValue)
                    {
                        string text = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.InfoMsgHardwareLicenseExpiresFormat, licenseInfo.HardwareLicenses.FirstGraceExpirationDate.ToLocalTime().Date);
                        report.AddText(text);
                    }
                }

                // The feature list and the per-plugin sections come after the table and expiry
                // notes, and only for a valid license.
                AddFeaturesToLicenseReport(report, licenseInfo);
                AddDrarivelPluginToLicenseReport(report);
            }
            else
            {
                string message;
                // Maps each non-valid state to one message; any state not listed falls to the
                // unknown-state text.
                switch (licenseInfo.LicenseState)
                {
                    case LicenseState.Expired: message = ConfigReportResources.ErrorMsgLicenseExpired;
                        break;
                    case LicenseState.Invalid:
                        // An invalid license includes the server's error text in the message when
                        // that text is present.
                        if (!string.IsNullOrEmpty(licenseInfo.LicenseErrorMessage))
                        {
                            message = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.ErrorMsgLicenseInvalidErrorNo, licenseInfo.LicenseErrorMessage);
                        }
                        else
                        {
                            message = ConfigReportResources.ErrorMsgLicenseInvalid;
                        }

                        break;
                    case LicenseState.Missing: message = ConfigReportResources.ErrorMsgLicenseMissing;
                        break;
                    case LicenseState.ParseError: message = ConfigReportResources.ErrorMsgLicenseParseError;
                        break;
                    default: message = ConfigReportResources.ErrorMsgUnknownLicenseState;
                        break;
                }

                // The error appears under the same License Information subsection title that the
                // valid branch uses for its table.
                report.AddSubsection(ConfigReportResources.LicenseInformationSection, true);
                report.AddText(message);
            }

            if (CheckAbortAndSetResult(taskState, abortRequested))
            {
                return;
            }

            // Add to report.
            Version managementServerVersion = StaticApp.App.VmoClient.ManagementServer.Version;
            var versionTable = new KeyValueTable();
            // Column widths 1 and 2 give the value column twice the width of the label column.
            versionTable.SetColumnWidths(1, 2);
            versionTable.SuppressTableStyle = true;
            // The raw Version is turned into display text by DialogUtils rather than by
            // Version.ToString.
            versionTable.AddRow(ConfigReportResources.ServerVersion, DialogUtils.ConvertManagementServerVersionToString(managementServerVersion));
            report.AddSubsection(ConfigReportResources.ServerInformation, true);
            report.AddTable(versionTable);

            if (CheckAbortAndSetResult(taskState, abortRequested))
            {
                return;
            }
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// int.MaxValue is the unlimited sentinel and becomes the unlimited resource text; any
        /// other count is formatted with the invariant culture, unlike the
        /// NumberFormatInfo.CurrentInfo columns in the same rows.
        /// </summary>
        private static string AvailableLicensesDisplayString(int available)
        {
            if (available != int.MaxValue)
            {
                return available.ToString(CultureInfo.InvariantCulture);
            }

            return ConfigReportResources.LicenseInfoTableUnlimitedLicenses;
        }

        /// <summary>
        /// Used for the total activated column; it applies the same unlimited sentinel and
        /// invariant formatting as AvailableLicensesDisplayString.
        /// </summary>
        private static string LicenseCountToDisplayString(int count)
        {
            if (count != int.MaxValue)
            {
                return count.ToString(CultureInfo.InvariantCulture);
            }

            return ConfigReportResources.LicenseInfoTableUnlimitedLicenses;
        }

        /// <summary>
        /// Adds Feature section  to report
        /// </summary>
        /// <param name="report">Report object to add data to</param>
        /// <param name="licenseInfo">References to license information object</param>
        private static void AddFeaturesToLicenseReport(ConfigurationReport report, LicenseInformation licenseInfo)
        {
            // One blank space goes between consecutive feature tables but not before the first
            // one.
            bool isFirstSection = true;
            // The subsection heading is written only when at least one visible feature exists, so
            // hidden features never produce an empty heading.
            if (licenseInfo.Features.Any(f => f.Visible))
            {
                report.AddSubsection(ConfigReportResources.InstalledProductsSection, true);
                // Visible features are ordered by display name with AlphanumericComparatorFast,
                // and each feature's parameters are ordered the same way below.
                foreach (var feature in licenseInfo.Features.Where(f => f.Visible).OrderBy(f => f.DisplayName, new AlphanumericComparatorFast()))
                {
                    if (isFirstSection)
                    {
                        isFirstSection = false;
                    }
                    else
                    {
                        report.AddSpace(1);
                    }

                    var table = new KeyValueSectionsTable();
                    table.AddSection(feature.DisplayName);
                    foreach (var parameter in feature.Parameters.OrderBy(p => p.DisplayName, new AlphanumericComparatorFast()))
                    {
                        table.AddRow(parameter.DisplayName, parameter.Value);
                    }

                    report.AddTable(table);

                    // An unlicensed feature gets the activation-required note; a licensed one gets
                    // an expiry date only if it expires. A licensed, non-expiring feature gets no
                    // note.
                    if (!feature.Licensed)
                    {
                        report.AddText(ConfigReportResources.InfoMsgProductActivationRequired);
                    }
                    else if (feature.Expires)
                    {
                        string text = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.InfoMsgFeatureExpiresFormat, feature.ExpiryDate.ToLocalTime().Date);
                        report.AddText(text);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a license section for DRARIVEL dynamic plugins
        /// </summary>
        /// <param name="report"></param>
        private static void AddDrarivelPluginToLicenseReport(ConfigurationReport report)
        {
            if (EnvironmentManager.Instance != null)
            {
                foreach (var pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
                {
                    var licenseRequests = pluginDefinition.PluginLicenseRequest;
                    if (licenseRequests != null)
                    {
                        // Plugins whose requests all fail ShouldShowLicenseInfo get no section at
                        // all.
                        if (licenseRequests.Any(r => ShouldShowLicenseInfo(r)))
                        {
                            // Section title example: a plugin named "Foo" with VersionString "2.1"
                            // gives "Foo v2.1".
                            var sectionName = string.Format(CultureInfo.CurrentCulture, "{0} v{1}", pluginDefinition.Name, pluginDefinition.VersionString);
                            // Looks up each non-null request's license and keeps only
                            // LicenseResponse results with a non-empty SLC, with duplicates
                            // removed.
                            var licenseResponses = licenseRequests
                                .Where(req => req != null)
                                .Select(req => EnvironmentManager.Instance.LicenseManager.GetLicense(req.PluginId, req.LicenseType))
                                .OfType<LicenseResponse>()
                                .Select(req => req.Slc)
                                .Where(slc => !string.IsNullOrEmpty(slc))
                                .Distinct()
                                .ToArray();
                            // Multiple codes are joined with ", "; when none are found, NA is
                            // shown instead.
                            var slcs = licenseResponses.Any() ? string.Join(", ", licenseResponses) : ConfigReportResources.LicenseInformationNA;

                            // Earliest expiry across the plugin's trial-mode requests; non-trial
                            // requests count as MaxValue, so with no trial requests the result is
                            // MaxValue.
                            var licenseExpiration = licenseRequests.Min(req => req.TrialMode ? req.Expire : DateTime.MaxValue);

                            var table = new KeyValueSectionsTable();
                            table.AddSection(sectionName);
                            table.AddRow(ConfigReportResources.SoftwareLicenseCodeSection, slcs);
                            report.AddTable(table);

                            // The expiry line is written only for a real date whose Kind is
                            // Unspecified. Such a date is marked as UTC before conversion to the
                            // local calendar day.
                            if (licenseExpiration != System.DateTime.MaxValue && licenseExpiration.Kind == DateTimeKind.Unspecified)
                            {
                                licenseExpiration = DateTime.SpecifyKind(licenseExpiration, DateTimeKind.Utc);
                                string text = string.Format(CultureInfo.CurrentCulture, ConfigReportResources.InfoMsgFeatureExpiresFormat, licenseExpiration.ToLocalTime().Date);
                                report.AddText(text);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for null. Otherwise a request is shown when any of these holds: it is in
        /// trial mode, its Counter is above 0, it has item identifications, or the license manager
        /// returns a license for its plugin id and type. The expression negates the case where none
        /// of these hold.
        /// </summary>
        private static bool ShouldShowLicenseInfo(VideoOS.Platform.License.LicenseInformation request)
        {
            if (request != null)
            {
                return ((request.TrialMode == false) &&
                    (request.Counter <= 0) &&
                    ((request.ItemIdentifications == null) || (request.ItemIdentifications.Count <= 0)) &&
                    (EnvironmentManager.Instance.LicenseManager.GetLicense(request.PluginId, request.LicenseType) == null)) == false;
            }
            return false;
        }

        /// <summary>
        /// Adds one table row per interconnected feed type. Its total activated column uses the
        /// interconnected camera count for every feed row.
        /// </summary>
        private static void AddICPLicenseInformation(LicenseInformation licenseInfo, StandardTable licenseInfoTable)
        {
            foreach (FeedLicenseInformation feedLicense in licenseInfo.ICPFeedLicenses)
            {
                // && binds tighter than ||, so a row is added when Available is neither unlimited
                // nor 0, or when any licenses are expired, or when any are missing.
                if (feedLicense.Available != int.MaxValue &&
                    feedLicense.Available != 0 ||
                    feedLicense.Expired != 0 ||
                    feedLicense.Missing != 0)
                {
                    // The row label's format string is looked up by the key "Feature_FeedType_"
                    // plus the feed's TypeName in the current UI culture, then formatted with the
                    // interconnected application name.
                    string resourceKey = ConfigReportResources.ResourceManager.GetString("Feature_FeedType_" + feedLicense.TypeName, CultureInfo.CurrentUICulture);
                    string typeName = string.Format(CultureInfo.CurrentCulture, resourceKey, OemResources.Instance.Server.ICPApplicationName);
                    licenseInfoTable.AddRow(
                        new[]
                        {
                            typeName,
                            LicenseCountToDisplayString(licenseInfo.TotalActivated.ICPCameraCount),
                            AvailableLicensesDisplayString(feedLicense.Available),
                            feedLicense.Used.ToString(NumberFormatInfo.CurrentInfo),
                            ConfigReportResources.LicenseInformationNA,
                            feedLicense.Temporary.ToString(NumberFormatInfo.CurrentInfo),
                            feedLicense.Expired.ToString(NumberFormatInfo.CurrentInfo),
                            feedLicense.Missing.ToString(NumberFormatInfo.CurrentInfo),
                        });
                }
            }
        }

        /// <summary>
        /// Task routine that writes the site hierarchy as a bullet tree rooted at this management
        /// server. Like AddLicenseReport, it first applies the task's cultures to the thread.
        /// </summary>
        private static void AddFederatedSiteHierarchyReport(TaskState taskState, ReportProgress reportProgress, AbortRequested abortRequested)
        {
            var taskData = (ReportTaskData)taskState.TaskData;
            Thread.CurrentThread.CurrentUICulture = taskData.UICulture;
            Thread.CurrentThread.CurrentCulture = taskData.Culture;

            // Get references to the main report areas, and add the main header.
            ConfigurationReport report = taskData.Report;
            ManagementServer managementServer = StaticApp.App.VmoClient.ManagementServer;

            // Child sites are refreshed before the walk so the tree is built from the refreshed
            // collection.
            managementServer.ChildSites.Refresh(false);

            BulletCollection list = new BulletCollection();
            Bullet rootBullet = new Bullet(managementServer.Name);
            list.Add(rootBullet);
            // The tree is built completely before the section heading and the bullet collection
            // are added to the report.
            AddSiteBullets(rootBullet, managementServer.ChildSites);
            report.AddSection(ConfigReportResources.FederatedSiteHierarchy);
            report.AddBulletCollection(list);

            // The abort check runs only after the whole hierarchy has been written.
            if (CheckAbortAndSetResult(taskState, abortRequested))
            {
                return;
            }
            reportProgress(taskState.TaskID, 100);
            taskState.ResultStatus = TaskResultStatus.Succeeded;
        }

        /// <summary>
        /// Depth-first recursion: each site becomes a child bullet of its parent, and the recursion
        /// depth equals the depth of the hierarchy. A null collection ends a branch.
        /// </summary>
        private static void AddSiteBullets(Bullet bullet, ChildSiteCollection sites)
        {
            if (sites != null)
            {
                foreach (ChildSite site in sites)
                {
                    Bullet child = new Bullet(site.Name);
                    bullet.Bullets.Add(child);
                    AddSiteBullets(child, site.ChildSites);
                }
            }
        }
        #endregion
    }
}
