/*
 * Maps keystrokes to application actions for each shortcut group, stores the user's bindings as
 * XML in a per-user custom setting, and provides the options panel and export hooks. A static
 * table of built-in bindings and a list of reserved keys are built once; user bindings live in
 * _assigments, keyed by GroupKey with ParamAction values. DoInit subscribes to key and
 * system-information events, and each system-information change either reloads bindings from the
 * server or clears them. On key down the Global group is tried first, then the group for the
 * current workspace state, and a matched IDoubleAction is remembered so key up can pass it to
 * Invoke2. TrySaveChanges copies the options view model's bindings, serializes them and writes
 * them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;

using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace.CameraView;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ClientSettings;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.UI.Settings;
using VideoOS.RemoteClient.Plugin.KeyboardSupport.resources;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.UI.Common.WPF.Components.Settings;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
    public class KeyboardPlugin : ExtensionPluginBase, IOptionsPanelWPFComponent, IExportPlugin, IFileMappingExporter, ICustomSettingsExporterPlugin
    {
        /// <summary>
        /// Reserved keys: every key in _staticAssignments once, plus F1, Tab, Shift+Tab and
        /// Ctrl+Tab. LoadConfiguration drops saved bindings on any of these.
        /// </summary>
        private static IList<Keys> _staticAssignedKeys;
        /// <summary>
        /// Built-in bindings, keyed by GroupKey with ParamAction values. On key down they are
        /// checked before user bindings for the workspace group. They are never written to XML.
        /// </summary>
        private static Hashtable _staticAssignments;
        static KeyboardPlugin()
        {
            _staticAssignments = new Hashtable();

            // F11 toggles full screen in Live and Playback only; there is no built-in for Setup or
            // Global.
            _staticAssignments[new GroupKey(Keys.F11, KeyboardShortcutGroup.Live)] = new ParamAction(new ToggleFullscreenViewAction().FullName, string.Empty);
            _staticAssignments[new GroupKey(Keys.F11, KeyboardShortcutGroup.Playback)] = new ParamAction(new ToggleFullscreenViewAction().FullName, string.Empty);

            // Keys.F3 | Keys.Control is one combined value that matches KeyEventArgs.KeyData for
            // Ctrl+F3. It is a separate entry from plain F3, although both open search.
            _staticAssignments[new GroupKey(Keys.F3 | Keys.Control, KeyboardShortcutGroup.Live)] = new ParamAction(new SearchAction().FullName, string.Empty);
            _staticAssignments[new GroupKey(Keys.F3 | Keys.Control, KeyboardShortcutGroup.Playback)] = new ParamAction(new SearchAction().FullName, string.Empty);

            _staticAssignments[new GroupKey(Keys.F3, KeyboardShortcutGroup.Live)] = new ParamAction(new SearchAction().FullName, string.Empty);
            _staticAssignments[new GroupKey(Keys.F3, KeyboardShortcutGroup.Playback)] = new ParamAction(new SearchAction().FullName, string.Empty);

            // Collects distinct keys across groups. The six entries give three keys (F11, Ctrl+F3,
            // F3), and the four added below bring the total to seven.
            List<Keys> assignedKeys = new List<Keys>();
            foreach (var key in _staticAssignments.Keys)
            {
                if (!assignedKeys.Contains(((GroupKey)key).Key))
                {
                    assignedKeys.Add(((GroupKey)key).Key);
                }
            }

            assignedKeys.Add(Keys.F1);
            assignedKeys.Add(Keys.Tab);
            assignedKeys.Add(Keys.Shift | Keys.Tab);
            assignedKeys.Add(Keys.Control | Keys.Tab);

            _staticAssignedKeys = assignedKeys.ToArray();
        }

        /// <summary>
        /// Identifies the per-user custom setting that holds the bindings XML; the same Guid is
        /// used to load, save and export.
        /// </summary>
        private readonly Guid _keyboardSettingsGuid = new Guid("79C45323-B159-48bb-BA64-E8DC3F686E04");

        // Key:GroupKey, Value:ParamAction
        Hashtable _assigments = new Hashtable();

        /// <summary>
        /// Last setting data read from or sent to the server. Null means none is loaded yet;
        /// TrySaveChanges then creates one starting at version 0.
        /// </summary>
        private CustomSettingData _keyboardSettingsData;

        /// <summary>
        /// Set on key down when the matched action is an IDoubleAction, together with the
        /// parameters used at that moment. Key up reads it, and it is cleared only at the start of
        /// the next key down.
        /// </summary>
        private IDoubleAction _doubleAction;
        List<object> _doubleActionParameters;

        public KeyboardPlugin()
        {
            AutomationId = "KeyboardCore";
        }

        public override Guid Id => new Guid("39F290FB-6D5C-412b-88D1-A7BB8C0FA76E");

        #region Init/Close

        public override bool PluginLicenseOk => true;

        /// <summary>
        /// No bindings are loaded here; that waits for SystemInformationChangedEvent. DoClose must
        /// detach these same three handlers.
        /// </summary>
        protected override void DoInit()
        {
            ControllerManager.ApplicationController.KeyboardEvents.KeyDownEvent += ApplicationController_KeyDownEvent;
            ControllerManager.ApplicationController.KeyboardEvents.KeyUpEvent += ApplicationController_KeyUpEvent;
            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
        }

        protected override void DoClose()
        {
            ControllerManager.ApplicationController.KeyboardEvents.KeyDownEvent -= ApplicationController_KeyDownEvent;
            ControllerManager.ApplicationController.KeyboardEvents.KeyUpEvent -= ApplicationController_KeyUpEvent;
            ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
        }
        #endregion Init/Close

        #region Public properties

        /// <summary>
        /// Assigments
        /// </summary>
        public Hashtable Assigments => _assigments;

        public static IList<Keys> StaticAssignedKeys => _staticAssignedKeys;

        #endregion Public properties

        #region Private methods

        /// <summary>
        /// Rebuilds _assigments from the user's stored custom setting. A missing setting, missing
        /// data or unparsable XML leaves no user bindings.
        /// </summary>
        protected async Task LoadConfiguration()
        {
            // Cleared before the await, so no old bindings stay active during the server call or
            // after an empty result.
            Assigments.Clear();
            _keyboardSettingsData = null;

            CustomSetting customSetting = await ControllerManager.ServerCommandController.GetCustomSettingDataUser2Async(_keyboardSettingsGuid, CancellationToken.None, true);
            if (customSetting != null)
            {
                _keyboardSettingsData = customSetting.CustomSettingData;
                if (_keyboardSettingsData != null)
                {
                    XmlDocument doc = new XmlDocument();
                    // Malformed stored XML sets doc to null instead of throwing, so the plugin
                    // continues with no user bindings.
                    try
                    {
                        doc.LoadXml(_keyboardSettingsData.CustomSettingDataXml.OuterXml);
                    }
                    catch
                    {
                        doc = null;
                    }

                    if (doc != null)
                    {
                        string xmlString = doc.OuterXml;
                        // Cuts out one occurrence of the xmlns attribute built from the document's
                        // NamespaceURI before reparsing, because the XPath below uses unprefixed
                        // element names.
                        string removeString = "xmlns=\"" + doc.NamespaceURI + "\"";
                        if (xmlString.Contains(removeString))
                        {
                            xmlString = xmlString.Substring(0, xmlString.IndexOf(removeString)) + xmlString.Substring(xmlString.IndexOf(removeString) + removeString.Length);
                        }

                        XmlDocument newDoc = new XmlDocument();
                        newDoc.LoadXml(xmlString);
                        XmlNodeList nodes = newDoc.SelectNodes("/keyboardsettings/keysetting");
                        foreach (XmlElement keySettingElement in nodes)
                        {
                            // The key attribute holds the integer value of the combined Keys
                            // flags, as CreateAssignmentsXmlDocument writes it.
                            Keys key = (Keys)int.Parse(keySettingElement.GetAttribute("key"), CultureInfo.InvariantCulture);
                            // Saved bindings on reserved keys are ignored, so the built-in and
                            // navigation keys cannot be rebound.
                            if (StaticAssignedKeys.Contains(key))
                                continue;
                            // Enum.Parse accepts the numeric string that
                            // CreateAssignmentsXmlDocument writes as well as a member name. A
                            // later keysetting with the same key and group overwrites an earlier
                            // one.
                            KeyboardShortcutGroup group = (KeyboardShortcutGroup)Enum.Parse(typeof(KeyboardShortcutGroup), keySettingElement.GetAttribute("group"));
                            Assigments[new GroupKey(key, group)] = new ParamAction(keySettingElement.GetAttribute("action"), keySettingElement.GetAttribute("parameter"));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Turns a semicolon-separated parameter string into typed values matching the action's
        /// Types. For example, with Types [string, int], "cam1;5" gives ["cam1", 5], while "cam1",
        /// "cam1;" and "cam1;x" all give null. An action that is not an IParameterAction gives an
        /// empty list.
        /// </summary>
        public static List<object> ExtractParameters(string actionFullName, string actionParameter)
        {
            List<object> actionParameters = new List<object>();
            if (ActionsManager.GetAction(actionFullName) is IParameterAction)
            {
                var action = ActionsManager.GetAction(actionFullName) as IParameterAction;
                if (action != null)
                {
                    string[] splittedParams = actionParameter.Split(';');
                    // True when the segment count differs from the number of parameter types.
                    bool results = splittedParams.GetLength(0) != action.Types.Count;
                    bool emptyStrings = false;
                    // Any empty segment rejects the whole string, for example "a;;b" or a trailing
                    // ';'.
                    foreach (var param in splittedParams)
                    {
                        if (string.IsNullOrEmpty(param))
                        {
                            emptyStrings = true;
                            break;
                        }
                    }

                    if (results || emptyStrings)
                        return null;

                    int index = 0;
                    foreach (var type in action.Types)
                    {
                        // Strings are taken as they are; index advances only when a segment is
                        // used.
                        if (type == typeof(string))
                        {
                            actionParameters.Add(splittedParams[index++]);
                            continue;
                        }
                        object parameter = Activator.CreateInstance(type);
                        try
                        {
                            // Other types go through their TypeConverter. A conversion exception
                            // stops the loop and leaves the list short, so the count check below
                            // returns null.
                            TypeConverter converter = TypeDescriptor.GetConverter(type);
                            if (parameter == null || converter == null)
                            {
                                actionParameters.Clear();
                                break;
                            }

                            parameter = converter.ConvertFrom(splittedParams[index++]);
                            actionParameters.Add(parameter);
                        }
                        catch (Exception)
                        {
                            break;
                        }
                    }

                    // Any early stop leaves fewer values than types, and the whole result is then
                    // rejected.
                    if (actionParameters.Count != action.Types.Count)
                        return null;
                }
            }

            return actionParameters;
        }

        private void ApplicationController_KeyDownEvent(object sender, KeyEventArgs e)
        {
            if(!PluginLicenseOk)
            {
                return;
            }

            // Reset first, so a key that matches no double action leaves key up with nothing to
            // invoke.
            _doubleAction = null;
            //First call Global command
            object o = Assigments[new GroupKey(e.KeyData, KeyboardShortcutGroup.Global)];
            if (o != null)
            {
                ParamAction info = (ParamAction)o;
                List<object> parameters = null;
                // When extraction fails or yields no values, the action is skipped, yet the key is
                // still marked handled below.
                if (ActionsManager.GetAction(info.ActionFullName) is IParameterAction)
                {
                    parameters = ExtractParameters(info.ActionFullName, info.ActionParameter);
                    if (parameters != null && parameters.Count > 0)
                        ActionsManager.Invoke(info.ActionFullName, parameters.ToArray());
                }
                else
                    ActionsManager.Invoke(info.ActionFullName);

                e.Handled = true;

                if (ActionsManager.GetAction(info.ActionFullName) is IDoubleAction)
                {
                    _doubleAction = ActionsManager.GetAction(info.ActionFullName) as IDoubleAction;
                    _doubleActionParameters = parameters;
                }
            }
            // Stops here if ControllerManager has been disposed, because the group lookup below
            // goes through its controllers.
            if (ControllerManager.IsDisposed)
                return;

            //Notice maybe e.Handled is true now
            //Add group depending on which workspace we're in
            KeyboardShortcutGroup group = GetKeyboardGroupFromCurrentWorkspaceState();

            // Built-ins win over user bindings in the same group. One press can fire both a Global
            // binding and a group binding.
            o = _staticAssignments[new GroupKey(e.KeyData, group)];
            if (o == null)
                o = Assigments[new GroupKey(e.KeyData, group)];

            if (o != null)
            {
                ParamAction info = (ParamAction)o;
                List<object> parameters = null;
                if (ActionsManager.GetAction(info.ActionFullName) is IParameterAction)
                {
                    parameters = ExtractParameters(info.ActionFullName, info.ActionParameter);
                    if (parameters != null && parameters.Count > 0)
                        ActionsManager.Invoke(info.ActionFullName, parameters.ToArray());
                }
                else
                    ActionsManager.Invoke(info.ActionFullName);
                e.Handled = true;

                // A double action already recorded from the Global binding is kept, so at most one
                // double action is remembered per press.
                if (_doubleAction == null && ActionsManager.GetAction(info.ActionFullName) is IDoubleAction)
                {
                    _doubleAction = ActionsManager.GetAction(info.ActionFullName) as IDoubleAction;
                    _doubleActionParameters = parameters;
                }
            }
        }

        /// <summary>
        /// Reads the state of the selected workroom in the globally selected window. Setup is
        /// checked before IsLive; any other non-live state maps to Playback.
        /// </summary>
        private KeyboardShortcutGroup GetKeyboardGroupFromCurrentWorkspaceState()
        {
            IWorkSpaceController workSpaceController = ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.SelectedWorkroom.WorkSpaceController;
            if (workSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                return KeyboardShortcutGroup.Setup;

            if (workSpaceController.IsLive)
                return KeyboardShortcutGroup.Live;

            return KeyboardShortcutGroup.Playback;
        }

        /// <summary>
        /// Does not clear _doubleAction, so each key up until the next key down invokes it again. A
        /// parameter action with no stored values is skipped.
        /// </summary>
        private void ApplicationController_KeyUpEvent(object sender, KeyEventArgs e)
        {
            if (!PluginLicenseOk) return;

            if (_doubleAction != null)
            {
                if (_doubleAction is IParameterAction)
                {
                    if (_doubleActionParameters != null && _doubleActionParameters.Count > 0)
                    {
                        ActionsManager.Invoke2(_doubleAction, _doubleActionParameters.ToArray());
                    }
                }
                else
                    ActionsManager.Invoke2(_doubleAction);
            }
        }

        /// <summary>
        /// Non-null system information triggers a reload from the server; null clears the bindings
        /// and the loaded setting data.
        /// </summary>
        private async void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            if (ControllerManager.ApplicationController.SystemInformation != null)
                await LoadConfiguration();
            else
            {//Clear everything
                Assigments.Clear();
                _keyboardSettingsData = null;
            }
        }

        #endregion Private methods

        #region IOptionsPanel Members

        /// <summary>
        /// Returns false only when the option exists as an EnumOption set to Unavailable; a missing
        /// option counts as enabled.
        /// </summary>
        public bool OptionsEnabled
        {
            get
            {
                EnumOption keyboardOption = ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.KeyboardOverlayButtonAvailable) as EnumOption;
                if (keyboardOption != null && (OptionAvailable)keyboardOption.Value == OptionAvailable.Unavailable)
                {
                    return false;
                }
                return true;
            }
        }

        public string OptionsTitle => Strings.Keyboard_OptionsTitle;

        private SettingsControl _keyboardOptionsUserControl;
        private SettingsControlViewModel _viewModel;
        /// <summary>
        /// Built once and cached until CloseOptionsUserControl. The view model gets this plugin,
        /// and TrySaveChanges later reads its Assigments.
        /// </summary>
        public System.Windows.Controls.UserControl GetOptionsUserControl()
        {
            if (_keyboardOptionsUserControl == null)
            {
                _viewModel = new SettingsControlViewModel(this);
                _keyboardOptionsUserControl = new SettingsControl(_viewModel);
            }
            return _keyboardOptionsUserControl;
        }

        // Create Xml Document from Assignments
        private XmlDocument CreateAssignmentsXmlDocument()
        {
            // Writes one keysetting per user binding, with key and group as invariant integers,
            // which matches what LoadConfiguration parses. Element order follows Hashtable
            // enumeration, and built-ins are not included.
            XmlDocument doc = new XmlDocument();
            var root = doc.CreateElement("keyboardsettings");
            doc.AppendChild(root);
            if (_assigments != null)
            {
                foreach (DictionaryEntry entry in _assigments)
                {
                    var keysetting = doc.CreateElement("keysetting");
                    root.AppendChild(keysetting);
                    keysetting.SetAttribute("key", ((int)((GroupKey)entry.Key).Key).ToString(CultureInfo.InvariantCulture));
                    keysetting.SetAttribute("group", ((int)((GroupKey)entry.Key).Group).ToString(CultureInfo.InvariantCulture));
                    keysetting.SetAttribute("action", ((ParamAction)entry.Value).ActionFullName);
                    keysetting.SetAttribute("parameter", ((ParamAction)entry.Value).ActionParameter);
                }
            }
            return doc;
        }

        public bool TrySaveChanges(out string errorMessage)
        {
            errorMessage = string.Empty;
            if (_viewModel != null)
            {
                // A key that was entered but not assigned is settled first: Yes assigns it, No
                // clears it, and only then are the view model's bindings copied.
                if (_viewModel.UnassignedKey())
                {
                    if (WpfMessageBox.Show(_keyboardOptionsUserControl,
                        Strings.Keyboard_UnassignedKeyErrorMessageBoxText,
                        Strings.Keyboard_UnassignedKeyErrorMessageBoxTitle,
                        WpfMessageBoxButton.YesNo) == WpfMessageBoxResult.Yes)
                    {
                        _viewModel.AssignKey();
                    }
                    else
                    {
                        _viewModel.ClearKey();
                    }
                }

                // Copied into a new Hashtable, so later edits in the view model do not change live
                // bindings until the next save.
                _assigments = new Hashtable(_viewModel.Assigments);

                // Create XmlDocument from the assignments
                XmlDocument doc = CreateAssignmentsXmlDocument();
                if (_keyboardSettingsData == null)
                {
                    _keyboardSettingsData = new CustomSettingData();
                    _keyboardSettingsData.DataVersion = 0;
                }

                // The version is raised before sending. UnspecifiedError rolls it back and sets a
                // message. ModifiedError returns false with an empty message and keeps the raised
                // version.
                _keyboardSettingsData.DataVersion++;
                _keyboardSettingsData.CustomSettingDataXml = doc.SelectSingleNode("/keyboardsettings");
                // Blocks the calling thread until the server call finishes.
                var setAssetCustomDataResult = Task.Run(async () => await ControllerManager.ServerCommandController.SetCustomSettingDataUser2Async(_keyboardSettingsGuid, _keyboardSettingsData, true, CancellationToken.None, true)).Result;
                switch (setAssetCustomDataResult)
                {
                    case SetCustomSettingResultType.Success:
                        return true;
                    case SetCustomSettingResultType.ModifiedError:
                        return false;
                    case SetCustomSettingResultType.UnspecifiedError:
                        errorMessage = Strings.Keyboard_SaveSettingsErrorUnspecified;
                        _keyboardSettingsData.DataVersion--;
                        return false;
                }
            }

            // Without a view model (panel never opened, or already closed) there is nothing to
            // save, which counts as success. Any result not listed above also ends here.
            return true;
        }

        public void CloseOptionsUserControl()
        {
            // Dropping both makes the next GetOptionsUserControl build a fresh view model and
            // control.
            _keyboardOptionsUserControl = null;
            _viewModel = null;
        }

        /// <summary>
        /// Help opens only while the options control exists; otherwise false tells the caller
        /// nothing was shown.
        /// </summary>
        public bool ShowHelp()
        {
            if (_keyboardOptionsUserControl != null)
            {
                ApplicationController.ShowHelp(13);
                return true;
            }
            return false;
        }
        #endregion

        #region IAutomationTestVisible Members

        public string AutomationId { get; private set; }

        #endregion

        #region IExporterPluginBasic Members
        /// <summary>
        /// The plugin returns itself as the only exporter, and only when
        /// settings.ExportingSmartClientPlayerFormat is set; otherwise it returns null.
        /// </summary>
        public IList<IExporter> CreateExporters(IExporterSettings settings)
        {
            if (settings.ExportingSmartClientPlayerFormat)
            {
                List<IExporter> exp = new List<IExporter>();
                exp.Add(this);
                return exp;
            }
            else
                return null;
        }
        #endregion // IExporterPluginBasic Members

        #region IExporter Members

        public bool IncludeInExport => true;

        public List<ViewerMapping> GetExportFileMappings(DirectoryInfo sourceBaseDir)
        {
            List<ViewerMapping> maps = ViewerMappingHelper.GetFullContentMapping(sourceBaseDir);
            return maps;
        }

        #region ICustomSettingsExporterPlugin Members

        public IDictionary<Guid, CustomSettingData> GetCustomSettingDataGlobal => null;

        /// <summary>
        /// Exports the current user bindings under the same Guid with DataVersion fixed at 1,
        /// whatever version is stored. CreateAssignmentsXmlDocument always returns a document, so
        /// this returns a one-entry dictionary.
        /// </summary>
        public IDictionary<Guid, CustomSettingData> GetCustomSettingDataUser
        {
            get
            {
                // Create Xml Document from Assignments
                XmlDocument doc = CreateAssignmentsXmlDocument();

                    if (doc != null)
                    {
                        CustomSettingData data = new CustomSettingData();
                        data.DataVersion = 1;
                        data.CustomSettingDataXml = doc.SelectSingleNode("/keyboardsettings");

                        Dictionary<Guid, CustomSettingData> dataCollection = new Dictionary<Guid, CustomSettingData>();
                        dataCollection.Add(_keyboardSettingsGuid, data);

                        return dataCollection;
                    }
                return null;
            }
        }
        #endregion

        #endregion
    }
}
