/*
 * Drives a rule-editing wizard and converts rules between their stored XML and a set of selected
 * wizard definitions, grouped by wizard step. Each step's definitions sit in _lists under the
 * step's tab key. LoadXml selects definitions and hands each its XML fragment, and BuildXml writes
 * the selected ones back in the same shape. The wizard calls back through IDocCallback as steps
 * are shown, nodes checked, links clicked and steps validated. Every change re-renders the rule
 * text, which rebuilds _shownLinks, the map from character ranges to links that clicks are
 * resolved against. ShowWizard sets _wizard only for the life of the dialog, so callbacks outside
 * it see null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using Rule = VideoOS.Common.Integration.Configuration.Rule;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// The rule wizard engine: it offers RuleDefinitions' lists on the EventWizard's steps (rule
    /// type, conditions, actions, stop event, stop actions), opens the picker of a clicked link,
    /// and reads and writes the rule definition XML that the rule engine runs:
    /// Rule/StartRule (RuleType, Conditions/TimeCondition and Conditions/Condition joined by And,
    /// Actions) and Rule/StopRule (its RuleType and Actions, empty without a stop event), as the
    /// management server's rule model builder writes it too. A definition's description line shows
    /// its links in the places of its "[...]" placeholders, in link order (the links left over
    /// follow the line).
    /// </summary>
    public class RuleController : IDocCallback, ISelection
    {
        /// <summary>
        /// Step ids that the wizard passes as tabId and that key _lists; Selected, AllSelected and
        /// GetDefinition visit them in this order.
        /// </summary>
        private const string TabRuleType = "keyRuleType";
        private const string TabConditions = "keyConditions";
        private const string TabActions = "keyActions";
        private const string TabStopEvent = "keyStopEvent";
        private const string TabStopActions = "keyStopActions";

        /// <summary>
        /// Parent for error messages when no wizard is open; it is null for the controller that
        /// GetRuleAsText makes.
        /// </summary>
        private readonly IWin32Window _owner;
        /// <summary>
        /// Only handed on to pickers; it may be null, as in GetRuleAsText.
        /// </summary>
        private readonly ImageList _imageList;
        /// <summary>
        /// One collection per step key. Selected yields nothing for a missing key, but FillTree,
        /// SelectSingle and LoadXml index it directly, so the lists must be loaded before those
        /// run.
        /// </summary>
        private readonly Dictionary<string, WizDefinitionCollection> _lists = new Dictionary<string, WizDefinitionCollection>();
        /// <summary>
        /// Each entry is (start offset in the rendered text, length, owning definition, link). For
        /// example, a link shown as "Camera 1" appended when the text is 21 characters long becomes
        /// (21, 8, definition, link), and a click on character 25 falls in [21, 29).
        /// </summary>
        private readonly List<Tuple<int, int, IWizDefinition, LinkParameter>> _shownLinks = new List<Tuple<int, int, IWizDefinition, LinkParameter>>();
        /// <summary>
        /// The rule type the condition, action and stop lists were built for. SelectionChanged
        /// compares against it so that the lists, and the choices in them, are rebuilt only when
        /// the type really changes.
        /// </summary>
        private RuleType _listsRuleType = RuleType.None;
        /// <summary>
        /// Set only while ShowWizard's dialog is open.
        /// </summary>
        private EventWizard _wizard;
        /// <summary>
        /// The step whose list the tree currently shows.
        /// </summary>
        private string _currentTab = TabRuleType;
        /// <summary>
        /// True while FillTree sets node check states, so SelectionChanged does not take those
        /// assignments as the user's choice.
        /// </summary>
        private bool _fillingTree;

        public RuleController(IWin32Window owner, ImageList imageList)
        {
            _owner = owner;
            _imageList = imageList;
        }

        /// <summary>
        /// Set from the stored rule or from the wizard on OK, trimmed there.
        /// </summary>
        public string RuleName { get; private set; }

        public string RuleDescription { get; private set; }

        /// <summary>
        /// Built only when the wizard closes with OK; it stays as before on cancel.
        /// </summary>
        public string RuleXml { get; private set; }

        /// <summary>
        /// New rules start active; loaded and copied rules keep their stored Enabled flag.
        /// </summary>
        public bool RuleActive { get; private set; }

        #region ISelection

        /// <summary>
        /// The definition lists receive this object as their ISelection. LoadXml and
        /// SelectionChanged read SelectedRuleType right after a rule type definition is selected,
        /// to choose which lists to build.
        /// </summary>
        public RuleType SelectedRuleType { get; set; }
        public string SelectedSources { get; set; }
        public string SelectedEvent { get; set; }
        public RuleType SelectedStopRuleType { get; set; }
        public string SelectedStopSources { get; set; }
        public string SelectedStopEvent { get; set; }

        /// <summary>
        /// A selected definition with the function name: the start rule's first (a stop action finds its start action).
        /// </summary>
        public IWizDefinition GetDefinition(string functionName)
        {
            // Only selected definitions are searched, in step order; null when none matches.
            return new[] { TabRuleType, TabConditions, TabActions, TabStopEvent, TabStopActions }.SelectMany(Selected)
                .FirstOrDefault(d => d.FunctionName == functionName);
        }

        #endregion

        public bool AddRule()
        {
            // A new rule starts from the Event rule type's lists, with the first rule type offered
            // checked so the first step is never empty.
            LoadLists(RuleType.Event);
            SelectSingle(TabRuleType, _lists[TabRuleType].First());
            RuleActive = true;
            return ShowWizard(false);
        }

        public bool EditRule(Rule rule)
        {
            // LoadRule has already shown the error naming the rule.
            if (!LoadRule(rule))
                return false;
            return ShowWizard(false);
        }

        public bool CopyRule(Rule rule)
        {
            if (!LoadRule(rule))
                return false;
            // Only the name differs from the loaded rule; for example, "Door alarm" becomes "Door
            // alarm - " followed by the localized copy word.
            RuleName = rule.Name + " - " + RuleResources.copy;
            return ShowWizard(false);
        }

        /// <summary>
        /// Checks each part of a stored rule (its definitions' own checks, a selection for every link and the
        /// selections that still exist); the rule's text is given back.
        /// </summary>
        public bool ValidateRule(Rule rule, out string errorMsg, out string ruleDescription)
        {
            errorMsg = string.Empty;
            ruleDescription = string.Empty;
            // A definition that cannot be read is reported as unshowable, and the text stays
            // empty.
            if (!LoadXml(rule.DefinitionAsXml))
            {
                errorMsg = RuleResources.CanNotShowRule;
                return false;
            }
            // Without a box, the text is plain and no link is coloured.
            ruleDescription = RuleText(null);
            // ValidateDefinition is lazy; ToList runs it over every selected definition so all
            // errors are gathered and all MissingSelection flags set.
            List<string> errors = AllSelected().SelectMany(ValidateDefinition).ToList();
            // Unlike ValidateAll, no name is required and a stop event needs no stop action here.
            if (!Selected(TabActions).Any())
                errors.Add(RuleResources.MissingAction);
            errorMsg = string.Join(Environment.NewLine, errors);
            return errors.Count == 0;
        }

        public void ShowRuleInControl(string definitionXml, RichTextBoxEx richTextBox)
        {
            // Plain text only; the box is not passed to RuleText, so links are not coloured or
            // clickable.
            richTextBox.Clear();
            richTextBox.Text = LoadXml(definitionXml) ? RuleText(null) : RuleResources.CanNotShowRule;
        }

        public static string GetRuleAsText(string definitionXml)
        {
            // A throwaway controller with its own lists and _shownLinks, so an open wizard's state
            // is untouched; link texts still go through pickers that read the server manager's
            // offline configuration.
            RuleController controller = new RuleController(null, null);
            return controller.LoadXml(definitionXml) ? controller.RuleText(null) : RuleResources.CanNotShowRule;
        }

        #region Lists and XML

        private void LoadLists(RuleType ruleType)
        {
            // The rule type step always offers every type (RuleType.All); the other steps depend
            // on the type chosen.
            _lists[TabRuleType] = RuleDefinitions.Instance.GetDefinitionList(RuleDefinitions.ListType.Type, RuleType.All, this);
            LoadRuleTypeLists(ruleType);
        }

        private void LoadRuleTypeLists(RuleType ruleType)
        {
            // The conditions, actions and stop parts that a rule type offers; a new rule type starts them anew.
            _listsRuleType = ruleType;
            _lists[TabConditions] = RuleDefinitions.Instance.GetDefinitionList(RuleDefinitions.ListType.Condition, ruleType, this);
            _lists[TabActions] = RuleDefinitions.Instance.GetDefinitionList(RuleDefinitions.ListType.Action, ruleType, this);
            _lists[TabStopEvent] = RuleDefinitions.Instance.GetDefinitionList(RuleDefinitions.ListType.StopEvent, ruleType, this);
            _lists[TabStopActions] = RuleDefinitions.Instance.GetDefinitionList(RuleDefinitions.ListType.StopAction, ruleType, this);
            // Preselecting the no-stop definition makes StopRuleSelected false for a fresh list.
            // Where the list has none, no stop event is selected, and ValidateTab on that step
            // reports missing selections.
            IWizDefinition noStop = _lists[TabStopEvent].GetSpecificDefinition(typeof(TypeNoStopAction));
            if (noStop != null)
                SelectSingle(TabStopEvent, noStop);
        }

        private IEnumerable<IWizDefinition> Selected(string tab)
        {
            WizDefinitionCollection list;
            // A step whose list was never loaded counts as having nothing selected.
            return _lists.TryGetValue(tab, out list) ? list.Where(d => d.Selected) : Enumerable.Empty<IWizDefinition>();
        }

        private IEnumerable<IWizDefinition> AllSelected()
        {
            return new[] { TabRuleType, TabConditions, TabActions, TabStopEvent, TabStopActions }.SelectMany(Selected);
        }

        private bool StopRuleSelected
        {
            // The no-stop definition counts as no stop part. This decides whether StopRule gets
            // content, whether the text shows a stop part, and whether ValidateAll demands a stop
            // action.
            get { return Selected(TabStopEvent).Any(d => !(d is TypeNoStopAction)); }
        }

        private bool LoadRule(Rule rule)
        {
            // On failure the name, description and active flag keep their earlier values.
            if (!LoadXml(rule.DefinitionAsXml))
            {
                Utils.ShowMessageAsError(RuleResources.LoadRuleErrorHeader, string.Format(CultureInfo.CurrentCulture, RuleResources.LoadRuleErrorText, rule.Name), _owner);
                return false;
            }
            RuleName = rule.Name;
            RuleDescription = rule.Description;
            RuleActive = rule.Enabled;
            return true;
        }

        /// <summary>
        /// Selects the definitions that a rule definition names, with their XML; false when a part has no
        /// definition (an action that stands nowhere becomes the missing action).
        /// </summary>
        private bool LoadXml(string xml)
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(xml);
                // The root element's name is not checked; only its StartRule and StopRule children
                // are read.
                XmlNode start = document.DocumentElement.SelectSingleNode("StartRule");
                XmlNode type = start?.SelectSingleNode("RuleType");
                // Without a start rule type there is nothing to build on, so the rule cannot be
                // shown.
                if (type == null)
                    return false;
                // Reloading from scratch drops every earlier selection before the stored rule's
                // parts are selected.
                LoadLists(RuleType.Event);
                // The type is found by its type attribute; a missing attribute is looked up as an
                // empty string.
                IWizDefinition typeDefinition = _lists[TabRuleType].GetSpecificDefinition(type.Attributes["type"]?.Value ?? string.Empty);
                // A definition may refuse the XML; SetXml false fails the whole load.
                if (typeDefinition == null || !typeDefinition.SetXml(type.OuterXml))
                    return false;
                SelectSingle(TabRuleType, typeDefinition);
                // The condition, action and stop lists are rebuilt for the type just selected,
                // which also preselects the no-stop event.
                LoadRuleTypeLists(SelectedRuleType);

                // The union takes the children of both condition containers in document order. The
                // operator tokens between them are skipped because BuildXml writes And between
                // every pair.
                foreach (XmlNode condition in start.SelectNodes("Conditions/TimeCondition/* | Conditions/Condition/*"))
                {
                    if (condition.Attributes["type"]?.Value == "Operator")
                        continue;
                    // Conditions are found by name; an unknown condition fails the whole load,
                    // whereas an unknown action becomes the missing action.
                    IWizDefinition definition = _lists[TabConditions].GetSpecificDefinition(condition.Attributes["name"]?.Value ?? string.Empty);
                    if (definition == null || !definition.SetXml(condition.OuterXml))
                        return false;
                    definition.Selected = true;
                }
                LoadActions(start, TabActions);

                // The empty StopRule that BuildXml writes without a stop event has no RuleType, so
                // the no-stop event stays selected.
                XmlNode stop = document.DocumentElement.SelectSingleNode("StopRule");
                XmlNode stopType = stop?.SelectSingleNode("RuleType");
                if (stopType != null)
                {
                    IWizDefinition stopDefinition = _lists[TabStopEvent].GetSpecificDefinition(stopType.Attributes["type"]?.Value ?? string.Empty);
                    if (stopDefinition == null || !stopDefinition.SetXml(stopType.OuterXml))
                        return false;
                    SelectSingle(TabStopEvent, stopDefinition);
                    LoadActions(stop, TabStopActions);
                }
                return true;
            }
            catch (XmlException)
            {
                return false;
            }
        }

        private void LoadActions(XmlNode ruleNode, string tab)
        {
            // Only the direct Actions/Action children of the given StartRule or StopRule are read.
            foreach (XmlNode action in ruleNode.SelectNodes("Actions/Action"))
            {
                string name = action.Attributes["name"]?.Value ?? string.Empty;
                // Definitions may share a function name (start and stop of one feature): the first that
                // takes the XML and is not selected yet.
                IWizDefinition definition = _lists[tab].FirstOrDefault(d => d.FunctionName == name && !d.Selected && d.SetXml(action.OuterXml))
                    ?? _lists[tab].GetSpecificDefinition(typeof(ActionMissing));
                if (definition != null)
                {
                    // For the missing-action fallback, this is where it receives the action's XML;
                    // a matched definition simply takes it again.
                    definition.SetXml(action.OuterXml);
                    definition.Selected = true;
                }
            }
        }

        /// <summary>
        /// Writes Rule/StartRule (RuleType, Conditions with TimeCondition and Condition, Actions)
        /// and Rule/StopRule, in the shape LoadXml reads back.
        /// </summary>
        private string BuildXml()
        {
            StringBuilder sb = new StringBuilder();
            using (StringWriter stringWriter = new StringWriter(sb, CultureInfo.InvariantCulture))
            {
                // No XML declaration is written, since WriteStartDocument is never called.
                XmlTextWriter writer = new XmlTextWriter(stringWriter);
                writer.WriteStartElement("Rule");
                writer.WriteStartElement("StartRule");
                // Requires a selected rule type; First has nothing to return otherwise, which
                // ValidateTab guards against on the type step.
                writer.WriteRaw(Selected(TabRuleType).First().GetXml());
                writer.WriteStartElement("Conditions");
                // Both condition containers are always written, even empty.
                writer.WriteStartElement("TimeCondition");
                WriteConditions(writer, Selected(TabConditions).Where(IsTimeCondition));
                writer.WriteEndElement();
                writer.WriteStartElement("Condition");
                WriteConditions(writer, Selected(TabConditions).Where(d => !IsTimeCondition(d)));
                writer.WriteEndElement();
                writer.WriteEndElement();
                WriteActions(writer, TabActions);
                writer.WriteEndElement();
                writer.WriteStartElement("StopRule");
                // Without a real stop event, StopRule stays empty, which LoadXml reads as no stop
                // part.
                if (StopRuleSelected)
                {
                    writer.WriteRaw(Selected(TabStopEvent).First().GetXml());
                    WriteActions(writer, TabStopActions);
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
                // The writer is not disposed, so Flush is what pushes its buffered output into sb
                // before it is read.
                writer.Flush();
            }
            return sb.ToString();
        }

        private static bool IsTimeCondition(IWizDefinition definition)
        {
            // A class without RuleDefinitionAttribute is not a time condition and is written under
            // Condition.
            RuleDefinitionAttribute attribute = (RuleDefinitionAttribute)Attribute.GetCustomAttribute(definition.GetType(), typeof(RuleDefinitionAttribute));
            return attribute != null && attribute.TimeCondition;
        }

        private static void WriteConditions(XmlTextWriter writer, IEnumerable<IWizDefinition> conditions)
        {
            // Selected conditions A, B and C give A, And, B, And, C; one condition gets no token;
            // none leave the container empty.
            bool first = true;
            foreach (IWizDefinition condition in conditions)
            {
                if (!first)
                    writer.WriteRaw(RuleXmlHelper.GetOperatorToken("And"));
                writer.WriteRaw(condition.GetXml());
                first = false;
            }
        }

        private void WriteActions(XmlTextWriter writer, string tab)
        {
            writer.WriteStartElement("Actions");
            // Actions keep their list order, not the order in which they were checked.
            foreach (IWizDefinition action in Selected(tab))
                writer.WriteRaw(action.GetXml());
            writer.WriteEndElement();
        }

        #endregion

        #region Text

        /// <summary>
        /// The rule as text; with a box, its links are shown as links and remembered for clicks.
        /// </summary>
        private string RuleText(RichTextBox box)
        {
            // Offsets are into the new text, so the old entries must go.
            _shownLinks.Clear();
            StringBuilder sb = new StringBuilder();
            // Writes the heading before the first definition and the separator between later ones;
            // an empty list writes nothing. Conditions X and Y, for example, give a new line, X,
            // the localized "and", then Y.
            Action<string, IEnumerable<IWizDefinition>, string> part = (heading, definitions, separator) =>
            {
                bool first = true;
                foreach (IWizDefinition definition in definitions)
                {
                    sb.Append(first ? heading : separator);
                    AppendDefinitionText(sb, definition);
                    first = false;
                }
            };
            part(string.Empty, Selected(TabRuleType), Environment.NewLine);
            part(Environment.NewLine, Selected(TabConditions), " " + RuleResources.AndText + " ");
            part(Environment.NewLine, Selected(TabActions), Environment.NewLine);
            if (StopRuleSelected)
            {
                // A blank line separates the stop part from the start part.
                part(Environment.NewLine + Environment.NewLine, Selected(TabStopEvent), Environment.NewLine);
                part(Environment.NewLine, Selected(TabStopActions), Environment.NewLine);
            }
            string text = sb.ToString();
            if (box != null)
            {
                // The text goes in first, then each recorded range is coloured and underlined in
                // place.
                box.Text = text;
                foreach (Tuple<int, int, IWizDefinition, LinkParameter> link in _shownLinks)
                {
                    box.Select(link.Item1, link.Item2);
                    // Red marks links that validation flagged as missing, or whose item no longer
                    // exists.
                    box.SelectionColor = link.Item4.MissingSelection ? Color.Red : Color.Blue;
                    box.SelectionFont = new Font(box.Font, FontStyle.Underline);
                }
                // Collapses the selection to the start so no range stays highlighted.
                box.Select(0, 0);
            }
            return text;
        }

        private void AppendDefinitionText(StringBuilder sb, IWizDefinition definition)
        {
            // Counts links across all lines, so placeholders are matched to links in order over
            // the whole description.
            int next = 0;
            foreach (string line in definition.DescriptionTextLines)
            {
                string text = line ?? string.Empty;
                int position = 0;
                // A placeholder is a bracketed run without a closing bracket inside. For example,
                // "Start recording on [devices]" with one link shown as "Camera 1" gives "Start
                // recording on Camera 1".
                foreach (Match placeholder in Regex.Matches(text, @"\[[^\]]*\]"))
                {
                    // Copies the text between the previous placeholder's end and this one.
                    sb.Append(text, position, placeholder.Index - position);
                    if (next < definition.DescriptionLink.Length)
                        AppendLink(sb, definition, definition.DescriptionLink[next++]);
                    else
                        sb.Append(placeholder.Value);
                    position = placeholder.Index + placeholder.Length;
                }
                // Lines are joined with no separator between them.
                sb.Append(text, position, text.Length - position);
            }
            // Links beyond the placeholders follow the description, each after a space.
            while (next < definition.DescriptionLink.Length)
            {
                sb.Append(' ');
                AppendLink(sb, definition, definition.DescriptionLink[next++]);
            }
        }

        private void AppendLink(StringBuilder sb, IWizDefinition definition, LinkParameter link)
        {
            // The shown text is LinkText; for a selected link without LinkText it is the picker's
            // display string; otherwise the raw selection, or empty.
            string shown = link.LinkText;
            if (link.IsSelected && string.IsNullOrEmpty(shown))
                shown = DisplayString(definition, link);
            if (string.IsNullOrEmpty(shown))
                shown = link.Selection ?? string.Empty;
            // The offset is taken before appending. An empty link gets length zero and cannot be
            // hit by a click, though LinkClicked can still find it by id.
            _shownLinks.Add(Tuple.Create(sb.Length, shown.Length, definition, link));
            sb.Append(shown);
        }

        private string DisplayString(IWizDefinition definition, LinkParameter link)
        {
            // With no picker for the type, the raw selection is shown; exceptions other than the
            // three listed propagate.
            try
            {
                IPicker picker = CreatePicker(definition, link);
                return picker != null ? picker.GetDisplayString(link.Selection) : link.Selection;
            }
            catch (Exception ex) when (ex is ConfigurationItemNotFoundException || ex is FormatException || ex is GetServerConfigurationException)
            {
                // The selection names an item that stands no more.
                return link.Selection;
            }
        }

        #endregion

        #region Pickers

        /// <summary>
        /// The picker of a link's type with the link's picker parameters; a link that depends on another link
        /// of its definition (a preset on its camera, a monitor on its video wall) gets that link's selection.
        /// Null for the types no picker of this version stands for (file, hardware, time range).
        /// </summary>
        private IPicker CreatePicker(IWizDefinition definition, LinkParameter link)
        {
            // Pickers read the server manager's offline configuration.
            ConfigurationManager configuration = StaticApp.App.ServerManager.OfflineConfigurationManager;
            // Dependency indexes a link of the same definition; a negative or out-of-range index
            // gives null. For example, a preset link with Dependency 0 gets the selection of link
            // 0, its camera.
            string dependency = link.Dependency >= 0 && link.Dependency < definition.DescriptionLink.Length ? definition.DescriptionLink[link.Dependency].Selection : null;
            // Null when the link carries other parameters or none.
            PickerParameterDevices devices = link.PickerParameters as PickerParameterDevices;
            switch (link.PickerType)
            {
                case PickerType.Event:
                case PickerType.UserDefinedEvents:
                    // An event that depends on a site is a user-defined event of that site.
                    Guid siteId;
                    // A null or non-Guid dependency fails the parse and falls back to the general
                    // event picker.
                    if (Guid.TryParse(dependency, out siteId))
                        return new PickerUserDefinedEventOnSite(siteId, PickerUserDefinedEventOnSite.PickerType.Id);
                    return new PickerEvent(configuration, _imageList);
                case PickerType.TimeOfDay:
                    return new PickerTimeOfDay();
                case PickerType.DayOfWeek:
                    return new PickerDaysOfWeek();
                case PickerType.RelativeTime:
                    // Without relative-time parameters, the Positive range is used.
                    PickerParameterRelativeTime relativeTime = link.PickerParameters as PickerParameterRelativeTime ?? PickerParameterRelativeTime.Positive;
                    return new PickerRelativeTime(relativeTime.MinTime, relativeTime.MaxTime);
                case PickerType.LogEntry:
                    return new PickerLogEntry();
                case PickerType.Notification:
                    return new PickerNotification(configuration, _imageList);
                case PickerType.Devices:
                    if (devices == null)
                        return new PickerDevices(configuration, _imageList, null);
                    return new PickerTriggerAndDevices(configuration, _imageList, devices.DeviceTypes, devices.PtzDevicesOnly, devices.EdgeStorageDevicesOnly,
                        devices.UseTriggeringDevice, devices.UseNoneDevice, devices.UseDevicesFromMetadata, devices.OneDeviceOnly, devices.ShowChildSites);
                case PickerType.DevicesEventDependent:
                    // The sources of the chosen event: devices of its source types.
                    EventType eventType = string.IsNullOrEmpty(dependency) ? null : configuration.EventTypes[new Guid(dependency)];
                    string[] sourceTypes = eventType?.Definition.Sources.Select(s => s.Type).ToArray();
                    return new PickerDevices(configuration, _imageList, sourceTypes);
                case PickerType.StateOnOff:
                    return new PickerStateOnOff();
                case PickerType.PatrollingProfile:
                    return new PickerPatrollingProfile(configuration, _imageList, dependency);
                case PickerType.Preset:
                    return new PickerPreset(configuration, _imageList, dependency);
                case PickerType.RuleVariable:
                    return new PickerRuleVariable(configuration, _imageList);
                case PickerType.TimeProfile:
                    return new PickerTimeProfile(StaticApp.App.VmoClient, _imageList);
                case PickerType.DeviceSettings:
                    return new PickerDeviceSettings(configuration, dependency);
                case PickerType.Recorder:
                    return new PickerRecorder(configuration, _imageList);
                case PickerType.Plugins:
                    return new PickerPlugin(configuration, _imageList);
                case PickerType.Framerate:
                    // Without framerate parameters, the Positive range is used.
                    PickerParameterFramerate framerate = link.PickerParameters as PickerParameterFramerate ?? PickerParameterFramerate.Positive;
                    return new PickerFramerate(framerate.MinFramerate, framerate.MaxFramerate);
                case PickerType.Matrix:
                    return new PickerMatrix(configuration, _imageList);
                case PickerType.String:
                    // The caption comes from the string parameters, else the link's own text.
                    return new PickerString((link.PickerParameters as PickerParameterString)?.Text ?? link.LinkText);
                case PickerType.VideoWall:
                    return new PickerVideoWall();
                case PickerType.VideoWallMonitor:
                    return new PickerVideoWallMonitor(dependency);
                case PickerType.VideoWallPreset:
                    return new PickerVideoWallPreset(dependency);
                case PickerType.Layout:
                    return new PickerLayout();
                case PickerType.Archives:
                    return new PickerArchives();
                case PickerType.Integer:
                    // The parameters are cast directly, so an Integer link must carry
                    // PickerParameterInteger.
                    PickerParameterInteger integer = (PickerParameterInteger)link.PickerParameters;
                    return new PickerInteger(integer.Caption, integer.Min, integer.Max, integer.Offset, integer.Description, integer.RangeDescription);
                case PickerType.Site:
                    return new PickerSite();
                case PickerType.Bookmark:
                    return new PickerBookmark();
                case PickerType.DRARIVEL:
                    // The parameters are cast directly, so this type must carry
                    // PickerParameterDRARIVEL.
                    return new PickerDRARIVEL(((PickerParameterDRARIVEL)link.PickerParameters).DRARIVELFilters, false, _imageList);
                case PickerType.Server:
                    // A plug-in action's server: the management and recording servers.
                    return new PickerServer(ServerTreeSupportedServers.ManagementServer | ServerTreeSupportedServers.RecordingServer);
                case PickerType.RecurringTime:
                    return new PickerRecurringTime();
                case PickerType.AudioMessage:
                    return new PickerAudioMessage(_imageList, (link.PickerParameters as PickerParameterMessage)?.UseFileFromMetadata ?? false);
                default:
                    // Callers treat null as nothing to open (LinkClicked), the raw selection
                    // (DisplayString) and no existence check (ValidateDefinition).
                    return null;
            }
        }

        /// <summary>
        /// A text typed in a one-line input (the string links: a motion window's name, a variable's value, a
        /// monitor's text).
        /// </summary>
        private sealed class PickerString : IPicker
        {
            /// <summary>
            /// Serves as both the dialog's title and its prompt.
            /// </summary>
            private readonly string _caption;

            public PickerString(string caption)
            {
                _caption = caption;
            }

            public string GetChoice(string selection)
            {
                // Cancel gives back the previous selection rather than null, so LinkClicked still
                // stores it and re-renders.
                using (DialogInput dialog = new DialogInput(_caption, _caption, selection))
                    return dialog.ShowDialog() == DialogResult.OK ? dialog.Input : selection;
            }

            public string GetDisplayString(string selection)
            {
                return selection;
            }

            public bool ValidateSelectionExists(string selection)
            {
                // Any typed text counts as existing, so validation only checks that something was
                // typed.
                return true;
            }
        }

        #endregion

        #region Wizard (IDocCallback)

        private bool ShowWizard(bool startOnActionTab)
        {
            // The wizard calls InitializeTab while it is being built, before _wizard is set; that
            // call only records the step.
            using (EventWizard wizard = new EventWizard(this, startOnActionTab))
            {
                _wizard = wizard;
                wizard.ElementName = RuleName;
                wizard.ElementDescription = RuleDescription;
                wizard.CheckBoxActive = RuleActive;
                // A link is clicked where its text is shown.
                wizard.LinkTextsControl.MouseUp += LinkTexts_MouseUp;
                // Fills the first step now that _wizard is set.
                FillTree();
                try
                {
                    // On cancel the Rule properties and RuleXml keep their values, though the
                    // selections in the lists stay as edited.
                    if (wizard.ShowDialog(_owner) != DialogResult.OK)
                        return false;
                    RuleName = wizard.ElementName.Trim();
                    RuleDescription = wizard.ElementDescription;
                    RuleActive = wizard.CheckBoxActive;
                    // XML is built only on OK, from the selections at that moment.
                    RuleXml = BuildXml();
                    return true;
                }
                finally
                {
                    // Cleared in finally so later callbacks, ShowErrors and InitializeTab, see no
                    // open wizard.
                    _wizard = null;
                }
            }
        }

        private void LinkTexts_MouseUp(object sender, MouseEventArgs e)
        {
            // Any mouse button counts; the character under the pointer is matched against the
            // half-open ranges in _shownLinks.
            int index = _wizard.LinkTextsControl.GetCharIndexFromPosition(e.Location);
            Tuple<int, int, IWizDefinition, LinkParameter> link = _shownLinks.FirstOrDefault(l => index >= l.Item1 && index < l.Item1 + l.Item2);
            if (link != null)
                LinkClicked(link.Item4.LinkId);
        }

        private void FillTree()
        {
            // Rebuilds the tree from the current step's list; hidden definitions are not listed
            // but keep their selection.
            UltraTree tree = _wizard.TopTreeControl;
            _fillingTree = true;
            tree.BeginUpdate();
            tree.Nodes.Clear();
            foreach (IWizDefinition definition in _lists[_currentTab].Where(d => !d.Hidden))
            {
                UltraTreeNode node = tree.Nodes.Add(definition.UniqueId, definition.SelectionText);
                // SelectionChanged reads the definition back from the node's Tag.
                node.Tag = definition;
                node.CheckedState = definition.Selected ? CheckState.Checked : CheckState.Unchecked;
            }
            tree.EndUpdate();
            _fillingTree = false;
            // The text is re-rendered on every fill, so link offsets match what is shown.
            RuleText(_wizard.LinkTextsControl);
        }

        public void InitializeTab(string tabId, out bool noStopRuleSelected)
        {
            _currentTab = tabId;
            // Reports whether no real stop event is selected.
            noStopRuleSelected = !StopRuleSelected;
            // The wizard shows its first step while it is being built.
            if (_wizard != null)
                FillTree();
        }

        public void SelectionChanged(string tabId, UltraTreeNode node, out bool noStopRuleSelected)
        {
            // Check changes caused by FillTree are ignored; the out flag is still reported.
            if (!_fillingTree)
            {
                IWizDefinition definition = (IWizDefinition)node.Tag;
                bool selected = node.CheckedState == CheckState.Checked;
                if (tabId == TabRuleType || tabId == TabStopEvent)
                {
                    // One rule type and one stop event: the checked one replaces the other.
                    if (selected)
                        SelectSingle(tabId, definition);
                    // A different type rebuilds the condition, action and stop lists, dropping
                    // their choices; re-checking the same type keeps them.
                    if (tabId == TabRuleType && SelectedRuleType != _listsRuleType)
                        LoadRuleTypeLists(SelectedRuleType);
                    // Redraws so the previously checked node shows unchecked.
                    FillTree();
                }
                else
                {
                    // Conditions, actions and stop actions are many-of-many; only the text needs
                    // updating.
                    definition.Selected = selected;
                    RuleText(_wizard.LinkTextsControl);
                }
            }
            noStopRuleSelected = !StopRuleSelected;
        }

        private void SelectSingle(string tab, IWizDefinition definition)
        {
            // Compares by reference; the given definition ends up the step's only selection.
            foreach (IWizDefinition other in _lists[tab].Where(d => d != definition))
                other.Selected = false;
            definition.Selected = true;
        }

        public void LinkClicked(string linkId)
        {
            // Only links in the currently rendered text can be opened.
            Tuple<int, int, IWizDefinition, LinkParameter> shown = _shownLinks.FirstOrDefault(l => l.Item4.LinkId == linkId);
            if (shown == null)
                return;
            IWizDefinition definition = shown.Item3;
            LinkParameter link = shown.Item4;
            // A link whose dependency has no selection yet, such as a preset before its camera is
            // chosen, shows the link's own warning instead of a picker.
            if (link.Dependency >= 0 && link.Dependency < definition.DescriptionLink.Length && !definition.DescriptionLink[link.Dependency].IsSelected)
            {
                Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, link.DependencyErrorText, _wizard);
                return;
            }
            IPicker picker = CreatePicker(definition, link);
            if (picker == null)
                return;
            string selection = picker.GetChoice(link.Selection);
            // Null means the picker was cancelled; nothing changes.
            if (selection == null)
                return;
            // An empty selection clears the display string without asking the picker.
            link.SetSelection(selection, selection.Length > 0 ? picker.GetDisplayString(selection) : string.Empty);
            // Clears the red mark left by validation.
            link.MissingSelection = false;
            // The definition is told which link changed before the text is re-rendered.
            definition.SelectionChanged(linkId);
            RuleText(_wizard.LinkTextsControl);
        }

        public bool ValidateTab(string tabId)
        {
            // Checks only the selected definitions on this step.
            List<string> errors = Selected(tabId).SelectMany(ValidateDefinition).ToList();
            // The type and stop steps need one selection; the no-stop event counts, so the stop
            // step passes when it is chosen.
            if ((tabId == TabRuleType || tabId == TabStopEvent) && !Selected(tabId).Any())
                errors.Add(RuleResources.MissingSelections);
            return ShowErrors(errors);
        }

        public bool ValidateAll()
        {
            // Adds a rule name and, with a real stop event, a stop action to the checks
            // ValidateRule makes.
            List<string> errors = new List<string>();
            if (string.IsNullOrWhiteSpace(_wizard.ElementName))
                errors.Add(RuleResources.MissingRuleName);
            errors.AddRange(AllSelected().SelectMany(ValidateDefinition));
            if (!Selected(TabActions).Any())
                errors.Add(RuleResources.MissingAction);
            if (StopRuleSelected && !Selected(TabStopActions).Any())
                errors.Add(RuleResources.MissingRequiredStopAction);
            return ShowErrors(errors);
        }

        /// <summary>
        /// Another step follows the actions where the rule type has a stop event.
        /// </summary>
        public bool StopActionsSupported
        {
            get
            {
                WizDefinitionCollection stopEvents;
                // True when the stop list offers anything besides the no-stop definition; false
                // before the lists are loaded.
                return _lists.TryGetValue(TabStopEvent, out stopEvents) && stopEvents.Any(d => !(d is TypeNoStopAction));
            }
        }

        /// <summary>
        /// A lazy iterator that sets each link's MissingSelection as it goes, so callers must
        /// enumerate it fully to get every error and flag.
        /// </summary>
        private IEnumerable<string> ValidateDefinition(IWizDefinition definition)
        {
            string error;
            // The definition's own check comes first, then each link.
            if (!definition.Validate(out error))
                yield return error;
            foreach (LinkParameter link in definition.DescriptionLink)
            {
                // The flag is reset on every pass, so a link that is now filled loses its red
                // mark.
                link.MissingSelection = !link.IsSelected;
                if (link.MissingSelection)
                {
                    yield return string.Format(CultureInfo.CurrentCulture, RuleResources.RuleErrorEntry, link.LinkText);
                    // An empty link gets no existence check.
                    continue;
                }
                IPicker picker;
                try
                {
                    picker = CreatePicker(definition, link);
                }
                catch (FormatException)
                {
                    picker = null;
                }
                // A picker that no longer finds the selected item marks the link missing, shown
                // red on the next render.
                if (picker != null && !picker.ValidateSelectionExists(link.Selection))
                {
                    link.MissingSelection = true;
                    yield return string.Format(CultureInfo.CurrentCulture, RuleResources.RuleErrorEntry, link.LinkText);
                }
            }
        }

        private bool ShowErrors(List<string> errors)
        {
            // Re-rendering first lets the red marks appear behind the message.
            if (_wizard != null)
                RuleText(_wizard.LinkTextsControl);
            if (errors.Count == 0)
                return true;
            // Duplicate messages are shown once, for example two missing links with the same text;
            // the wizard is the parent when open, else the owner.
            Utils.ShowMessageAsWarning(RuleResources.MissingSelectionHeader, string.Join(Environment.NewLine, errors.Distinct()), (IWin32Window)_wizard ?? _owner);
            return false;
        }

        #endregion
    }
}
