/*
 * Defines the General-tab and Investigations schemas, plus the helpers that the settings schemas
 * here rely on. CheckboxMapper turns a stored "True" into the localized Enabled text and any other
 * value into Disabled. GetTrimmedText looks up a control's designer Text by control name, and
 * AuditLogTrim strips trailing colons and spaces from a label. Both schemas build their
 * SingleProperties list once in the constructor and leave the id-group and array sequences empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;

using VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Mappings;
using VideoOS.Mobile.Management;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.DrarivelSettings
{
    /// <summary>
    /// Contains all the settings from the General tab inside the advanced configuration, 
    /// represented as a list of Mapping that is used by the auditlog. 
    /// </summary>
    public class GeneralSettings : IPropertiesSchema
    {
        /// <summary>
        /// No grouped or repeated settings exist on this tab, so this and ArrayProperties are
        /// always empty.
        /// </summary>
        public IEnumerable<IdGroupMapping> IdGroupProperties => Enumerable.Empty<IdGroupMapping>();

        public IEnumerable<ArrayMapping> ArrayProperties => Enumerable.Empty<ArrayMapping>();

        public IEnumerable<Mapping> SingleProperties { get; }

        public GeneralSettings()
        {
            // Resource names are control names on MobileUserControl. The WebClient and
            // AllCamerasView labels below are taken from static text on MobileUserControl instead
            // of from these resources.
            var rm = new ComponentResourceManager(typeof(MobileUserControl));

            // The name entry has no transform. The description entry swaps the unset sentinel for
            // placeholder text.
            SingleProperties = new List<Mapping>()
            {
                new Mapping(
                label: rm.GetTrimmedText("labelName"),
                optionName: "MobileName"),

                new Mapping(
                label: rm.GetTrimmedText("labelDescription"),
                optionName: "Description",
                valueTransform: (_, __, value) =>
                {
                    // The comparison is string-based, so it only matches when the stored value has
                    // exactly the same text as the sentinel's ToString().
                    if (value == Management.Definitions.UnsetValue.ToString())
                    {
                        // Shows the localized placeholder prompt instead of the raw sentinel.
                        return Resources.MobileUserControl_InitDefaultValues_PutMobileServerDescriptionHere;
                    }
                    // Any other value, including an empty string, is passed through unchanged.
                    return value;
                }),

                new Mapping(
                label: MobileUserControl.CheckboxWebClientText,
                optionName: "WebClient",
                valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                label: MobileUserControl.CheckboxAllCamerasViewText,
                optionName: "AllCamerasView",
                valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                label: rm.GetTrimmedText("checkBoxOutputsAndEvents"),
                optionName: "OutputsAndEvents",
                valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                label: rm.GetTrimmedText("checkBoxIncomingAudio"),
                optionName: "Audio",
                valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                label: rm.GetTrimmedText("checkBoxPushToTalk"),
                optionName: "IncomingAudio",
                valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                label: rm.GetTrimmedText("checkBoxDisableAdminLogin"),
                optionName: "DenyAdminLogin",
                valueTransform: MobileParamMappers.CheckboxMapper),

                new Mapping(
                label: rm.GetTrimmedText("cbBookmarks"),
                optionName: "Bookmarks",
                valueTransform: MobileParamMappers.CheckboxMapper),
            };

        }
    }
    /// <summary>
    /// Describes the investigation export settings. Labels come from
    /// InvestigationsControlsResources, and each one is trimmed with AuditLogTrim. The
    /// database-export label is first formatted with the OEM brand name and only then trimmed.
    /// </summary>
    internal class InvestigationsSettings : IPropertiesSchema
    {
        public IEnumerable<ArrayMapping> ArrayProperties => Enumerable.Empty<ArrayMapping>();

        /// <summary>
        /// Assigned only in the constructor; id-group and array sequences stay empty.
        /// </summary>
        public IEnumerable<Mapping> SingleProperties { get; }
        public IEnumerable<IdGroupMapping> IdGroupProperties => Enumerable.Empty<IdGroupMapping>();

        public InvestigationsSettings()
        {
            // The size-limit and retention values get a unit appended after a space, so "500"
            // becomes "500 " plus the megabyte text and "30" becomes "30 " plus the days text. The
            // unit strings themselves are not trimmed. The codec and bitrate entries are given no
            // transform.
            SingleProperties = new List<Mapping>()
            {
                new Mapping(
                    label: InvestigationsControlsResources.CheckBoxInvestigationEnabledText.AuditLogTrim(),
                    optionName: "ExportsEnabled",
                    valueTransform: MobileParamMappers.CheckboxMapper
                ),
                new Mapping(
                    label: InvestigationsControlsResources.CheckBoxViewOtherUsersInvestigationsText.AuditLogTrim(),
                    optionName: "ExportsViewOtherUsers",
                    valueTransform: MobileParamMappers.CheckboxMapper
                ),
                new Mapping(
                    label: InvestigationsControlsResources.CheckBoxLimitSizeInvestigationsFolderText.AuditLogTrim(),
                    optionName: "ExportsLimitSizeEnabled",
                    valueTransform: MobileParamMappers.CheckboxMapper
                ),
                new Mapping(
                    label: InvestigationsControlsResources.InvestigationsFolderSizeLimit.AuditLogTrim(),
                    optionName: "ExportsLimitSizeMbValue",
                    valueTransform:
                    (_, __, value) => $"{value} {InvestigationsControlsResources.TextBlockMegabyteText}"
                ),
                new Mapping(
                    label: InvestigationsControlsResources.CheckBoxRetentionTimeText.AuditLogTrim(),
                    optionName: "ExportsRetentionPolicyEnabled",
                    valueTransform: MobileParamMappers.CheckboxMapper
                ),
                new Mapping(
                    label: InvestigationsControlsResources.TextBlockRetentionTimeText.AuditLogTrim(),
                    optionName: "ExportsRetentionTime",
                    valueTransform: (_, __, value) => $"{value} { InvestigationsControlsResources.TextBlockDaysText }"
                ),
                new Mapping(
                    label: InvestigationsControlsResources.CheckBoxAviFormatText.AuditLogTrim(),
                    optionName: "ExportsEnableAvi",
                    valueTransform: MobileParamMappers.CheckboxMapper
                ),
                new Mapping(
                    label: InvestigationsControlsResources.CheckBoxIncludeTimestampsText.AuditLogTrim(),
                    optionName: "ExportsIncludeTimestamps",
                    valueTransform: MobileParamMappers.CheckboxMapper
                ),
                new Mapping(
                    label: InvestigationsControlsResources.TextBlockAviCodecText.AuditLogTrim(),
                    optionName: "ExportsAviCodec"
                ),
                new Mapping(
                    label: InvestigationsControlsResources.TextBlockBitrateText.AuditLogTrim(),
                    optionName: "ExportsAviBitrate"
                ),
                new Mapping(
                    label: string.Format(InvestigationsControlsResources.CheckBoxBrandNameFormatText, OemResources.Instance.BrandNameDatabaseExportFormat).AuditLogTrim(),
                    optionName: "ExportsEnableDb",
                    valueTransform: MobileParamMappers.CheckboxMapper
                ),
                new Mapping(
                    label: InvestigationsControlsResources.CheckBoxMkvFormatText.AuditLogTrim(),
                    optionName: "ExportsEnableMkv",
                    valueTransform: MobileParamMappers.CheckboxMapper
                ),
            };

        }
    }

    /// <summary>
    /// Value transforms that are shared by the checkbox-style options of the schemas in this
    /// namespace.
    /// </summary>
    internal static class MobileParamMappers
    {
        /// <summary>
        /// The parameters follow the valueTransform shape of dictionary, int and value, and only
        /// the value is used. The match is exact and case-sensitive against bool.TrueString: "True"
        /// gives Enabled, while "true", "False", an empty string or null all give Disabled.
        /// </summary>
        public static string CheckboxMapper(Dictionary<string, string> c, int __, string value)
        {
            return value == bool.TrueString
                ? Properties.Resources.CommonString_Enabled
                : Properties.Resources.CommonString_Disabled;
        }
    }

    /// <summary>
    /// Helper method for more easily extracting text from a ResourceManager instance.
    /// This is convenient for getting strings with the same names as controls 
    /// that already exists and have their text defined inside designer code. 
    /// </summary>
    internal static class ResourceManagerExtensions
    {
        /// <summary>
        /// Designer resources store a control's caption under "&lt;controlName&gt;.Text", so
        /// "labelName" is looked up as "labelName.Text". GetString returns null for a missing key,
        /// and calling TrimEnd on that null then throws NullReferenceException.
        /// </summary>
        public static string GetTrimmedText(this ResourceManager rm, string controlName)
        {
            return rm.GetString(controlName + ".Text").AuditLogTrim();
        }

        /// <summary>
        /// Removes any run of trailing colons and spaces, so "Port: " becomes "Port" and "Name::"
        /// becomes "Name". Leading characters and inner colons are kept.
        /// </summary>
        public static string AuditLogTrim(this string str)
        {
            return str.TrimEnd(':', ' ');
        }
    }
}
