/*
 * Backs the joystick setup screen by wrapping each axis and button of the selected joystick device
 * in a bindable row object and writing edited rows back into the joystick configuration. Row
 * collections are built lazily from the configuration on first read and dropped when another
 * device is selected; raising their change notifications makes the bindings read fresh rows. A 100
 * ms dispatcher timer copies live device values into each row's Preview for the meters drawn
 * through PreviewToWidthConverter. UpdateJoystickConfiguration, reached from ApplySettings or when
 * switching devices, copies rows into the configuration and rejects mappings that put pan, tilt or
 * zoom on more than one axis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Plugin.JoystickSupport.resources;

namespace VideoOS.RemoteClient.Plugin.JoystickSupport
{
    internal class JoystickSetupViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected JoystickManager _joystickManager = null;

        protected Configuration.Configuration _joystickConfiguration = new Configuration.Configuration();
        protected JoystickDevice _selectedJoystickDevice = null;
        /// <summary>
        /// Row caches for the selected device; null means not built yet, so the matching getter
        /// rebuilds them on the next read.
        /// </summary>
        protected ObservableCollection<UIJoystickAxisInput> _selectedJoystickAxisInputs = null;
        protected ObservableCollection<UIJoystickButtonInput> _selectedJoystickButtonInputs = null;

        protected string _errorMessage = string.Empty;

        protected DispatcherTimer _updatePreviewTimer;

        public JoystickSetupViewModel(JoystickManager joystickManager, Configuration.Configuration joystickConfiguration)
        {
            _joystickManager = joystickManager;
            _joystickConfiguration = joystickConfiguration;

            // DispatcherTimer ticks on the dispatcher of the thread that creates it, and it keeps
            // running from construction until Close is called.
            _updatePreviewTimer = new DispatcherTimer();
            // 100 ms gives about ten preview refreshes per second.
            _updatePreviewTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            _updatePreviewTimer.Tick += new EventHandler(_updatePreviewTimer_Tick);
            _updatePreviewTimer.Start();
        }

        public bool Enabled
        {
            get
            {
                return _joystickConfiguration.Enabled;
            }
            set
            {
                // Only a real change is stored and announced; grids and sliders refresh because
                // both dead-zone enabled flags also depend on Enabled.
                if (_joystickConfiguration.Enabled != value)
                {
                    _joystickConfiguration.Enabled = value;
                    NotifyPropertyChanged("Enabled");

                    UpdateGrids();
                    UpdateSliders();
                }
            }
        }
        public Configuration.Configuration JoystickConfiguration
        {
            get
            {
                return _joystickConfiguration;
            }
        }
        public ObservableCollection<JoystickDevice> AllJoysticks
        {
            get
            {
                // A new collection is built on every read, giving the binding a snapshot of the
                // manager's devices; it is empty when there is no manager.
                ObservableCollection<JoystickDevice> allJoysticks = new ObservableCollection<JoystickDevice>();

                if (_joystickManager != null)
                {
                    foreach (JoystickDevice jd in _joystickManager.JoystickDevices)
                    {
                        allJoysticks.Add(jd);
                    }
                }
                return allJoysticks;
            }
        }
        public JoystickDevice SelectedJoystick
        {
            get
            {
                // Lazily defaults to the manager's first device and stays null if the manager has
                // none.
                if (_selectedJoystickDevice == null && _joystickManager != null)
                {
                    _selectedJoystickDevice = _joystickManager.JoystickDevices.FirstOrDefault();
                }

                return _selectedJoystickDevice;
            }
            set
            {
                // Null and reselecting the current device are ignored.
                if (value != null && value != _selectedJoystickDevice)
                {
                    // The current rows are saved before switching. UpdateJoystickConfiguration
                    // returns true when nothing is selected, so _selectedJoystickDevice.Id is only
                    // read with a device selected. The switch is blocked only when saving fails
                    // and the configuration has an entry for the current device; re-raising
                    // SelectedJoystick makes the bound selector read the unchanged device back.
                    if (!UpdateJoystickConfiguration() && _joystickConfiguration != null &&
                        _joystickConfiguration.GetJoystick(_selectedJoystickDevice.Id) != null)
                    {
                        // Rows that fail validation are kept and the current joystick stays selected.
                        NotifyPropertyChanged("SelectedJoystick");
                        return;
                    }

                    _selectedJoystickDevice = value;
                    NotifyPropertyChanged("SelectedJoystick");

                    // Clearing both caches makes the lazy getters build rows for the new device
                    // when UpdateGrids notifies the bindings.
                    _selectedJoystickAxisInputs = null;
                    _selectedJoystickButtonInputs = null;

                    UpdateGrids();
                    UpdateSliders();
                }
            }
        }
        public ObservableCollection<UIJoystickAxisInput> SelectedJoystickAxis
        {
            get
            {
                // Rows are built once per device; when the configuration has no entry for the
                // device, an empty collection is cached.
                if (_selectedJoystickAxisInputs == null)
                {
                    _selectedJoystickAxisInputs = new ObservableCollection<UIJoystickAxisInput>();
                    if (_joystickConfiguration != null && _selectedJoystickDevice != null)
                    {
                        Configuration.Joystick joystickToGet = _joystickConfiguration.GetJoystick(_selectedJoystickDevice.Id);
                        if (joystickToGet != null)
                        {
                            foreach (JoystickAxisInput jai in _selectedJoystickDevice.JoystickAxisList)
                            {
                                Configuration.Axis axisToGet = joystickToGet.GetAxis(jai.Id);

                                UIJoystickAxisInput uiJAI = new UIJoystickAxisInput(jai, axisToGet.Absolute, axisToGet.Action);

                                // Going through the AxisAction setter, not just the constructor,
                                // also pushes the mapped Pan, Tilt, Zoom or Unknown value into the
                                // device input's AxisAction, which the constructor does not touch.
                                uiJAI.AxisAction = axisToGet.Action;
                                uiJAI.Absolute = axisToGet.Absolute;
                                _selectedJoystickAxisInputs.Add(uiJAI);
                            }
                        }
                    }
                }
                return _selectedJoystickAxisInputs;
            }
        }
        public ObservableCollection<UIJoystickButtonInput> SelectedJoystickButtons
        {
            get
            {
                if (_selectedJoystickButtonInputs == null)
                {
                    _selectedJoystickButtonInputs = new ObservableCollection<UIJoystickButtonInput>();
                    if (_joystickConfiguration != null && _selectedJoystickDevice != null)
                    {
                        Configuration.Joystick joystickToGet = _joystickConfiguration.GetJoystick(_selectedJoystickDevice.Id);
                        if (joystickToGet != null)
                        {
                            foreach (JoystickButtonInput jbi in _selectedJoystickDevice.JoystickButtonList)
                            {
                                Configuration.Button buttonToGet = joystickToGet.GetButton(jbi.Id);

                                UIJoystickButtonInput uiJBI = new UIJoystickButtonInput(jbi, buttonToGet.Action, buttonToGet.ActionParameter);

                                IParameterAction pam = buttonToGet.Action as IParameterAction;

                                // The ButtonAction setter clears ButtonActionParameter, so the
                                // parameter has to be assigned after the action or the stored
                                // value would be lost.
                                uiJBI.ButtonAction = buttonToGet.Action;
                                uiJBI.ButtonActionParameter = buttonToGet.ActionParameter;
                                // The parameter field becomes editable only for actions that
                                // implement IParameterAction.
                                uiJBI.EnableButtonActionParameter = (pam != null);
                                _selectedJoystickButtonInputs.Add(uiJBI);
                            }
                        }
                    }
                }
                return _selectedJoystickButtonInputs;
            }
        }
        public static IList AxisActions
        {
            get
            {
                // Each read asks ActionsManager for the axis actions and appends the shared
                // NoAction instance at the end, giving the list a "none" entry.
                IList axisActions = ActionsManager.GetActions(typeof(IAxisAction), true);
                axisActions.Add(NoAction);
                return axisActions;
            }
        }
        public static IList ButtonActions
        {
            get
            {
                // Same as AxisActions, for button actions.
                IList buttonActions = ActionsManager.GetActions(typeof(IButtonAction), true);
                buttonActions.Add(NoAction);
                return buttonActions;
            }
        }

        //PanTilt DeadZone
        public bool DeadZonePanTiltEnabled
        {
            get
            {
                // True only when joystick support is enabled and at least one axis not set to
                // Absolute maps to PtzPanAction or PtzTiltAction; types are matched exactly, so
                // subclasses don't count.
                bool enablePanTilt = false;
                bool tiltInUse = false;
                foreach (UIJoystickAxisInput uiJAI in _selectedJoystickAxisInputs)
                {
                    if (uiJAI.AxisAction != null)
                    {
                        if (uiJAI.AxisAction.GetType() == typeof(PtzPanAction) && uiJAI.Absolute == false)
                        {
                            enablePanTilt = true;
                        }
                        if (uiJAI.AxisAction.GetType() == typeof(PtzTiltAction) && uiJAI.Absolute == false)
                        {
                            tiltInUse = true;
                        }
                    }
                }

                return Enabled && (enablePanTilt | tiltInUse);
            }
        }

        //Zoom DeadZone
        public bool DeadZoneZoomEnabled
        {
            get
            {
                // Same rule for zoom, stopping at the first relative zoom axis.
                bool enableZoom = false;
                foreach (UIJoystickAxisInput uiJAI in _selectedJoystickAxisInputs)
                {
                    if (uiJAI.AxisAction != null && uiJAI.AxisAction.GetType() == typeof(PtzZoomAction) && uiJAI.Absolute == false)
                    {
                        enableZoom = true;
                        break;
                    }
                }

                return Enabled && enableZoom;
            }
        }

        public int DeadZonePanTiltValue
        {
            get
            {
                // Returns the first relative pan or tilt axis dead zone scaled by 200 over the
                // axis range, with integer truncation: DeadZone 150 and Range 1000 give 150 * 200
                // / 1000 = 30. Absolute axes are skipped and 0 means none was found; Range must be
                // nonzero here.
                foreach (UIJoystickAxisInput uiJAI in _selectedJoystickAxisInputs)
                {
                    if (uiJAI.AxisAction != null &&
                        (uiJAI.AxisAction.GetType() == typeof(PtzPanAction) ||
                        uiJAI.AxisAction.GetType() == typeof(PtzTiltAction)))
                    {
                        if (!uiJAI.Absolute)
                        {
                            return uiJAI.JoystickAxisInput.DeadZone * 200 / uiJAI.JoystickAxisInput.Range;
                        }
                    }
                }
                return 0;
            }
            set
            {
                // Writes every pan and tilt axis, absolute or not, scaling back: 30 * 1000 / 200 =
                // 150. Truncation can drift a round trip: with Range 1024, 7 gives 7168 / 200 =
                // 35, which reads back as 7000 / 1024 = 6.
                foreach (UIJoystickAxisInput uiJAI in _selectedJoystickAxisInputs)
                {
                    if (uiJAI.AxisAction != null &&
                        (uiJAI.AxisAction.GetType() == typeof(PtzPanAction) ||
                        uiJAI.AxisAction.GetType() == typeof(PtzTiltAction)))
                    {
                        uiJAI.JoystickAxisInput.DeadZone = value * uiJAI.JoystickAxisInput.Range / 200;
                    }
                }
                NotifyPropertyChanged("DeadZonePanTiltValue");
            }
        }

        public int DeadZoneZoomValue
        {
            get
            {
                foreach (UIJoystickAxisInput uiJAI in _selectedJoystickAxisInputs)
                {
                    if (uiJAI.AxisAction != null && uiJAI.AxisAction.GetType() == typeof(PtzZoomAction))
                    {
                        // Unlike the pan/tilt getter, this stops at the first zoom axis even when
                        // it is Absolute, returning 0 for it.
                        return uiJAI.Absolute ? 0 : uiJAI.JoystickAxisInput.DeadZone * 200 / uiJAI.JoystickAxisInput.Range;
                    }
                }
                return 0;
            }
            set
            {
                // Writes the scaled dead zone to every zoom axis, using the same 200-over-range
                // conversion as pan/tilt.
                foreach (UIJoystickAxisInput uiJAI in _selectedJoystickAxisInputs)
                {
                    if (uiJAI.AxisAction != null && uiJAI.AxisAction.GetType() == typeof(PtzZoomAction))
                    {
                        uiJAI.JoystickAxisInput.DeadZone = value * uiJAI.JoystickAxisInput.Range / 200;
                    }
                }
                NotifyPropertyChanged("DeadZoneZoomValue");
            }
        }

        /// <summary>
        /// One shared instance is appended to both the axis and button action lists.
        /// </summary>
        private static NoAction _noAction = new NoAction();
        public static IAction NoAction
        {
            get
            {
                return _noAction;
            }
        }


        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
        }

        /// <summary>
        /// Copies raw device values into the rows, whose Preview setters scale them for the meters;
        /// rows not built yet are skipped.
        /// </summary>
        private void _updatePreviewTimer_Tick(object sender, EventArgs e)
        {
            if (_selectedJoystickAxisInputs != null)
            {
                foreach (UIJoystickAxisInput uiJAI in _selectedJoystickAxisInputs)
                {
                    uiJAI.Preview = uiJAI.JoystickAxisInput.Value;
                }
            }

            if (_selectedJoystickButtonInputs != null)
            {
                foreach (UIJoystickButtonInput uiJBI in _selectedJoystickButtonInputs)
                {
                    uiJBI.Preview = uiJBI.JoystickButtonInput.Value;
                }
            }
        }
        /// <summary>
        /// Linear search over the selected device's axes; a null id never equals an int, so null or
        /// unknown ids give an empty string. A device must be selected.
        /// </summary>
        public string AxisName(int? id)
        {
            foreach (JoystickAxisInput jai in _selectedJoystickDevice.JoystickAxisList)
            {
                if (jai.Id == id)
                {
                    return jai.DisplayName;
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Same lookup as AxisName, over the selected device's buttons.
        /// </summary>
        public string ButtonName(int? id)
        {
            foreach (JoystickButtonInput jbi in _selectedJoystickDevice.JoystickButtonList)
            {
                if (jbi.Id == id)
                {
                    return jbi.DisplayName;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Re-raising these makes the slider bindings re-read both enabled flags and both values
        /// after an Enabled, Absolute or action change.
        /// </summary>
        internal void UpdateSliders()
        {
            NotifyPropertyChanged("DeadZonePanTiltEnabled");
            NotifyPropertyChanged("DeadZoneZoomEnabled");
            NotifyPropertyChanged("DeadZonePanTiltValue");
            NotifyPropertyChanged("DeadZoneZoomValue");
        }
        /// <summary>
        /// Makes the grids re-read the row collections, rebuilding them if the caches were cleared.
        /// </summary>
        internal void UpdateGrids()
        {
            NotifyPropertyChanged("SelectedJoystickAxis");
            NotifyPropertyChanged("SelectedJoystickButtons");
        }

        public void Close()
        {
            // After this the row previews no longer refresh.
            _updatePreviewTimer.Stop();
        }

        public bool ApplySettings()
        {
            if (_joystickConfiguration != null)
            {
                _joystickConfiguration.Enabled = Enabled;
            }
            // True when saved or when no device is selected; false when the configuration is
            // missing, has no entry for the device, or validation fails, in which case
            // ErrorMessage holds the text.
            return UpdateJoystickConfiguration();
        }

        protected bool UpdateJoystickConfiguration()
        {
            // Nothing selected means nothing to save, which also lets the SelectedJoystick setter
            // switch freely.
            if (_selectedJoystickDevice == null)
            {
                return true;
            }
            if (_joystickConfiguration != null && _selectedJoystickDevice != null)
            {
                Configuration.Joystick joystickToEdit = _joystickConfiguration.GetJoystick(_selectedJoystickDevice.Id);
                if (joystickToEdit == null)
                {
                    // With no entry the SelectedJoystick setter still allows switching, since its
                    // own GetJoystick check also fails.
                    return false;
                }

                int panActions = 0;
                int tiltActions = 0;
                int zoomActions = 0;

                // Axis fields are written into the configuration before validation, so a failed
                // check still leaves them changed, while buttons below are written only after the
                // check passes.
                foreach (UIJoystickAxisInput uiJAI in _selectedJoystickAxisInputs)
                {
                    Configuration.Axis axisToEdit = joystickToEdit.GetAxis(uiJAI.Id);
                    if (axisToEdit != null)
                    {
                        axisToEdit.Invert = uiJAI.Invert;
                        axisToEdit.Absolute = uiJAI.Absolute;
                        axisToEdit.Action = uiJAI.AxisAction;
                        // DeadzoneRelative receives the raw dead zone in device units, not the
                        // 0–200-scaled slider value.
                        axisToEdit.DeadzoneRelative = uiJAI.JoystickAxisInput.DeadZone;

                        if (axisToEdit.Action != null)
                        {
                            if (axisToEdit.Action.GetType() == typeof(PtzPanAction))
                            {
                                panActions++;
                            }
                            if (axisToEdit.Action.GetType() == typeof(PtzTiltAction))
                            {
                                tiltActions++;
                            }
                            if (axisToEdit.Action.GetType() == typeof(PtzZoomAction))
                            {
                                zoomActions++;
                            }
                        }
                    }
                }

                // Example: two axes both mapped to PtzPanAction give panActions 2 and fail; one
                // pan axis plus one tilt axis passes.
                if (panActions > 1 || tiltActions > 1 || zoomActions > 1)
                {
                    _errorMessage = Strings.AxisesWithTheSameActionErrorMessage;
                    return false;
                }

                foreach (UIJoystickButtonInput uiJBI in _selectedJoystickButtonInputs)
                {
                    Configuration.Button buttonToEdit = joystickToEdit.GetButton(uiJBI.Id);
                    if (buttonToEdit != null)
                    {
                        buttonToEdit.Action = uiJBI.ButtonAction;
                        buttonToEdit.ActionParameter = uiJBI.ButtonActionParameter;
                    }
                }

                return true;
            }
            return false;
        }

        protected void NotifyPropertyChanged(String propertyName)
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from leaving it null.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Placeholder meaning no mapping: it implements both the button and axis action interfaces so
    /// one instance fits both lists, has a fixed Id, reports ApiVisible false, and its MethodInfo
    /// points at the empty static NoActionFunc.
    /// </summary>
    public class NoAction : ActionBase, IButtonAction, IAxisAction
    {
        public NoAction()
            : base()
        {
        }

        public override string ToString()
        {
            return DisplayName;
        }
        public override string DisplayName
        {
            get { return Strings.NoAction; }
        }
        public override Guid Id
        {
            get { return new Guid("76BCDB6B-8FD1-43C7-891C-1D5B6B71ECED"); }
        }
        public override IActionGroup Group
        {
            get { return ActionGroupManager.GeneralGroup; }
        }
        public override System.Reflection.MethodInfo MethodInfo
        {
            get { return this.GetType().GetMethod("NoActionFunc"); }
        }

        public override bool ApiVisible
        {
            get { return false; }
        }

        public AxisActionBase.AxisTypes PreferredAxis => AxisActionBase.AxisTypes.None;

        public static void NoActionFunc()
        {
        }
    }

    /// <summary>  
    /// Class used to store the information about the axis from UI
    /// </summary> 
    public class UIJoystickAxisInput : INotifyPropertyChanged
    {
        /// <summary>
        /// The live device input; Invert and AxisAction edits and the view model's dead-zone edits
        /// go straight to it, while Absolute is kept only here until UpdateJoystickConfiguration
        /// copies it.
        /// </summary>
        private JoystickAxisInput _joystickAxisInput = null;
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _absolute = false;
        private IAxisAction _axisAction = null;
        private int _preview = 0;

        internal UIJoystickAxisInput(JoystickAxisInput joystickAxisInput, bool absolute, IAxisAction axisAction)
        {
            _joystickAxisInput = joystickAxisInput;
            _absolute = absolute;
            _axisAction = axisAction;
        }

        public JoystickAxisInput JoystickAxisInput
        {
            get { return _joystickAxisInput; }
        }
        public int Id
        {
            get { return _joystickAxisInput.Id; }
        }
        public bool Invert
        {
            get { return _joystickAxisInput.Invert; }
            set { _joystickAxisInput.Invert = value; NotifyPropertyChanged("Invert"); }
        }
        public bool Absolute
        {
            get { return _absolute; }
            set { _absolute = value; NotifyPropertyChanged("Absolute"); }
        }
        public IAxisAction AxisAction
        {
            get { return _axisAction; }
            set
            {
                _axisAction = value;
                _joystickAxisInput.AxisAction = IAxisActionToAxisAction(value);
                NotifyPropertyChanged("AxisAction");
            }
        }
        public int Preview
        {
            get { return _preview; }
            // Stores the raw value divided by 100 with truncation, e.g. 4567 becomes 45, which
            // PreviewToWidthConverter turns into a 45-to-55 star split.
            set { _preview = value / 100; NotifyPropertyChanged("Preview"); }
        }

        protected void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public static JoystickAxisInput.AxisActions IAxisActionToAxisAction(IAction action)
        {
            // Matches exact types only; null, NoAction or any other action map to Unknown.
            JoystickAxisInput.AxisActions axisAction = JoystickAxisInput.AxisActions.Unknown;
            if (action != null)
            {
                if (action.GetType() == typeof(PtzPanAction))
                {
                    axisAction = JoystickAxisInput.AxisActions.Pan;
                }
                else if (action.GetType() == typeof(PtzTiltAction))
                {
                    axisAction = JoystickAxisInput.AxisActions.Tilt;
                }
                else if (action.GetType() == typeof(PtzZoomAction))
                {
                    axisAction = JoystickAxisInput.AxisActions.Zoom;
                }
            }
            return axisAction;
        }
    }

    /// <summary>  
    /// Class used to store the information about the button from UI
    /// </summary> 
    public class UIJoystickButtonInput : INotifyPropertyChanged
    {
        private JoystickButtonInput _joystickButtonInput = null;
        private IButtonAction _buttonAction = null;
        private string _buttonActionParameter = string.Empty;
        private bool _enableButtonActionParameter = false;
        private int _preview = 0;

        public event PropertyChangedEventHandler PropertyChanged;

        internal UIJoystickButtonInput(JoystickButtonInput joystickButtonInput, IButtonAction buttonAction, string buttonActionParameter)
        {
            _joystickButtonInput = joystickButtonInput; ;
            _buttonAction = buttonAction;
            _buttonActionParameter = buttonActionParameter;
        }

        public JoystickButtonInput JoystickButtonInput
        {
            get { return _joystickButtonInput; }
        }
        public int Id
        {
            get { return _joystickButtonInput.Id; }
        }
        public IButtonAction ButtonAction
        {
            get { return _buttonAction; }
            set
            {
                _buttonAction = value;
                // Any change of action resets the parameter to empty.
                ButtonActionParameter = string.Empty;
                NotifyPropertyChanged("ButtonAction");
            }
        }
        public string ButtonActionParameter
        {
            get { return _buttonActionParameter; }
            set { _buttonActionParameter = value; NotifyPropertyChanged("ButtonActionParameter"); }
        }
        public bool EnableButtonActionParameter
        {
            get { return _enableButtonActionParameter; }
            set { _enableButtonActionParameter = value; NotifyPropertyChanged("EnableButtonActionParameter"); }
        }
        public int Preview
        {
            get
            {
                // Any nonzero raw value is shown as a full bar of 100, anything else as an empty
                // one.
                if (_preview != 0)
                {
                    return 100;
                }
                return 0;
            }
            set { _preview = value; NotifyPropertyChanged("Preview"); }
        }

        protected void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
