/*
 * Joystick extension plugin that starts working once the application configuration exists. It then
 * creates a JoystickManager, connects the attached joysticks, subscribes to their axis, button and
 * pan/tilt events, and loads the per-user JoystickSettings XML that maps axes and buttons to
 * actions. Each input event passes license, configuration and Enabled checks before becoming an
 * ActionsManager call: pan/tilt goes through PtzJoystickPanTiltAction, zoom through
 * PtzJoystickZoomAction, and other mappings by action name. Hot-plug notifications are posted to
 * the WPF dispatcher, which reconnects, resubscribes and reloads the configuration. The options
 * panel takes over the live configuration while open and saves it back to user settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using VideoOS.Diagnostics.Logging;
using VideoOS.Common.Definition;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.UI.Settings;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using resources = VideoOS.RemoteClient.Plugin.JoystickSupport.resources;
using configuration = VideoOS.RemoteClient.Plugin.JoystickSupport.Configuration;

namespace VideoOS.RemoteClient.Plugin.JoystickSupport
{
    /// <summary>
    /// Summary description for JoystickPlugin.
    /// </summary>
    public class JoystickPlugin : ExtensionPluginBase, IOptionsPanelWPFComponent, IAutomationTestVisible, IComponentIdentity
    {
        /// <summary>
        /// Stays null until the first configuration change that has a non-null configuration, and
        /// DoClose checks for that case.
        /// </summary>
        protected JoystickManager _joystickManager;
        /// <summary>
        /// The live mapping. It is null before loading, when there is no application configuration,
        /// or while the options control exists, and every input handler returns early in those
        /// cases.
        /// </summary>
        protected configuration.Configuration _joystickConfiguration;
        /// <summary>
        /// Records the result of the latest connect attempt. OptionsEnabled returns it unless the
        /// scheme option overrides it.
        /// </summary>
        bool _optionsUserControlEnabled;
        /// <summary>
        /// The last IDoubleAction started by a button press. Any later mapped button event with
        /// value 0 passes it to Invoke2, and this code never clears it.
        /// </summary>
        private IDoubleAction _doubleAction = null;
        
        /// <summary>
        /// Created on demand by GetOptionsUserControl and dropped by CloseOptionsUserControl.
        /// </summary>
        private JoystickSetupControl _joystickOptionsUserControl = null;

        public override Guid Id
        {
            get
            {
                return new Guid("1FB81773-0616-45df-9180-B05389759F8E");
            }
        }

        public override bool PluginLicenseOk
        {
            get
            {
                // Only reflects whether the application is offline. Every input handler rechecks
                // it, so going offline stops joystick actions without unsubscribing.
                return !ControllerManager.ApplicationController.IsOffline;
            }
        }

        #region Event Handlers
        /// <summary>
        /// Only the first call that has a configuration builds and connects the manager. Later
        /// calls just reload JoystickSettings and do not reconnect devices. When the connect fails,
        /// no listeners are attached, the options are disabled and a warning box is shown.
        /// </summary>
        private void ApplicationController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            if (ControllerManager.ApplicationController.Configuration != null)
            {
                if (_joystickManager == null)
                {
                    _joystickManager = new JoystickManager(Diagnostics.Logging.LogManager.GetLogger("ClientLogger"));
                    _joystickManager.JoystickAddedOrRemovedEvent += _joystickManager_JoystickAddedOrRemovedEvent;

                    IntPtr windowHandle = Process.GetCurrentProcess().MainWindowHandle;
                    _joystickManager.Init(windowHandle);
                    if (_joystickManager.ConnectToJoysticks() == false)
                    {
                        _optionsUserControlEnabled = false;
                        WpfMessageBox.Show(null, resources.Strings.ConnectionToJoystickFailedText,
                             resources.Strings.ConnectionToJoystickFailedTitle,
                             WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
                    }
                    else
                    {
                        SetUpJoystickListeners();
                        _optionsUserControlEnabled = true;
                    }
                }
                // Runs after the listeners are attached. Besides reading settings, it sets Range,
                // Invert, dead zone and AxisAction on the live axis inputs.
                LoadJoystickConfiguration();
            }
        }

        private void joystickDevice_PanTiltAxisInputValueChangedEvent(
            object sender, JoystickDevice.PanTiltAxisInputValueChangedEventArgs e)
        {
            // Exceptions are swallowed here so a failure in handling cannot travel back into the
            // device code that raised the event.
            try
            {
                HandlePanTiltAxisInputValueChangedEvent(sender, e);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finds the device's axes tagged Pan and Tilt, where the last one wins if several are
        /// tagged, and looks up their configuration. It invokes PtzJoystickPanTiltAction with
        /// value, range and absolute flag for each axis. An axis lacking either an input or a
        /// config entry contributes 0, 0, false, and nothing is invoked if neither has config.
        /// Example: a relative pan at 2500 with range 10000 and no tilt config calls Invoke(action,
        /// 2500, 10000, false, 0, 0, false, Guid.Empty, false, true).
        /// </summary>
        private void HandlePanTiltAxisInputValueChangedEvent(
            object sender, JoystickDevice.PanTiltAxisInputValueChangedEventArgs e)
        {

            JoystickDevice joystickDevice = sender as JoystickDevice;
            if (joystickDevice == null)
            {
                return;
            }
            if (PluginLicenseOk == false)
            {
                return;
            }
            if (_joystickConfiguration == null)
                return;

            if (_joystickConfiguration.Enabled == false)
                return;

            JoystickAxisInput panAxis = null;
            JoystickAxisInput tiltAxis = null;
            foreach (JoystickAxisInput input in joystickDevice.JoystickAxisList)
            {
                // LoadJoystickConfiguration sets AxisAction to Pan or Tilt only in its
                // relative-axis branch, so only relative axes are combined here.
                if (input.AxisAction == JoystickAxisInput.AxisActions.Pan)
                {
                    panAxis = input;
                }
                else if (input.AxisAction == JoystickAxisInput.AxisActions.Tilt)
                {
                    tiltAxis = input;
                }
            }

            configuration.Axis panAxisCfg = null;
            configuration.Axis tiltAxisCfg = null;
            configuration.Joystick joystickCfg = _joystickConfiguration.GetJoystick(joystickDevice.Id);
            if (joystickCfg != null)
            {
                if (panAxis != null)
                {
                    panAxisCfg = joystickCfg.GetAxis(panAxis.Id);
                }
                if (tiltAxis != null)
                {
                    tiltAxisCfg = joystickCfg.GetAxis(tiltAxis.Id);
                }
            }

            bool foundConfig = false;
            int panValue = 0;
            int panRange = 0;
            bool panAbsolute = false;
            if (panAxis != null && panAxisCfg != null)
            {
                panValue = panAxis.Value;
                panRange = panAxis.Range;
                panAbsolute = panAxisCfg.Absolute;
                foundConfig = true;
            }
            int tiltValue = 0;
            int tiltRange = 0;
            bool tiltAbsolute = false;
            if (tiltAxis != null && tiltAxisCfg != null)
            {
                tiltValue = tiltAxis.Value;
                tiltRange = tiltAxis.Range;
                tiltAbsolute = tiltAxisCfg.Absolute;
                foundConfig = true;
            }
            Trace.WriteLine("PAN-TILT: " + panValue + ", " + tiltValue + " : " + panRange + ", " + tiltRange + " : " + panAbsolute + ", " + tiltAbsolute);
            if (foundConfig)
            {
                IAction action = ActionsManager.GetAction(typeof (PtzJoystickPanTiltAction));
                if (action != null)
                {
                    ActionsManager.Invoke(action, panValue, panRange, panAbsolute, tiltValue, tiltRange, tiltAbsolute,
                        Guid.Empty, false, true);
                }
            }
        }

        private void joystickAxisInput_InputValueChangedEvent(object sender, JoystickInputBase.InputValueChangedEventArgs e)
        {
            // Pan and tilt axes are skipped because their values arrive together through the
            // device's pan/tilt event. The cast relies on SetUpJoystickListeners attaching this
            // handler only to JoystickAxisInput objects. Unlike button events, this handling runs
            // on the thread that raised the event.
            if (((JoystickAxisInput)sender).AxisAction == JoystickAxisInput.AxisActions.Pan ||
                    ((JoystickAxisInput)sender).AxisAction == JoystickAxisInput.AxisActions.Tilt)
            {
                return;
            }

            try
            {
                HandleJoystickAxisInputValueChanged(((JoystickAxisInput)sender).JoystickDeviceId, ((JoystickAxisInput)sender).Id, e.InputValue);
            }
            catch (Exception)
            {
            }
        }

        private delegate void HandleJoystickAxisInputValueChangedDelegate(Guid joystickId, int buttonId, int inputValue);
        /// <summary>
        /// Resolves the configured axis and the live axis input by id. Both paths pass the new
        /// value, the axis range and the absolute flag. If any link in that chain is missing,
        /// nothing happens.
        /// </summary>
        private void HandleJoystickAxisInputValueChanged(Guid joystickId, int axisId, int inputValue)
        {
            if (PluginLicenseOk == false)
            {
                return;
            }
            if (_joystickConfiguration == null)
                return;

            if (_joystickConfiguration.Enabled == false)
                return;

            configuration.Joystick joystickCfg = _joystickConfiguration.GetJoystick(joystickId);
            if (joystickCfg != null)
            {
                configuration.Axis axis = joystickCfg.GetAxis(axisId);
                if ((axis != null) && (axis.Action != null))
                {
                    JoystickDevice joystick = _joystickManager.GetJoystickDevice(joystickId);
                    if (joystick != null)
                    {
                        JoystickAxisInput axisInput = joystick.GetJoystickAxis(axisId);
                        if (axisInput != null)
                        {
                            // The type must match PtzZoomAction exactly; a subclass would take the
                            // by-name path below.
                            if (axis.Action.GetType() == typeof(PtzZoomAction))
                            {
                                IAction action = ActionsManager.GetAction(typeof(PtzJoystickZoomAction));
                                if (action != null)
                                {
                                    ActionsManager.Invoke(action, inputValue, axisInput.Range, axis.Absolute);
                                }
                            }
                            else
                            {
                                ActionsManager.Invoke(axis.Action.FullName, inputValue, axisInput.Range, axis.Absolute);
                            }
                        }
                    }
                }
            }
        }

        private void joystickButtonInput_InputValueChangedEvent(object sender, JoystickInputBase.InputValueChangedEventArgs e)
        {
            try
            {
                // Button handling is queued to the WPF dispatcher with BeginInvoke, so the action
                // runs on the UI thread. Exceptions thrown inside the queued lambda are not caught
                // by this try.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action (
                        () =>
                            {
                                HandleJoystickButtonInputValueChanged(((JoystickButtonInput) sender).JoystickDeviceId, ((JoystickButtonInput) sender).Id, e.InputValue);
                            } ));
            }
            catch (Exception)
            {
            }
        }

        private void HandleJoystickButtonInputValueChanged(Guid joystickId, int buttonId, int inputValue)
        {
            if (PluginLicenseOk == false)
            {
                return;
            }
            if (_joystickConfiguration == null)
                return;

            if (_joystickConfiguration.Enabled == false)
                return;

            configuration.Joystick joystickCfg = _joystickConfiguration.GetJoystick(joystickId);
            if (joystickCfg != null)
            {
                configuration.Button button = joystickCfg.GetButton(buttonId);
                if ((button != null) && (button.Action != null))
                {
                    // Only the values 128 and 0 are acted on: 128 invokes the mapped action, 0
                    // hands a stored double action to Invoke2, and any other value is ignored.
                    if (inputValue == 128)
                    {
                        // For parameter actions, ExtractParameters converts the ';'-separated
                        // ActionParameter. A null or empty result makes the press do nothing.
                        if (ActionsManager.GetAction(button.Action.FullName) is IParameterAction)
                        {
                            List<object> parameterList = ExtractParameters(button.Action.FullName, button.ActionParameter);
                            if ((parameterList != null) && (parameterList.Count > 0))
                            {
                                ActionsManager.Invoke(button.Action.FullName, parameterList.ToArray());
                            }
                        }
                        else
                        {
                            ActionsManager.Invoke(button.Action.FullName, new object[0]);
                        }

                        //if we're dealing with a doubleAction, margin the action
                        if (button.Action is IDoubleAction)
                        {
                            // The action is remembered after it is invoked, so the next value 0
                            // from any mapped button calls Invoke2 on it.
                            _doubleAction = button.Action as IDoubleAction;
                        }
                    }
                    else if (inputValue == 0 && _doubleAction != null)
                    {
                        ActionsManager.Invoke2(_doubleAction);
                    }
                }
            }
        }

        private void _joystickManager_JoystickAddedOrRemovedEvent(object sender, EventArgs e)
        {
            try
            {
                // Called along the manager's WMI event path. The reconnect is posted to the
                // dispatcher without waiting for it.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(
                    new Action(
                        () =>
                            {
                                HandleJoystickAddedOrRemoved();
                            }));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reconnects all joysticks, then reloads the configuration even after a failed connect,
        /// when the device array is empty. Listeners are attached only to the new device objects
        /// that the reconnect creates.
        /// </summary>
        private void HandleJoystickAddedOrRemoved()
        {
            Console.Out.WriteLine("HandleJoystickAddedOrRemoved: Joystick Has been added or removed. Reconnecing...");
            if (_joystickManager.ConnectToJoysticks() == false)
            {
                _optionsUserControlEnabled = false;
                WpfMessageBox.Show(null, resources.Strings.ConnectionToJoystickFailedText,
                                 resources.Strings.ConnectionToJoystickFailedTitle,
                                 WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
            }
            else
            {
                _optionsUserControlEnabled = true;
                SetUpJoystickListeners();
            }

            LoadJoystickConfiguration();
        }
        #endregion

        #region Plugin Interface Methods
        protected override void DoInit()
        {
            // Only subscribes here; all joystick setup waits for the first configuration change.
            ControllerManager.ApplicationController.ConfigurationChangedEvent += ApplicationController_ConfigurationChangedEvent;
        }

        protected override void DoClose()
        {
            if (_joystickManager != null)
            {
                ControllerManager.ApplicationController.ConfigurationChangedEvent -= ApplicationController_ConfigurationChangedEvent;
                // Close only stops the manager's USB watchers.
                _joystickManager.Close();
            }
        }
        #endregion

        #region protected non-thread safe methods
        /// <summary>
        /// Attaches handlers to every axis, button and pan/tilt event of the devices currently held
        /// by the manager, and is called after each successful connect.
        /// </summary>
        protected void SetUpJoystickListeners()
        {
            foreach (JoystickDevice joystick in _joystickManager.JoystickDevices)
            {
                foreach (JoystickAxisInput joystickAxisInput in joystick.JoystickAxisList)
                {
                    joystickAxisInput.InputValueChangedEvent += joystickAxisInput_InputValueChangedEvent;
                }
                foreach (JoystickButtonInput joystickButtonInput in joystick.JoystickButtonList)
                {
                    joystickButtonInput.InputValueChangedEvent += joystickButtonInput_InputValueChangedEvent;
                }
                joystick.PanTiltAxisInputValueChangedEvent += joystickDevice_PanTiltAxisInputValueChangedEvent;
            }
        }

        /// <summary>
        /// Rebuilds _joystickConfiguration from the JoystickSettings user setting, or starts an
        /// empty Configuration when the setting is absent. It lets the configuration add entries
        /// for newly attached joysticks, gives those default axis actions and saves the settings,
        /// then applies each configured axis to its live input. It dereferences _joystickManager.
        /// </summary>
        protected void LoadJoystickConfiguration()
        {
            if (ControllerManager.ApplicationController.Configuration == null)
            {
                _joystickConfiguration = null;
                return;
            }

            XmlDocument xmlDocument = ControllerManager.ApplicationController.Configuration.LocalSettingManager.GetUserSetting("JoystickSettings");
            if (xmlDocument != null)
            {
                _joystickConfiguration = new configuration.Configuration(xmlDocument);
            }
            else
            {
                _joystickConfiguration = new configuration.Configuration();
            }
            
            List<configuration.Joystick> newJoysticks = new List<configuration.Joystick>();
            try
            {
                // If a FileLoadException occurs, a DirectInput load warning is shown and
                // newJoysticks stays empty, so nothing is saved and loading continues.
                newJoysticks = _joystickConfiguration.AddNewJoysticks(_joystickManager);
            }
            catch (FileLoadException fleLException)
            {
                Console.Out.WriteLine(fleLException.Message);
                Console.Out.WriteLine(fleLException.StackTrace);
                WpfMessageBox.Show(null, resources.Strings.MicrosoftDirectXDirectInputFileLoadErrorText,
                                   resources.Strings.MicrosoftDirectXDirectInputFileLoadErrorTitle,
                                   WpfMessageBoxButton.OK, WpfMessageBoxImage.Warning);
            }
            // User settings are written back only when new joysticks were added.
            if (newJoysticks.Count > 0)
            {
                foreach (configuration.Joystick joystick in newJoysticks)
                {
                    SetDefaultJoystickConfiguration(joystick);
                }
                ControllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserSetting("JoystickSettings",
                                                             _joystickConfiguration.Serialize());
            }
            
            foreach (configuration.Joystick joystickCfg in _joystickConfiguration.Joysticks)
            {
                JoystickDevice joystick = _joystickManager.GetJoystickDevice(joystickCfg.Id);
                if (joystick != null)
                {
                    foreach (configuration.Axis axis in joystickCfg.Axis)
                    {
                        JoystickAxisInput joystickAxisInput = joystick.GetJoystickAxis(axis.Id);
                        if (joystickAxisInput != null)
                        {
                            // Every configured axis gets range 10000, which is the range later
                            // passed to the pan/tilt and zoom actions.
                            joystickAxisInput.Range = 10000;
                            joystickAxisInput.Invert = axis.Invert;
                            if (axis.Absolute)
                            {
                                // Absolute axes use no dead zone and threshold 100, and their
                                // AxisAction is left untouched.
                                joystickAxisInput.DeadZone = 0;
                                joystickAxisInput.ThresHold = 100;
                            }
                            else
                            {
                                // Relative axes use the configured dead zone and threshold 0. The
                                // exact action type then tags the axis as Pan, Tilt or Zoom, which
                                // decides whether it goes through the combined pan/tilt handler.
                                joystickAxisInput.DeadZone = axis.DeadzoneRelative;
                                joystickAxisInput.ThresHold = 0;

                                if (axis.Action != null)
                                {
                                    if (axis.Action.GetType() == typeof(PtzPanAction))
                                        joystickAxisInput.AxisAction = JoystickAxisInput.AxisActions.Pan;
                                    if (axis.Action != null && axis.Action.GetType() == typeof(PtzTiltAction))
                                        joystickAxisInput.AxisAction = JoystickAxisInput.AxisActions.Tilt;
                                    if (axis.Action.GetType() == typeof(PtzZoomAction))
                                        joystickAxisInput.AxisAction = JoystickAxisInput.AxisActions.Zoom;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each configured axis found on the device, translates its axis type to the
        /// AxisActionBase type and assigns the first IAxisAction whose PreferredAxis matches. Types
        /// not listed, or no matching action, leave the axis action as it was. Example: a Y axis
        /// gets the first registered action that prefers Y.
        /// </summary>
        private void SetDefaultJoystickConfiguration(configuration.Joystick joystickConfig)
        {
            JoystickDevice joystick = _joystickManager.GetJoystickDevice(joystickConfig.Id);
            if (joystick != null)
            {
                IList axisActions = ActionsManager.GetActions(typeof(IAxisAction));
                foreach (configuration.Axis axis in joystickConfig.Axis)
                {
                    JoystickAxisInput joystickAxisInput = joystick.GetJoystickAxis(axis.Id);
                    if (joystickAxisInput != null)
                    {
                        AxisActionBase.AxisTypes preferredAxis = AxisActionBase.AxisTypes.None; 
                        switch (joystickAxisInput.AxisType)
                        {
                            case JoystickAxisInput.AxisTypes.X:
                                preferredAxis = AxisActionBase.AxisTypes.X;
                                break;
                            case JoystickAxisInput.AxisTypes.Y:
                                preferredAxis = AxisActionBase.AxisTypes.Y;
                                break;
                            case JoystickAxisInput.AxisTypes.Z:
                                preferredAxis = AxisActionBase.AxisTypes.Z;
                                break;
                            case JoystickAxisInput.AxisTypes.SliderA:
                                preferredAxis = AxisActionBase.AxisTypes.SliderA;
                                break;
                            case JoystickAxisInput.AxisTypes.SliderB:
                                preferredAxis = AxisActionBase.AxisTypes.SliderB;
                                break;
                            case JoystickAxisInput.AxisTypes.RotationX:
                                preferredAxis = AxisActionBase.AxisTypes.RotationX;
                                break;
                            case JoystickAxisInput.AxisTypes.RotationY:
                                preferredAxis = AxisActionBase.AxisTypes.RotationY;
                                break;
                            case JoystickAxisInput.AxisTypes.RotationZ:
                                preferredAxis = AxisActionBase.AxisTypes.RotationZ;
                                break;
                        }

                        if (preferredAxis != AxisActionBase.AxisTypes.None)
                        {
                            foreach (IAxisAction action in axisActions)
                            {
                                if (action.PreferredAxis == preferredAxis)
                                {
                                    axis.Action = action;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits the stored string on ';' and converts each piece, in order, with the
        /// TypeConverter of the matching type in the action's Types. Returns null on a count
        /// mismatch, an empty piece, a missing converter or a failed conversion. Returns an empty
        /// list when the action is not an IParameterAction. Example: for Types [int, string],
        /// "3;front" gives [3, "front"], while "3" or "3;" gives null.
        /// </summary>
        private static List<object> ExtractParameters(string actionFullName, string actionParameter)
        {
            List<object> parameterList = new List<object>();
            if (ActionsManager.GetAction(actionFullName) is IParameterAction)
            {
                IParameterAction paramAction = ActionsManager.GetAction(actionFullName) as IParameterAction;

                if (paramAction != null)
                {
                    string[] split = actionParameter.Split(';');
                    bool invalidParameterCount = (split.GetLength(0) != paramAction.Types.Count);
                    bool emptyParameter = false;
                    foreach (string asd in split)
                    {
                        if (string.IsNullOrEmpty(asd))
                        {
                            emptyParameter = true;
                            break;
                        }
                    }
                    if (invalidParameterCount || emptyParameter)
                    {
                        return null;
                    }

                    int parameterCounter = 0;
                    foreach (Type type in paramAction.Types)
                    {
                        // Each type other than string must have a public parameterless constructor;
                        // otherwise the parameters are rejected.
                        Object param = null;
                        try
                        {
                            // The created instance only serves as a check and is replaced by the
                            // converted value below.
                            param = type == typeof(string) ? string.Empty : Activator.CreateInstance(type);
                            TypeConverter converter = TypeDescriptor.GetConverter(type);
                            if (param == null || converter == null)
                            {
                                parameterList.Clear();
                                break;
                            }
                            param = converter.ConvertFrom(split[parameterCounter++]);
                            parameterList.Add(param);
                        }
                        catch (Exception)
                        {
                            // Stopping early leaves the list shorter than Types, so the count
                            // check below returns null.
                            break;
                        }
                    }
                    if (parameterList.Count != paramAction.Types.Count)
                    {
                        return null;
                    }
                }
            }
            return parameterList;
        }
        #endregion

        #region IOptionsUserControl Members

        /// <summary>
        /// Indicates whether options for the plugin is enabled.
        /// </summary>
        public bool OptionsEnabled
        {
            get 
            { 
                // When the ApplyMeltaLioPTZScheme option is Enabled, the options panel is reported
                // as disabled whatever the connect result.
                EnumOption enabledOption = ControllerManager.ApplicationController.OptionManager.GetOption(OptionId.ApplyMeltaLioPTZScheme) as EnumOption;
                if (enabledOption != null && (OptionEnabled)enabledOption.Value == OptionEnabled.Enabled)
                {
                    return false;
                }

                return _optionsUserControlEnabled; 
            }
        }

        ///
        /// The remoteclient will request to change to the tab for this plugin if requested.
        /// 
        public string OptionsTitle
        {
            get { return resources.Strings.OptionsTitle; }
        }

        /// <summary>
        /// Return the options usercontrol. Returns null if no options are available for the plugin. 
        /// </summary>
        public UserControl GetOptionsUserControl()
        {
            // Built once per opening. The control receives the manager and the current
            // configuration, and then _joystickConfiguration is cleared so the input handlers
            // ignore the joystick while the panel exists.
            if(_joystickOptionsUserControl == null)
            {
                ControllerManager.ServerCommandController.StopPTZMovement(); //MIPP-2072 Pan/tilt continues indefinitely when joystick settings are opened
                _joystickOptionsUserControl = new JoystickSetupControl();
                _joystickOptionsUserControl.Initialize(_joystickManager, _joystickConfiguration);
                _joystickConfiguration = null;
            }
            return _joystickOptionsUserControl;
        }

        /// <summary>
        /// Save changes made permanent.
        /// New changes are allowed after this function call.
        /// </summary>
        /// <param name="errorMessage">If return value is false this will enable caller to show error message</param>
        public bool TrySaveChanges(out string errorMessage)
        {
            errorMessage = string.Empty;

            // Succeeds without saving when no control is open. A failed ApplySettings returns the
            // view model's message. The live configuration is refreshed only later, by
            // CloseOptionsUserControl.
            if (_joystickOptionsUserControl != null)
            {
                if (_joystickOptionsUserControl.ViewModel.ApplySettings() == false)
                {
                    errorMessage = _joystickOptionsUserControl.ViewModel.ErrorMessage;
                    return false;
                }
                ControllerManager.ApplicationController.Configuration.LocalSettingManager.SetUserSetting("JoystickSettings", 
                    _joystickOptionsUserControl.ViewModel.JoystickConfiguration.Serialize());
            }
            return true;
        }
        
        /// <summary>
        /// Close and release the options usercontrol if possible.
        /// </summary>
        public void CloseOptionsUserControl()
        {
            // Reloading from user settings makes the saved, or unchanged, settings live again and
            // lets input handling resume.
            if (_joystickOptionsUserControl != null)
            {
                _joystickOptionsUserControl.ViewModel.Close();
                _joystickOptionsUserControl = null;
                LoadJoystickConfiguration();
            }
        }

        /// <summary>
        /// A way for the plugin to Show help. The remoteclient will this function before showing overall client help.
        /// </summary>
        /// <returns>True if plugin shows help.</returns>
        public bool ShowHelp()
        {
            // Help is shown only while the options control exists.
            if (_joystickOptionsUserControl != null)
            {
                VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController.ShowHelp(12);
                return true;
            }
            return false;
        }
        #endregion IOptionsUserControl

        /// <summary>
        /// Used to expose the correct id for this control in WPF
        /// </summary>
        public string AutomationId
        {
            get => "_joystickOptions";
        }
    }
}
