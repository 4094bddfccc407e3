/*
 * Fills an HTML report template with one incident's details, extended properties, comments, camera
 * sequences, calls and activity log, then shows the result in an embedded web browser.
 * SetIncidentForReport resolves the data-access layer and manager options, replaces every {{...}}
 * placeholder, builds each list from its own row template, loads the page and writes a
 * report-created activity-log entry. The browser's navigating and load-completed handlers toggle a
 * loaded flag, and the print command is enabled only while that flag is true. Printing runs a
 * script in the page and logs a second entry, and two checkbox handlers rebuild the stored
 * incident with user names masked or shown. The host learns of Close and Print choices through the
 * MyActionChosen event.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentActivityLog;
using VideoOS.IM.Common.GlobalDefinitions.Configuration;
using VideoOS.IM.Common.GlobalDefinitions.Localization;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Common;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.CommonCode.Converters;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentReport
{
    /// <summary>
    /// Interaction logic for UserControl_Report_IncidentDetail.xaml
    /// </summary>
    public partial class UserControl_Report_IncidentDetail : INotifyPropertyChanged
    {
        /// <summary>
        /// The incident last passed to SetIncidentForReport. The user-name checkboxes re-render
        /// from it, and CreateActivityLog copies its id and user fields from it. It is null until a
        /// report is set, and while it is null the checkbox re-render returns at once.
        /// </summary>
        private DtoIncident _currentIncident;
        /// <summary>
        /// Set false when the browser starts navigating and true when loading completes.
        /// CanPrintReport returns it, so printing is offered only for a fully loaded page.
        /// </summary>
        private bool _isReportLoaded;
        /// <summary>
        /// Backing field for ManagerOptions. The setter compares against it so that PropertyChanged
        /// is raised only on a real change.
        /// </summary>
        private ManagerOptions _managerOptions;

        /// <summary>
        /// Signature of MyActionChosen. The single argument tells the host which of the MyActions
        /// the user chose.
        /// </summary>
        public delegate void MyActionChosenEventHandler(MyActions inMyAction);
        public event MyActionChosenEventHandler MyActionChosen;
        /// <summary>
        /// Close is raised by CloseCommand. Print is raised by PrintReport just before the page's
        /// print script runs.
        /// </summary>
        public enum MyActions
        {
            Close,
            Print
        }

        /// <summary>
        /// Raises MyActionChosen to every subscriber. With no subscriber, the null-conditional call
        /// makes this a no-op.
        /// </summary>
        public void NotifyMyActionChosen(MyActions inMyAction)
        {
            var handler = MyActionChosen;
            handler?.Invoke(inMyAction);
        }

        /// <summary>
        /// Reassigned from GlobalWpfControlsDALInstanceSelector on every SetIncidentForReport call.
        /// It stays null when no selector is registered or the selector returns null, and then both
        /// activity-log writes are skipped.
        /// </summary>
        public ADtoDAL dtoDAL { get; set; }

        /// <summary>
        /// Set this property to make UCs non web dependent.
        /// </summary>
        public ManagerOptions ManagerOptions
        {
            get => _managerOptions;
            set
            {
                // Uses != so that setting the same value again raises no PropertyChanged.
                if (_managerOptions != value)
                {
                    _managerOptions = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public UserControl_Report_IncidentDetail()
        {
            // The command properties are get-only, so they can only be assigned in the
            // constructor. They are created before InitializeComponent so they already exist when
            // the markup is loaded. CanPrintReport keeps printing disabled until _isReportLoaded
            // is true.
            PrintReportCommand = new DelegateCommand(PrintReport, CanPrintReport);
            CloseCommand = new DelegateCommand(Close);
            InitializeComponent();
        }

        /// <summary>
        /// Builds the whole report as one HTML string by running StringBuilder.Replace over the
        /// GlobalResources template; Replace swaps every occurrence of each {{...}} placeholder.
        /// The string is then loaded into webbrowser_report. hideUserName defaults to true, so
        /// creator, comment, sequence and activity-log user names show as asterisks unless the
        /// caller passes false. A null incident returns without touching the browser,
        /// _currentIncident or the log.
        /// </summary>
        public void SetIncidentForReport(DtoIncident inIncident, bool hideUserName = true)
        {
            if (inIncident == null)
            {
                return;
            }

            // Everything from here through the browser load and the log write sits in one try
            // block, so any exception aborts the rest of the report.
            try
            {
                // The selector is a delegate that may be unset. The null-conditional Invoke then
                // yields null instead of throwing.
                dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();

                if (dtoDAL != null)
                {
                    // Options come from the static GlobalSettingsManager only when a DAL was
                    // found. With no DAL, any previously held ManagerOptions is kept.
                    ManagerOptions = ADtoDAL.GlobalSettingsManager?.ManagerOptionInstance;
                }

                // Guarantees non-null options and extended-property configuration below, so the
                // template fill never dereferences a null configuration. A fresh ManagerOptions
                // gets a default IncidentProperties.
                if (ManagerOptions == null)
                {
                    ManagerOptions = new ManagerOptions();
                }

                if (ManagerOptions.IncidentExtendedPropsConfig == null)
                {
                    ManagerOptions.IncidentExtendedPropsConfig = new IncidentProperties();
                }

                // Stored only after the options are resolved. An exception further down still
                // leaves this incident as current, so the checkboxes retry with it.
                _currentIncident = inIncident;

                // By default the static image logo shows and the text logo is hidden; a non-empty
                // CustomTextLogo swaps these two. The dynamic image flag is never set true here,
                // so its placeholder always receives "collapse".
                var useCustomStaticTextLogo = false;
                var useCustomStaticImageLogo = true;
                var useCustomDynamicImageLogo = false;
                var customStaticTextLogo = string.Empty;

                // An empty string counts as no text logo, the same as null.
                if (!string.IsNullOrEmpty(ManagerOptions?.IncidentExtendedPropsConfig?.CustomTextLogo))
                {
                    useCustomStaticTextLogo = true;
                    useCustomStaticImageLogo = false;
                    customStaticTextLogo = ManagerOptions.IncidentExtendedPropsConfig.CustomTextLogo;
                }

                var sb = new StringBuilder(GlobalResources.IncidentDetail_Report);
                // The template receives "rtl" or "ltr" from the flow direction currently selected
                // in RtlUtility, so the HTML page follows the client's right-to-left setting.
                sb.Replace("{{documentTextDirection}}", RtlUtility.SelectedFlowDirection == FlowDirection.RightToLeft ? "rtl" : "ltr");

                // Labels come from the localized Strings resources and are inserted unencoded,
                // while incident data below is HTML-encoded.
                sb.Replace("{{incident.title.label}}", Strings.IncidentReport);

                sb.Replace("{{mainLogoTextVisibility}}", useCustomStaticTextLogo ? "visible" : "collapse");
                // Free text is HTML-encoded before it enters the page, so characters such as < and
                // & show as text instead of being parsed as markup. The same applies to the
                // user-provided values below.
                sb.Replace("{{mainLogoTextValue}}", WebUtility.HtmlEncode(customStaticTextLogo));
                sb.Replace("{{mainLogoStaticImageVisibility}}", useCustomStaticImageLogo ? "visible" : "collapse");
                sb.Replace("{{mainLogoDynamicImageVisibility}}", useCustomDynamicImageLogo ? "visible" : "collapse");

                sb.Replace("{{mainDetailsItem.title.label}}", Strings.MainDetails);
                sb.Replace("{{id.label}}", Strings.Id);
                // The main template's {{id}} is replaced here, before any list rows are inserted.
                // The row templates carry their own {{id}} and are filled separately, so the two
                // do not interfere.
                sb.Replace("{{id}}", inIncident.Id.ToString());
                sb.Replace("{{mainDetailsItem.description.label}}", Strings.Description);
                sb.Replace("{{mainDetailsItem.description}}", WebUtility.HtmlEncode(inIncident.Description));
                sb.Replace("{{mainDetailsItem.reference.label}}", Strings.Id);
                sb.Replace("{{mainDetailsItem.reference}}", inIncident.Id.ToString());
                sb.Replace("{{mainDetailsItem.incidentProjectCreatedBy.label}}", Strings.IncidentProjectCreatedBy);
                // Example: with hideUserName true, the creator cell reads "********" whatever
                // inIncident.User holds; with false, the real name is encoded and shown.
                sb.Replace("{{mainDetailsItem.incidentProjectCreatedBy}}", hideUserName ? "********" : WebUtility.HtmlEncode(inIncident.User));
                sb.Replace("{{mainDetailsItem.type.label}}", Strings.Type);
                // Type and Status may be null. An empty string is substituted so the placeholder
                // still disappears from the page.
                sb.Replace("{{mainDetailsItem.type}}", inIncident.Type != null ? WebUtility.HtmlEncode(inIncident.Type.ToString()) : string.Empty);
                sb.Replace("{{mainDetailsItem.status.label}}", Strings.Status);
                sb.Replace("{{mainDetailsItem.status}}", inIncident.Status != null ? WebUtility.HtmlEncode(inIncident.Status.ToString()) : string.Empty);
                sb.Replace("{{mainDetailsItem.start.label}}", Strings.StartTime);
                // Start and End are written in their default ToString form without encoding.
                sb.Replace("{{mainDetailsItem.start}}", inIncident.Start.ToString());
                sb.Replace("{{mainDetailsItem.end.label}}", Strings.EndTime);
                sb.Replace("{{mainDetailsItem.end}}", inIncident.End.ToString());

                // Each braced block below keeps its variables in its own scope, so names such as
                // extendedProp1 can be reused for every property kind.
                sb.Replace("{{incident.data.label}}", Strings.IncidentData);
                {
                    // Each of the five drop-down categories starts hidden, with an empty title and
                    // value. All fifteen placeholders therefore get replaced even when a
                    // configuration entry is null, and no raw {{...}} text reaches the page.
                    var dropDownCategory_One = false;
                    var dropDownCategoryTitle_One = "";
                    var dropDownCategory_One_Value = "";

                    var dropDownCategory_Two = false;
                    var dropDownCategoryTitle_Two = "";
                    var dropDownCategory_Two_Value = "";

                    var dropDownCategory_Three = false;
                    var dropDownCategoryTitle_Three = "";
                    var dropDownCategory_Three_Value = "";

                    var dropDownCategory_Four = false;
                    var dropDownCategoryTitle_Four = "";
                    var dropDownCategory_Four_Value = "";

                    var dropDownCategory_Five = false;
                    var dropDownCategoryTitle_Five = "";
                    var dropDownCategory_Five_Value = "";

                    if (ManagerOptions?.IncidentExtendedPropsConfig != null)
                    {
                        // Group1Options entries 0 to 4 map to the incident's Category1 to
                        // Category5. A missing index throws, and the catch at the end of this
                        // method then shows the report-generation error.
                        var extendedProp1 = ManagerOptions.IncidentExtendedPropsConfig.Group1Options[0];
                        if (extendedProp1 != null)
                        {
                            // IsOn decides visibility: true puts "visible" into the matching On
                            // placeholder and false puts "collapse". Example: if entry 2 is null,
                            // dropDownProp3 stays collapsed with an empty title and value.
                            dropDownCategory_One = extendedProp1.IsOn;
                            dropDownCategoryTitle_One = WebUtility.HtmlEncode(extendedProp1.Title);
                            // WebUtility.HtmlEncode returns null for a null input, so a missing
                            // category becomes an empty string through the ?? fallback.
                            dropDownCategory_One_Value = WebUtility.HtmlEncode(inIncident.Category1?.ToString()) ?? "";
                        }

                        var extendedProp2 = ManagerOptions.IncidentExtendedPropsConfig.Group1Options[1];
                        if (extendedProp2 != null)
                        {
                            dropDownCategory_Two = extendedProp2.IsOn;
                            dropDownCategoryTitle_Two = WebUtility.HtmlEncode(extendedProp2.Title);
                            dropDownCategory_Two_Value = WebUtility.HtmlEncode(inIncident.Category2?.ToString()) ?? "";
                        }

                        var extendedProp3 = ManagerOptions.IncidentExtendedPropsConfig.Group1Options[2];
                        if (extendedProp3 != null)
                        {
                            dropDownCategory_Three = extendedProp3.IsOn;
                            dropDownCategoryTitle_Three = WebUtility.HtmlEncode(extendedProp3.Title);
                            dropDownCategory_Three_Value = WebUtility.HtmlEncode(inIncident.Category3?.ToString()) ?? "";
                        }

                        var extendedProp4 = ManagerOptions.IncidentExtendedPropsConfig.Group1Options[3];
                        if (extendedProp4 != null)
                        {
                            dropDownCategory_Four = extendedProp4.IsOn;
                            dropDownCategoryTitle_Four = WebUtility.HtmlEncode(extendedProp4.Title);
                            dropDownCategory_Four_Value = WebUtility.HtmlEncode(inIncident.Category4?.ToString()) ?? "";
                        }

                        var extendedProp5 = ManagerOptions.IncidentExtendedPropsConfig.Group1Options[4];
                        if (extendedProp5 != null)
                        {
                            dropDownCategory_Five = extendedProp5.IsOn;
                            dropDownCategoryTitle_Five = WebUtility.HtmlEncode(extendedProp5.Title);
                            dropDownCategory_Five_Value = WebUtility.HtmlEncode(inIncident.Category5?.ToString()) ?? "";
                        }
                    }

                    sb.Replace("{{extendedProperties.dropDownProp1.On}}", dropDownCategory_One ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.dropDownProp1.title}}", dropDownCategoryTitle_One);
                    sb.Replace("{{extendedProperties.dropDownProp1.value}}", dropDownCategory_One_Value);

                    sb.Replace("{{extendedProperties.dropDownProp2.On}}", dropDownCategory_Two ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.dropDownProp2.title}}", dropDownCategoryTitle_Two);
                    sb.Replace("{{extendedProperties.dropDownProp2.value}}", dropDownCategory_Two_Value);

                    sb.Replace("{{extendedProperties.dropDownProp3.On}}", dropDownCategory_Three ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.dropDownProp3.title}}", dropDownCategoryTitle_Three);
                    sb.Replace("{{extendedProperties.dropDownProp3.value}}", dropDownCategory_Three_Value);

                    sb.Replace("{{extendedProperties.dropDownProp4.On}}", dropDownCategory_Four ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.dropDownProp4.title}}", dropDownCategoryTitle_Four);
                    sb.Replace("{{extendedProperties.dropDownProp4.value}}", dropDownCategory_Four_Value);

                    sb.Replace("{{extendedProperties.dropDownProp5.On}}", dropDownCategory_Five ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.dropDownProp5.title}}", dropDownCategoryTitle_Five);
                    sb.Replace("{{extendedProperties.dropDownProp5.value}}", dropDownCategory_Five_Value);
                }

                {
                    // The three long properties follow the category pattern: hidden and empty by
                    // default, and filled only from non-null configuration entries.
                    var longProp1On = false;
                    var longProp1Title = "";
                    var longProp1Value = "";

                    var longProp2On = false;
                    var longProp2Title = "";
                    var longProp2Value = "";

                    var longProp3On = false;
                    var longProp3Title = "";
                    var longProp3Value = "";

                    if (ManagerOptions?.IncidentExtendedPropsConfig != null)
                    {
                        var extendedProp1 = ManagerOptions.IncidentExtendedPropsConfig.Prop_Long1;
                        if (extendedProp1 != null)
                        {
                            longProp1On = extendedProp1.IsOn;
                            longProp1Title = WebUtility.HtmlEncode(extendedProp1.Title);
                            // The value is converted with ToString and is not HTML-encoded, unlike
                            // the string properties below.
                            longProp1Value = inIncident.ExtPropLong1.ToString() ?? "";
                        }

                        var extendedProp2 = ManagerOptions.IncidentExtendedPropsConfig.Prop_Long2;
                        if (extendedProp2 != null)
                        {
                            longProp2On = extendedProp2.IsOn;
                            longProp2Title = WebUtility.HtmlEncode(extendedProp2.Title);
                            longProp2Value = inIncident.ExtPropLong2.ToString() ?? "";
                        }

                        var extendedProp3 = ManagerOptions.IncidentExtendedPropsConfig.Prop_Long3;
                        if (extendedProp3 != null)
                        {
                            longProp3On = extendedProp3.IsOn;
                            longProp3Title = WebUtility.HtmlEncode(extendedProp3.Title);
                            longProp3Value = inIncident.ExtPropLong3.ToString() ?? "";
                        }
                    }

                    sb.Replace("{{extendedProperties.longProp1.On}}", longProp1On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.longProp1.title}}", longProp1Title);
                    sb.Replace("{{extendedProperties.longProp1.value}}", longProp1Value);
                    sb.Replace("{{extendedProperties.longProp2.On}}", longProp2On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.longProp2.title}}", longProp2Title);
                    sb.Replace("{{extendedProperties.longProp2.value}}", longProp2Value);
                    sb.Replace("{{extendedProperties.longProp3.On}}", longProp3On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.longProp3.title}}", longProp3Title);
                    sb.Replace("{{extendedProperties.longProp3.value}}", longProp3Value);
                }

                {
                    // String properties follow the same pattern. Their values are user text, so
                    // they are HTML-encoded, and a null value becomes empty.
                    var stringProp1On = false;
                    var stringProp1Title = "";
                    var stringProp1Value = "";

                    var stringProp2On = false;
                    var stringProp2Title = "";
                    var stringProp2Value = "";

                    var stringProp3On = false;
                    var stringProp3Title = "";
                    var stringProp3Value = "";

                    if (ManagerOptions?.IncidentExtendedPropsConfig != null)
                    {
                        var extendedProp1 = ManagerOptions.IncidentExtendedPropsConfig.Prop_String1;
                        if (extendedProp1 != null)
                        {
                            stringProp1On = extendedProp1.IsOn;
                            stringProp1Title = WebUtility.HtmlEncode(extendedProp1.Title);
                            stringProp1Value = WebUtility.HtmlEncode(inIncident.ExtPropString1?.ToString()) ?? "";
                        }

                        var extendedProp2 = ManagerOptions.IncidentExtendedPropsConfig.Prop_String2;
                        if (extendedProp2 != null)
                        {
                            stringProp2On = extendedProp2.IsOn;
                            stringProp2Title = WebUtility.HtmlEncode(extendedProp2.Title);
                            stringProp2Value = WebUtility.HtmlEncode(inIncident.ExtPropString2?.ToString()) ?? "";
                        }

                        var extendedProp3 = ManagerOptions.IncidentExtendedPropsConfig.Prop_String3;
                        if (extendedProp3 != null)
                        {
                            stringProp3On = extendedProp3.IsOn;
                            stringProp3Title = WebUtility.HtmlEncode(extendedProp3.Title);
                            stringProp3Value = WebUtility.HtmlEncode(inIncident.ExtPropString3?.ToString()) ?? "";
                        }
                    }

                    sb.Replace("{{extendedProperties.stringProp1.On}}", stringProp1On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.stringProp1.title}}", stringProp1Title);
                    sb.Replace("{{extendedProperties.stringProp1.value}}", stringProp1Value);
                    sb.Replace("{{extendedProperties.stringProp2.On}}", stringProp2On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.stringProp2.title}}", stringProp2Title);
                    sb.Replace("{{extendedProperties.stringProp2.value}}", stringProp2Value);
                    sb.Replace("{{extendedProperties.stringProp3.On}}", stringProp3On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.stringProp3.title}}", stringProp3Title);
                    sb.Replace("{{extendedProperties.stringProp3.value}}", stringProp3Value);
                }

                {
                    // Boolean properties follow the same pattern. The value appears as the text
                    // ToString produces for it, not as a localized word.
                    var boolProp1On = false;
                    var boolProp1Title = "";
                    var boolProp1Value = "";

                    var boolProp2On = false;
                    var boolProp2Title = "";
                    var boolProp2Value = "";

                    var boolProp3On = false;
                    var boolProp3Title = "";
                    var boolProp3Value = "";

                    if (ManagerOptions?.IncidentExtendedPropsConfig != null)
                    {
                        var extendedProp1 = ManagerOptions.IncidentExtendedPropsConfig.Prop_Bool1;
                        if (extendedProp1 != null)
                        {
                            boolProp1On = extendedProp1.IsOn;
                            boolProp1Title = WebUtility.HtmlEncode(extendedProp1.Title);
                            boolProp1Value = inIncident.ExtPropBool1.ToString() ?? "";
                        }

                        var extendedProp2 = ManagerOptions.IncidentExtendedPropsConfig.Prop_Bool2;
                        if (extendedProp2 != null)
                        {
                            boolProp2On = extendedProp2.IsOn;
                            boolProp2Title = WebUtility.HtmlEncode(extendedProp2.Title);
                            boolProp2Value = inIncident.ExtPropBool2.ToString() ?? "";
                        }

                        var extendedProp3 = ManagerOptions.IncidentExtendedPropsConfig.Prop_Bool3;
                        if (extendedProp3 != null)
                        {
                            boolProp3On = extendedProp3.IsOn;
                            boolProp3Title = WebUtility.HtmlEncode(extendedProp3.Title);
                            boolProp3Value = inIncident.ExtPropBool3.ToString() ?? "";
                        }
                    }

                    sb.Replace("{{extendedProperties.boolProp1.On}}", boolProp1On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.boolProp1.title}}", boolProp1Title);
                    sb.Replace("{{extendedProperties.boolProp1.value}}", boolProp1Value);
                    sb.Replace("{{extendedProperties.boolProp2.On}}", boolProp2On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.boolProp2.title}}", boolProp2Title);
                    sb.Replace("{{extendedProperties.boolProp2.value}}", boolProp2Value);
                    sb.Replace("{{extendedProperties.boolProp3.On}}", boolProp3On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.boolProp3.title}}", boolProp3Title);
                    sb.Replace("{{extendedProperties.boolProp3.value}}", boolProp3Value);
                }

                {
                    // Decimal properties follow the same pattern, with the value written as
                    // ToString returns it.
                    var decimalProp1On = false;
                    var decimalProp1Title = "";
                    var decimalProp1Value = "";

                    var decimalProp2On = false;
                    var decimalProp2Title = "";
                    var decimalProp2Value = "";

                    var decimalProp3On = false;
                    var decimalProp3Title = "";
                    var decimalProp3Value = "";

                    if (ManagerOptions?.IncidentExtendedPropsConfig != null)
                    {
                        var extendedProp1 = ManagerOptions.IncidentExtendedPropsConfig.Prop_Decimal1;
                        if (extendedProp1 != null)
                        {
                            decimalProp1On = extendedProp1.IsOn;
                            decimalProp1Title = WebUtility.HtmlEncode(extendedProp1.Title);
                            decimalProp1Value = inIncident.ExtPropDecimal1.ToString() ?? "";
                        }

                        var extendedProp2 = ManagerOptions.IncidentExtendedPropsConfig.Prop_Decimal2;
                        if (extendedProp2 != null)
                        {
                            decimalProp2On = extendedProp2.IsOn;
                            decimalProp2Title = WebUtility.HtmlEncode(extendedProp2.Title);
                            decimalProp2Value = inIncident.ExtPropDecimal2.ToString() ?? "";
                        }

                        var extendedProp3 = ManagerOptions.IncidentExtendedPropsConfig.Prop_Decimal3;
                        if (extendedProp3 != null)
                        {
                            decimalProp3On = extendedProp3.IsOn;
                            decimalProp3Title = WebUtility.HtmlEncode(extendedProp3.Title);
                            decimalProp3Value = inIncident.ExtPropDecimal3.ToString() ?? "";
                        }
                    }

                    sb.Replace("{{extendedProperties.decimalProp1.On}}", decimalProp1On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.decimalProp1.title}}", decimalProp1Title);
                    sb.Replace("{{extendedProperties.decimalProp1.value}}", decimalProp1Value);
                    sb.Replace("{{extendedProperties.decimalProp2.On}}", decimalProp2On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.decimalProp2.title}}", decimalProp2Title);
                    sb.Replace("{{extendedProperties.decimalProp2.value}}", decimalProp2Value);
                    sb.Replace("{{extendedProperties.decimalProp3.On}}", decimalProp3On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.decimalProp3.title}}", decimalProp3Title);
                    sb.Replace("{{extendedProperties.decimalProp3.value}}", decimalProp3Value);
                }

                {
                    var dateTimeProp1On = false;
                    var dateTimeProp1Title = "";
                    var dateTimeProp1Value = "";

                    var dateTimeProp2On = false;
                    var dateTimeProp2Title = "";
                    var dateTimeProp2Value = "";

                    var dateTimeProp3On = false;
                    var dateTimeProp3Title = "";
                    var dateTimeProp3Value = "";

                    if (ManagerOptions?.IncidentExtendedPropsConfig != null)
                    {
                        var extendedProp1 = ManagerOptions.IncidentExtendedPropsConfig.Prop_DateTime1;
                        if (extendedProp1 != null)
                        {
                            dateTimeProp1On = extendedProp1.IsOn;
                            dateTimeProp1Title = WebUtility.HtmlEncode(extendedProp1.Title);
                            // A null date gives an empty cell rather than a placeholder left in
                            // the page.
                            dateTimeProp1Value = inIncident.ExtPropDateTime1?.ToString() ?? "";
                        }

                        var extendedProp2 = ManagerOptions.IncidentExtendedPropsConfig.Prop_DateTime2;
                        if (extendedProp2 != null)
                        {
                            dateTimeProp2On = extendedProp2.IsOn;
                            dateTimeProp2Title = WebUtility.HtmlEncode(extendedProp2.Title);
                            dateTimeProp2Value = inIncident.ExtPropDateTime2?.ToString() ?? "";
                        }

                        var extendedProp3 = ManagerOptions.IncidentExtendedPropsConfig.Prop_DateTime3;
                        if (extendedProp3 != null)
                        {
                            dateTimeProp3On = extendedProp3.IsOn;
                            dateTimeProp3Title = WebUtility.HtmlEncode(extendedProp3.Title);
                            dateTimeProp3Value = inIncident.ExtPropDateTime3?.ToString() ?? "";
                        }
                    }

                    sb.Replace("{{extendedProperties.dateTimeProp1.On}}", dateTimeProp1On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.dateTimeProp1.title}}", dateTimeProp1Title);
                    sb.Replace("{{extendedProperties.dateTimeProp1.value}}", dateTimeProp1Value);
                    sb.Replace("{{extendedProperties.dateTimeProp2.On}}", dateTimeProp2On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.dateTimeProp2.title}}", dateTimeProp2Title);
                    sb.Replace("{{extendedProperties.dateTimeProp2.value}}", dateTimeProp2Value);
                    sb.Replace("{{extendedProperties.dateTimeProp3.On}}", dateTimeProp3On ? "visible" : "collapse");
                    sb.Replace("{{extendedProperties.dateTimeProp3.title}}", dateTimeProp3Title);
                    sb.Replace("{{extendedProperties.dateTimeProp3.value}}", dateTimeProp3Value);
                }

                // Column labels for the comment table. The rows are built separately and inserted
                // through {{commentListItems}}.
                sb.Replace("{{incident.comments.label}}", Strings.CommentsRef);
                sb.Replace("{{id.label}}", Strings.Id);
                sb.Replace("{{user.label}}", Strings.User);
                sb.Replace("{{time.label}}", Strings.Time);
                sb.Replace("{{comment.label}}", Strings.Comment);

                // Each non-null comment is filled into its own copy of the item template and
                // appended. A null or empty list inserts the no-items template with the localized
                // no-comments text instead.
                var commentSb = new StringBuilder();
                if (inIncident.IncidentCommentsList != null && inIncident.IncidentCommentsList.Any())
                {
                    var itemTemplate = GlobalResources.Incident_comment_item_template;
                    foreach (var item in inIncident.IncidentCommentsList)
                    {
                        if (item != null)
                        {
                            // Seeding a new StringBuilder from the template for every comment
                            // means each row's replacements start from untouched placeholders.
                            var itemSb = new StringBuilder(itemTemplate);
                            itemSb.Replace("{{id}}", item.Id.ToString());
                            itemSb.Replace("{{user}}", hideUserName ? "********" : WebUtility.HtmlEncode(item.User));
                            // A comment without TimeModified shows "-" in its time column.
                            if (item.TimeModified.HasValue)
                                itemSb.Replace("{{timestamp}}", item.TimeModified.Value.ToString());
                            else
                                itemSb.Replace("{{timestamp}}", "-");
                            itemSb.Replace("{{comment}}", WebUtility.HtmlEncode(item.Comment));
                            commentSb.Append(itemSb);
                        }
                    }
                }
                else
                {
                    commentSb = new StringBuilder(GlobalResources.Incident_comment_noitems_template);
                    commentSb.Replace("{{text}}", Strings.NoCommentsAdded);
                }

                // The finished rows, or the no-items block, replace the single list placeholder in
                // the main template.
                sb.Replace("{{commentListItems}}", commentSb.ToString());

                sb.Replace("{{incident.cameraList.label}}", Strings.SequenceList);
                sb.Replace("{{camera.label}}", Strings.Camera);
                sb.Replace("{{startTime.label}}", Strings.StartTime);
                sb.Replace("{{endTime.label}}", Strings.EndTime);
                sb.Replace("{{addedBy.label}}", Strings.AddedBy);

                // Sequence rows are built like comment rows, but with plain string replacement
                // instead of a StringBuilder.
                var cameSb = new StringBuilder();
                if (inIncident.SequencesList != null && inIncident.SequencesList.Any())
                {
                    var itemTemplate = GlobalResources.Incident_camera_item_template;
                    foreach (var item in inIncident.SequencesList)
                    {
                        if (item != null)
                        {
                            // Strings are immutable, so each string.Replace returns a new string
                            // that must be reassigned, and starting from itemTemplate gives every
                            // row a fresh template. A null replacement, such as a missing
                            // StartTime, removes that placeholder and leaves the cell empty.
                            var itemSb = itemTemplate;
                            itemSb = itemSb.Replace("{{id}}", item.Id.ToString() ?? "-");
                            itemSb = itemSb.Replace("{{camera}}", WebUtility.HtmlEncode(item.CameraTitle));
                            itemSb = itemSb.Replace("{{startTime}}", item.StartTime?.ToString());
                            itemSb = itemSb.Replace("{{endTime}}", item.EndTime?.ToString());
                            // Sequence creators are masked the same way as comment authors.
                            itemSb = itemSb.Replace("{{user}}", hideUserName ? "********" : WebUtility.HtmlEncode(item.CreatedUserName));

                            cameSb.Append(itemSb);
                        }
                    }
                }
                else
                {
                    cameSb = new StringBuilder(GlobalResources.Incident_camera_noitems_template);
                    cameSb.Replace("{{text}}", Strings.NoCamerasAdded);
                }

                sb.Replace("{{cameraListItems}}", cameSb.ToString());

                sb.Replace("{{incident.calls.label}}", Strings.Calls);
                sb.Replace("{{timeOfCall.label}}", Strings.TimeOfCall);
                sb.Replace("{{arrival.label}}", Strings.Arrival);
                sb.Replace("{{departure.label}}", Strings.Departure);
                sb.Replace("{{callRecipientNotes.label}}", Strings.CallRecipientNotes);

                // Call rows follow the same scheme: one filled template per non-null call, or the
                // no-items template with the no-calls text. Null times leave their cells empty.
                var callSb = new StringBuilder();
                if (inIncident.IncidentCallsList != null && inIncident.IncidentCallsList.Any())
                {
                    var itemTemplate = GlobalResources.Incident_call_item_template;
                    foreach (var item in inIncident.IncidentCallsList)
                    {
                        if (item != null)
                        {
                            var itemSb = itemTemplate;
                            itemSb = itemSb.Replace("{{id}}", item.Id.ToString());
                            // ActionType and Notes are encoded, while the time values are inserted
                            // as ToString returns them.
                            itemSb = itemSb.Replace("{{type}}", WebUtility.HtmlEncode(item.ActionType?.ToString()));
                            itemSb = itemSb.Replace("{{called}}", item.Called?.ToString());
                            itemSb = itemSb.Replace("{{arrived}}", item.Arrived?.ToString());
                            itemSb = itemSb.Replace("{{departed}}", item.Departed?.ToString());
                            itemSb = itemSb.Replace("{{notes}}", WebUtility.HtmlEncode(item.Notes));

                            callSb.Append(itemSb);
                        }
                    }
                }
                else
                {
                    callSb = new StringBuilder(GlobalResources.Incident_call_noitems_template);
                    callSb.Replace("{{text}}", Strings.NoCallsAdded);
                }

                sb.Replace("{{callListItems}}", callSb.ToString());

                sb.Replace("{{incident.activityLog.label}}", Strings.ActivityLogs);
                sb.Replace("{{time.label}}", Strings.Time);
                sb.Replace("{{user.label}}", Strings.User);
                sb.Replace("{{description.label}}", Strings.Description);

                var actSb = new StringBuilder();

                // VSS-6458, 7059: Sort activity Log by timecreated , not by modified
                if (inIncident.ActivityLogsList != null && inIncident.ActivityLogsList.Any())
                {
                    // Rows are ordered by TimeCreated, not by the TimeModified value each row
                    // displays. OrderBy is stable, so entries with equal creation times keep their
                    // list order.
                    var sortedActLogs = inIncident.ActivityLogsList.OrderBy(o => o.TimeCreated)?.ToList();
                    if (sortedActLogs != null && sortedActLogs.Any())
                    {
                        var itemTemplate = GlobalResources.Incident_activitylog_item_template;
                        foreach (var item in sortedActLogs)
                        {
                            if (item != null)
                            {
                                var itemSb = itemTemplate;
                                // Example: an entry with no TimeModified shows "-" as its time.
                                itemSb = itemSb.Replace("{{datetime}}",
                                    item.TimeModified?.ToString() ?? "-");
                                // An empty or null user name shows "-" even when hiding is on.
                                // Only an existing name is masked to asterisks or encoded.
                                itemSb = itemSb.Replace("{{user}}",
                                    string.IsNullOrEmpty(item.ModifiedUserName) ? "-" :
                                    hideUserName ? "********" :
                                    WebUtility.HtmlEncode(item.ModifiedUserName));

                                // The stored description is localized first, then encoded, and
                                // only then are line breaks turned into <br /> tags; encoding
                                // after inserting the tags would escape them and show "<br />" as
                                // text. HtmlEncode leaves carriage returns and line feeds
                                // unchanged, so the Environment.NewLine search still matches.
                                var x = LocalizeActivityLogDescription(item.Description);
                                x = WebUtility.HtmlEncode(x);
                                x = x.Replace(Environment.NewLine, "<br />");

                                itemSb = itemSb.Replace("{{description}}", x ?? "");

                                actSb.Append(itemSb);
                            }
                        }
                    }
                    else
                    {
                        actSb = new StringBuilder(GlobalResources.Incident_activitylog_noitems_template);
                        actSb.Replace("{{text}}", Strings.NoActivityLogsAdded);
                    }
                }
                else
                {
                    actSb = new StringBuilder(GlobalResources.Incident_activitylog_noitems_template);
                    actSb.Replace("{{text}}", Strings.NoActivityLogsAdded);
                }

                // The activity-log rows are the last list inserted into the main template before
                // the page is loaded.
                sb.Replace("{{activityLogListItems}}", actSb.ToString());

                // Loading the string replaces the previous report in the browser. When the
                // handlers below receive the navigating and load-completed events, they move
                // _isReportLoaded from false to true, which is what enables printing.
                webbrowser_report.NavigateToString(sb.ToString());

                // A report-created entry is written on every successful build, including each
                // rebuild triggered by the user-name checkboxes.
                LogActivityReportCreated();
            }
            catch (Exception ex)
            {
                // Any failure while filling, loading or logging is logged through
                // EnvironmentManager and shown as a localized error. If the failure happens before
                // NavigateToString, the browser keeps its previous content.
                EnvironmentManager.Instance.Log(nameof(UserControl_Report_IncidentDetail), true, nameof(SetIncidentForReport),
                    "Exception happened while generating report", ex);
                GlobalFunctionsWPFControls.ShowErrorMessage(Strings.ErrorGeneratingReport);
            }
        }

        private void UserControl_Report_IncidentDetail_OnLoaded(object sender, RoutedEventArgs e)
        {
            // This permission check decides which grid shows when the control loads. It does not
            // change what SetIncidentForReport writes into the browser.
            if (GlobalFunctionsWPFControls.CheckPermission("14D0E992-E258-4582-8EE3-AE8E42966C66",
                "GENERIC_READ"))
            {
                // Granted: the report and the print button are visible, and the
                // information-unavailable grid is hidden.
                Grid_IncidentReport.Visibility = Visibility.Visible;
                button_print.Visibility = Visibility.Visible;
                Grid_InformationUnavailableForIncidentReport.Visibility = Visibility.Hidden;
            }
            else
            {
                // Denied: the report grid is collapsed and takes no space, the
                // information-unavailable grid shows, and the print button is hidden but keeps its
                // layout space.
                Grid_IncidentReport.Visibility = Visibility.Collapsed;
                Grid_InformationUnavailableForIncidentReport.Visibility = Visibility.Visible;
                button_print.Visibility = Visibility.Hidden;
            }
        }

        private void Webbrowser_report_OnNavigating(object sender, System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // Any new navigation, including a report rebuild, disables printing until loading
            // finishes. FireCanExecuteChanged makes bound controls re-query CanPrintReport.
            _isReportLoaded = false;
            PrintReportCommand.FireCanExecuteChanged();
        }

        private void Webbrowser_report_OnLoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // The page is complete, so the print command becomes executable.
            _isReportLoaded = true;
            PrintReportCommand.FireCanExecuteChanged();
        }

        public DelegateCommand PrintReportCommand { get; }

        /// <summary>
        /// Raises the Print action first, then calls the page's "printdocument" script function. It
        /// writes a report-printed log entry only when that call returns without an exception. A
        /// script failure is logged and shown as an error, but the host has already received the
        /// Print notification.
        /// </summary>
        private void PrintReport(object arg)
        {
            try
            {
                NotifyMyActionChosen(MyActions.Print);

                webbrowser_report.InvokeScript("printdocument");

                LogActivityReportPrinted();
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(nameof(UserControl_Report_IncidentDetail), true, nameof(PrintReport),
                    "Exception happened while printing report", ex);
                GlobalFunctionsWPFControls.ShowErrorMessage(Strings.ErrorPrintingReport);
            }
        }

        /// <summary>
        /// The argument is ignored; only the load state decides.
        /// </summary>
        private bool CanPrintReport(object arg)
        {
            return _isReportLoaded;
        }

        /// <summary>
        /// Re-renders the stored incident with names masked, since hideUserName defaults to true.
        /// </summary>
        private void CheckBox_HideUserName(object sender, RoutedEventArgs e)
        {
            SetIncidentForReport(_currentIncident);
        }

        /// <summary>
        /// Re-renders the stored incident with real user names, HTML-encoded.
        /// </summary>
        private void CheckBox_DisplayUserName(object sender, RoutedEventArgs e)
        {
            SetIncidentForReport(_currentIncident, false);
        }
        
        public ICommand CloseCommand { get; }
        /// <summary>
        /// Only raises Close; the actual closing is left to the MyActionChosen subscriber.
        /// </summary>
        private void Close(object arg)
        {
            NotifyMyActionChosen(MyActions.Close);
        }

        #region Logging

        /// <summary>
        /// Both log methods write through IncidentActivityLogDALService only when dtoDAL is set.
        /// They run inside the try blocks of SetIncidentForReport and PrintReport, so a failing
        /// write surfaces as that method's error message.
        /// </summary>
        private void LogActivityReportCreated()
        {
            dtoDAL?.IncidentActivityLogDALService.Create(CreateActivityLog(Constants.Translations.TranslationPrefix + "ActivityLog_Incident_ReportCreated"));
        }

        private void LogActivityReportPrinted()
        {
            dtoDAL?.IncidentActivityLogDALService.Create(CreateActivityLog(Constants.Translations.TranslationPrefix + "ActivityLog_Incident_ReportPrinted"));
        }

        /// <summary>
        /// Builds the log entry for the current incident, so _currentIncident must be non-null; the
        /// report-created call runs only after SetIncidentForReport has assigned it. The
        /// description is a JSON-serialized LocalizableDescriptionWrapper around a prefixed
        /// translation key rather than fixed text. Old and new values are empty JSON objects, all
        /// three timestamps are UTC now, and the creator and modifier fields are copied from the
        /// incident itself.
        /// </summary>
        private DtoIncidentActivityLog CreateActivityLog(string key)
        {
            var description = JsonConvert.SerializeObject(new LocalizableDescriptionWrapper(key));

            var newLogItem = new DtoIncidentActivityLog()
            {
                Description = description,
                JsonNewValues = "{}",
                JsonOldValues = "{}",
                EntityId = $"Id: {_currentIncident.Id}",
                EntityType = _currentIncident.GetType().ToString(),
                TimeCreated = DateTime.UtcNow,
                TimeModified = DateTime.UtcNow,
                TimeOfActivityLog = DateTime.UtcNow,
                IncidentId = _currentIncident.Id,
                SystemString = "{open-view-action}, {for-operators}",
                Incident = _currentIncident,
                CreatedUserId = _currentIncident.CreatedUserId,
                CreatedUserName = _currentIncident.CreatedUserName,
                ModifiedUserId = _currentIncident.ModifiedUserId,
                ModifiedUserName = _currentIncident.ModifiedUserName,
            };

            return newLogItem;
        }

        private static string LocalizeActivityLogDescription(string unlocalizedDescription)
        {
            // Runs a stored description through LocalizableDescriptionConverter with the current
            // culture. A null or non-string result becomes an empty string, so callers always get
            // a string back.
            return new LocalizableDescriptionConverter().Convert(unlocalizedDescription, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture) as string ?? string.Empty;
        }

        #endregion

        #region INotifyPropertyChanged implementation

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Design Pattern")]
        public event PropertyChangedEventHandler PropertyChanged;

        [SuppressMessage("Microsoft.Design", "CA1068:CancelEventHandler and EventArgs are meaningless in PropertyChangedEventHandler", MessageId = "0", Justification = "Design Pattern")]
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // CallerMemberName fills in the calling member's name, so the ManagerOptions setter
            // raises PropertyChanged with "ManagerOptions".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
