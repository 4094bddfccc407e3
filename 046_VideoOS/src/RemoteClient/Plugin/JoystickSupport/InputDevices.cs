using System;
using System.Collections;
using System.Collections.Generic;

using System.Threading;
using System.Globalization;

using VideoOS.Diagnostics.Logging;
using VideoOS.DirectXMW.DirectInputMW;

using VideoOS.Shared;
using VideoOS.RemoteClient.Plugin.JoystickSupport.resources;
using VideoOS.Utilities.Math;

namespace VideoOS.RemoteClient.Plugin.JoystickSupport
{
    /// <summary>
    /// Class representing a raw joystick device. The joystick device provides access to its physical axes.
    /// </summary>
    public class JoystickDevice : IDisposable
    {
        /// <summary>
        /// Instance of the underlaying hardware joystick device.
        /// </summary>
        protected JoystickMW _joystickDevice;

        /// <summary>
        /// Main thread running in background to read joystick values.
        /// </summary>
        protected System.Threading.Thread _readThread;

        private volatile bool _running;

        private readonly ILog _logger;

        /// <summary>
        /// Used for synchronize the access to all shared ressources of the JoystickDevice.
        /// </summary>
        protected object ressourceLockObejct = new object();

        /// <summary>
        /// Axis list containing the available JoystickAxis objects.
        /// </summary>
        protected ArrayList _joystickAxisList = new ArrayList();

        /// <summary>
        /// Button list containing the available JoystickButton objects.
        /// </summary>
        protected ArrayList _joystickButtonList = new ArrayList();

        /// <summary>
        /// Event is triggered when any value of of the axis in the JoystickAxisList changes.
        /// </summary>
        public event PanTiltAxisInputValueChangedEventHandler PanTiltAxisInputValueChangedEvent;

        /// <summary>
        /// <para>Initializes a joystick with the specified hardware joystick device.-and </para>
        /// <para>starts the read (polling) of the joystick axes and buttons.</para>
        /// </summary>
        internal JoystickDevice(JoystickMW joystickMW, ILog logger)
        {
            // The axis and button lists are built before the read thread starts, so the first poll
            // sees the complete lists.
            lock (ressourceLockObejct)
            {
                _logger = logger;
                _joystickDevice = joystickMW;
                // Always acquire the joystick device.
                _joystickDevice.Acquire();
                InitJoystickAxis();
                StartJoystickReadThread();
            }
        }

        /// <summary>
        /// Dispose of the joystick device with all of its axis and buttons.
        /// </summary>
        public void Dispose()
        {
            if (Disposed)
            {
                return;
            }
            Dispose(true);
            Disposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the joystick device with all of its axis and buttons.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Polling is stopped before the device and inputs are disposed so the read thread is
            // less likely to touch disposed objects.
            Close();
            if (disposing)
            {
                _joystickDevice.Dispose();
                _joystickDevice = null;

                while (_joystickAxisList.Count > 0)
                {
                    // Each input's Dispose also disposes the shared JoystickMW that this class has
                    // already disposed just above, so JoystickMW.Dispose is reached more than
                    // once.
                    IDisposable axis = _joystickAxisList[0] as IDisposable;
                    if (axis != null)
                    {
                        axis.Dispose();
                        axis = null;
                    }
                    _joystickAxisList.RemoveAt(0);
                }

                while (_joystickButtonList.Count > 0)
                {
                    IDisposable button = _joystickButtonList[0] as IDisposable;
                    if (button != null)
                    {
                        button.Dispose();
                        button = null;
                    }
                    _joystickButtonList.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Fires the PanTiltAxisInputValueChangedEvent event.
        /// </summary>
        /// <param name="panValue">The new pan value.</param>
        /// <param name="tiltValue">The new tilt value.</param>
        protected virtual void FirePanTiltAxisInputValueChangedEvent(int panValue, int tiltValue)
        {
            if (PanTiltAxisInputValueChangedEvent != null)
            {
                PanTiltAxisInputValueChangedEvent(this, new PanTiltAxisInputValueChangedEventArgs(panValue, tiltValue));
            }
        }

        /// <summary>
        /// Provides the id of the joystick.
        /// </summary>
        public Guid Id
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _joystickDevice.Id;
                }
            }
        }

        /// <summary>
        /// Retrieves a collection of JoystickAxis objects which represent all available axis of the joystick.
        /// </summary>
        public ICollection JoystickAxisList
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    // Returns the live list, not a copy. The lock only guards the reference read,
                    // so callers enumerate without synchronization.
                    return _joystickAxisList;
                }
            }
        }

        /// <summary>
        /// Retrieves a collection of JoystickButton objects which represent all available buttons of the joystick.
        /// </summary>
        public ICollection JoystickButtonList
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _joystickButtonList;
                }
            }
        }

        public bool Disposed { get; private set; }

        /// <summary>
        /// Returns the name of the joystick device.
        /// </summary>
        public override string ToString()
        {
            lock (ressourceLockObejct)
            {
                return _joystickDevice.ProductName;
            }
        }

        /// <summary>
        /// Stops the joystick device.
        /// </summary>
        public void Close()
        {
            StopJoystickReadThread();
        }

        /// <summary>
        /// Returns the specified JoystickAxis object of the joystick.
        /// </summary>
        /// <param name="axisId">The axis identifier of the JoystickAxis object to be returned.</param>
        /// <returns>The JoystickAxis object of the specified id, or null if the specified id not found.</returns>
        public JoystickAxisInput GetJoystickAxis(int axisId)
        {
            // This walk over the list is not locked, unlike GetJoystickButton.
            foreach (JoystickAxisInput joystickAxis in JoystickAxisList as ArrayList)
            {
                if (joystickAxis.Id == axisId)
                {
                    return joystickAxis;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the specified JoystickButton object of the joystick.
        /// </summary>
        /// <param name="buttonId">The button identifier of the JoystickButton object to be returned.</param>
        /// <returns>The JoystickButton object of the specified id, or null if the specified id not found.</returns>
        public JoystickButtonInput GetJoystickButton(int buttonId)
        {
            lock (ressourceLockObejct)
            {
                foreach (JoystickButtonInput joystickButton in JoystickButtonList as ArrayList)
                {
                    if (joystickButton.Id == buttonId)
                    {
                        return joystickButton;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Starts the polling of the joystick to read the current axis and button states.
        /// </summary>
        protected void StartJoystickReadThread()
        {
            if (_readThread == null)
            {
                _running = true;

                _readThread = new Thread(ReadJoystickThread)
                {
                    Name = "Joystick Read Thread. Joystick ID: " + Id.ToString(),
                    IsBackground = true
                };
                _readThread.Start();
            }
        }

        /// <summary>
        /// Stops the polling of the joystick.
        /// </summary>
        protected void StopJoystickReadThread()
        {
            if (_readThread != null)
            {
                _running = false;
                // Waits at most 500 ms. If the poll does not finish in time the thread is
                // abandoned while still possibly running, and Dispose then releases the device
                // underneath it.
                _readThread.Join(500);
                _readThread = null;
            }
        }

        /// <summary>
        /// Reads all axis and button information of the joystick and initialize the JoystickAxis and JoystickButton objects.
        /// </summary>
        protected void InitJoystickAxis()
        {
            lock (ressourceLockObejct)
            {
                List<DeviceInput> deviceInputList = _joystickDevice.GetDeviceInputs();
                JoystickAxisInput newJoystickAxis;
                JoystickState deviceState = new JoystickState();
                List<byte> buttons = new List<byte>();
                try
                {
                    // This initial read is only a probe. Its state is not used, and a failure is
                    // logged but does not stop initialization.
                    _joystickDevice.GetCurrentState(deviceState, buttons);
                }
                catch (Exception error)
                {
                    _logger?.LogError($@"Exception caught in InitJoystickAxis. Message: {error.Message}");
                }

                int typeIdSliderCounter = 0;
                int buttonCounter = 0;
                foreach (DeviceInput input in deviceInputList)
                {
                    if (input.TypeId == JoystickObjectId.X)
                    {
                        string displayName = string.Format(CultureInfo.CurrentCulture, Strings.AxisDisplayNameX);
                        newJoystickAxis = new JoystickAxisInput(_joystickDevice, input, displayName, JoystickAxisInput.AxisTypes.X);
                        _joystickAxisList.Add(newJoystickAxis);
                    }
                    if (input.TypeId == JoystickObjectId.Y)
                    {
                        string displayName = string.Format(CultureInfo.CurrentCulture, Strings.AxisDisplayNameY);
                        newJoystickAxis = new JoystickAxisInput(_joystickDevice, input, displayName, JoystickAxisInput.AxisTypes.Y);
                        _joystickAxisList.Add(newJoystickAxis);
                    }
                    if (input.TypeId == JoystickObjectId.Z)
                    {
                        string displayName = string.Format(CultureInfo.CurrentCulture, Strings.AxisDisplayNameZ);
                        newJoystickAxis = new JoystickAxisInput(_joystickDevice, input, displayName, JoystickAxisInput.AxisTypes.Z);
                        _joystickAxisList.Add(newJoystickAxis);
                    }
                    if (input.TypeId == JoystickObjectId.Rx)
                    {
                        string displayName = string.Format(CultureInfo.CurrentCulture, Strings.AxisDisplayNameRx);
                        newJoystickAxis = new JoystickAxisInput(_joystickDevice, input, displayName, JoystickAxisInput.AxisTypes.RotationX);
                        _joystickAxisList.Add(newJoystickAxis);
                    }
                    if (input.TypeId == JoystickObjectId.Ry)
                    {
                        string displayName = string.Format(CultureInfo.CurrentCulture, Strings.AxisDisplayNameRy);
                        newJoystickAxis = new JoystickAxisInput(_joystickDevice, input, displayName, JoystickAxisInput.AxisTypes.RotationY);
                        _joystickAxisList.Add(newJoystickAxis);
                    }
                    if (input.TypeId == JoystickObjectId.Rz)
                    {
                        string displayName = string.Format(CultureInfo.CurrentCulture, Strings.AxisDisplayNameRz);
                        newJoystickAxis = new JoystickAxisInput(_joystickDevice, input, displayName, JoystickAxisInput.AxisTypes.RotationZ);
                        _joystickAxisList.Add(newJoystickAxis);
                    }
                    // Only the first two slider inputs become axes. Further sliders are counted
                    // but ignored.
                    if (input.TypeId == JoystickObjectId.Slider)
                    {
                        if (typeIdSliderCounter == 0)
                        {
                            string displayName = string.Format(CultureInfo.CurrentCulture, Strings.AxisDisplayNameSliderA);
                            newJoystickAxis = new JoystickAxisInput(_joystickDevice, input, displayName, JoystickAxisInput.AxisTypes.SliderA);
                            _joystickAxisList.Add(newJoystickAxis);
                        }
                        if (typeIdSliderCounter == 1)
                        {
                            string displayName = string.Format(CultureInfo.CurrentCulture, Strings.AxisDisplayNameSliderB);
                            newJoystickAxis = new JoystickAxisInput(_joystickDevice, input, displayName, JoystickAxisInput.AxisTypes.SliderB);
                            _joystickAxisList.Add(newJoystickAxis);
                        }
                        typeIdSliderCounter++;
                    }
                    if (input.TypeId == JoystickObjectId.Button)
                    {
                        // Button names are numbered from 1 in device enumeration order, which also
                        // fixes their index into the button state list.
                        string displayName = String.Format(CultureInfo.CurrentCulture, Strings.ButtonDisplayName, (buttonCounter + 1));
                        JoystickButtonInput newJoystickButton = new JoystickButtonInput(_joystickDevice, input, displayName);
                        _joystickButtonList.Add(newJoystickButton);
                        buttonCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Polls the joystick to read the current joystick states and update the values of the axis and buttons.
        /// </summary>
        protected void ReadJoystickThread()
        {
            // _running is volatile so StopJoystickReadThread's write is seen by this loop without
            // a lock.
            while (_running)
            {
                try
                {
                    bool joystickConnectionLost = false;
                    JoystickState deviceState = new JoystickState();

                    // Read the axis states from the joystick.
                    List<byte> buttons = new List<byte>();
                    try
                    {
                        _joystickDevice.GetCurrentState(deviceState, buttons);
                    }
                    catch (InputLostException error)
                    {
                        _logger?.LogError($@"Exception caught in ReadJoystickThread. Message: {error.Message}");
                        joystickConnectionLost = true;
                    }

                    int newPanValue = int.MinValue;
                    int newTiltValue = int.MinValue;

                    // Handle the special case if one or two axis reacts with pan or tilt values.
                    JoystickAxisInput panAxis = null;
                    JoystickAxisInput tiltAxis = null;
                    JoystickAxisInput zoomAxis = null;
                    foreach (JoystickAxisInput joystickAxis in _joystickAxisList)
                    {
                        if (joystickAxis.AxisAction == JoystickAxisInput.AxisActions.Pan)
                        {
                            panAxis = joystickAxis;
                            continue;
                        }
                        if (joystickAxis.AxisAction == JoystickAxisInput.AxisActions.Tilt)
                        {
                            tiltAxis = joystickAxis;
                            continue;
                        }
                        if (joystickAxis.AxisAction == JoystickAxisInput.AxisActions.Zoom)
                        {
                            zoomAxis = joystickAxis;
                            continue;
                        }

                        int newValue = GetState(joystickAxis.AxisType, deviceState);
                        joystickAxis.SetValue(newValue);
                    }
                    // Zoom uses the single-axis dead zone mapping, the same as a lone pan or tilt
                    // axis, but never raises the pan/tilt event.
                    if (zoomAxis != null)
                    {
                        AssignPanOrTiltValue(ComputeNewAxisValue(deviceState, zoomAxis, joystickConnectionLost), zoomAxis);
                    }

                    // With no pan or tilt axis assigned this returns 0, but the value is then
                    // unused because the matching branches below require the axis.
                    newPanValue = ComputeNewAxisValue(deviceState, panAxis, joystickConnectionLost);
                    newTiltValue = ComputeNewAxisValue(deviceState, tiltAxis, joystickConnectionLost);

                    // Pan and tilt together use radial dead zone handling. The event fires only
                    // when either published value actually changed, and int.MinValue marks the
                    // absent axis in the single-axis cases.
                    if (panAxis != null && tiltAxis != null)
                    {
                        int oldPanValue = panAxis.Value;
                        int oldTiltValue = tiltAxis.Value;

                        AssignPanAndTiltValues(newPanValue, newTiltValue, panAxis, tiltAxis);

                        if (oldPanValue != panAxis.Value || oldTiltValue != tiltAxis.Value)
                        {
                            FirePanTiltAxisInputValueChangedEvent(panAxis.Value, tiltAxis.Value);
                        }
                    }
                    else if (panAxis != null)
                    {
                        int oldPanValue = panAxis.Value;

                        AssignPanOrTiltValue(newPanValue, panAxis);
                        if (oldPanValue != panAxis.Value)
                        {
                            FirePanTiltAxisInputValueChangedEvent(panAxis.Value, int.MinValue);
                        }
                    }
                    else if (tiltAxis != null)
                    {
                        int oldTiltValue = tiltAxis.Value;

                        AssignPanOrTiltValue(newTiltValue, tiltAxis);
                        if (oldTiltValue != tiltAxis.Value)
                        {
                            FirePanTiltAxisInputValueChangedEvent(int.MinValue, tiltAxis.Value);
                        }
                    }

                    // Read the button states from the joystick.
                    int buttonCount = JoystickButtonList.Count;
                    for (int i = 0; i < buttonCount && i < buttons.Count; i++)
                    {
                        ((JoystickButtonInput)_joystickButtonList[i]).SetValue(buttons[i]);
                    }

                }
                catch (Exception)
                {
                }

                System.Threading.Thread.Sleep(ClientApplicationConfiguration.SleepPtzPollingMilliSec);
            }
        }

        private int ComputeNewAxisValue(JoystickState joystickState, JoystickAxisInput axis, bool joystickConnectionLost)
        {
            int newValue = 0;
            if (axis != null)
            {
                if (joystickConnectionLost)
                {
                    // On lost input the axis is forced to hardware centre so a linked camera
                    // receives neutral rather than the last deflection and does not keep moving.
                    newValue = (axis.HARDWARE_AXIS_RANGE / 2); // Neutral value, or else controller might start panning...
                }
                else
                {
                    newValue = GetState(axis.AxisType, joystickState);
                }
            }

            return newValue;
        }

        /// <summary>
        /// Returns the 16-bit signed int value of the specified axis type from the specified joystick state.
        /// </summary>
        /// <param name="axisType">The axis type of the axis to retrieve from the JoystickState</param>
        /// <param name="joystickState">The joystick state to read axis value from.</param>
        /// <returns>The 16-bit signed int value of the specified axis type from the specified joystick state.</returns>
        protected int GetState(JoystickAxisInput.AxisTypes axisType, JoystickState joystickState)
        {
            int state = 0;
            switch (axisType)
            {
                case (JoystickAxisInput.AxisTypes.X):
                    state = joystickState.X;
                    break;
                case (JoystickAxisInput.AxisTypes.Y):
                    state = joystickState.Y;
                    break;
                case (JoystickAxisInput.AxisTypes.Z):
                    state = joystickState.Z;
                    break;
                case (JoystickAxisInput.AxisTypes.RotationX):
                    state = joystickState.Rx;
                    break;
                case (JoystickAxisInput.AxisTypes.RotationY):
                    state = joystickState.Ry;
                    break;
                case (JoystickAxisInput.AxisTypes.RotationZ):
                    state = joystickState.Rz;
                    break;
                case (JoystickAxisInput.AxisTypes.SliderA):
                    state = joystickState.SliderA;
                    break;
                case (JoystickAxisInput.AxisTypes.SliderB):
                    state = joystickState.SliderB;
                    break;
            }
            return state;
        }

        /// <summary>
        /// Assign pan or tilt value to input element.
        /// </summary>
        internal static void AssignPanOrTiltValue(int value, JoystickAxisInput input)
        {
            // Converts the configured dead zone from axis units back into hardware units, e.g.
            // 2000 of 10000 becomes 200000 of 1000000. It is used as a half-width around the
            // hardware centre 500000.
            int maxDeadZone = (int) Normalization.NormalizeValue(input.DeadZone, 0.0, input.HARDWARE_AXIS_RANGE, 0.0, input.Range);
            int neutralValue = input.HARDWARE_AXIS_RANGE / 2;
            double halfAbsoluteHardwareAxisRange = input.HARDWARE_AXIS_RANGE / 2;
            int oldDeadZone = input.DeadZone;
            // The dead zone is cleared while SetValue runs so the axis-level dead zone is not
            // applied a second time on top of the one handled here. It is restored at the end. A
            // DeadZone read from another thread in between sees 0.
            input.DeadZone = 0;

            // Any value in the open interval (300000, 700000) for the example above is reported as
            // exact neutral.
            if (value > halfAbsoluteHardwareAxisRange - maxDeadZone && value < halfAbsoluteHardwareAxisRange + maxDeadZone)
            {
                input.SetValue(neutralValue);  // Neutral value - special handling to cover deadzones.
            }
            else
            {
                double normalizedValue;
                if (value > halfAbsoluteHardwareAxisRange)
                {
                    // Upper half: hardware 500000..1000000 is mapped onto 700000..1000000. This
                    // expands rather than compresses, so even a reading just past centre jumps to
                    // the dead zone edge. The mapping is not continuous with the neutral snap.
                    normalizedValue = Normalization.NormalizeValue(value, halfAbsoluteHardwareAxisRange, input.HARDWARE_AXIS_RANGE, halfAbsoluteHardwareAxisRange + maxDeadZone, input.HARDWARE_AXIS_RANGE);
                }
                else
                {
                    // Lower half: 0..500000 is mapped onto 0..300000, e.g. 250000 becomes 150000.
                    normalizedValue = Normalization.NormalizeValue(value, 0.0, halfAbsoluteHardwareAxisRange, 0.0, halfAbsoluteHardwareAxisRange - maxDeadZone);
                }

                input.SetValue((int) normalizedValue);
            }
            input.DeadZone = oldDeadZone;
        }

        /// <summary>
        /// Assigns pan and tilt values to input elements.
        /// </summary>
        protected static void AssignPanAndTiltValues(int panValue, int tiltValue, JoystickAxisInput panInput, JoystickAxisInput tiltInput)
        {
            // Only the pan axis's dead zone and range are used for the combined stick; the tilt
            // axis settings are ignored here.
            int maxDeadZone = (int) Normalization.NormalizeValue(panInput.DeadZone, 0.0, panInput.HARDWARE_AXIS_RANGE, 0.0, panInput.Range);
            int neutralValue = panInput.HARDWARE_AXIS_RANGE / 2;
            double halfAbsoluteHardwareAxisRange = panInput.HARDWARE_AXIS_RANGE / 2;
            int oldPanDeadZone = panInput.DeadZone;
            int oldTiltDeadZone = tiltInput.DeadZone;
            panInput.DeadZone = 0;
            tiltInput.DeadZone = 0;

            // Shifts both readings so the centre is 0. Tilt is also negated so that up becomes
            // positive for the vector math, and it is negated back when stored.
            panValue -= neutralValue;
            tiltValue = (tiltValue - neutralValue) * -1;

            // A radial dead zone is used: the stick is neutral while its distance from centre
            // stays within maxDeadZone in any direction, not just per axis.
            double absoluteVectorLength = Math.Sqrt(Math.Pow(panValue, 2) + Math.Pow(tiltValue, 2));

            // The vector is scaled so its length runs from the dead zone edge to full deflection.
            // For example, with maxDeadZone 200000 and a length of 350000 along pan only, the
            // scaled value is 150000 * 500000 / 300000 = 250000. When maxDeadZone equals half the
            // hardware range the divisor is zero, but this branch is then only reached beyond the
            // full deflection.
            if (absoluteVectorLength > maxDeadZone)
            {
                double normalizedPanValue = panValue / absoluteVectorLength * (absoluteVectorLength - maxDeadZone) * halfAbsoluteHardwareAxisRange / (halfAbsoluteHardwareAxisRange - maxDeadZone);
                double normalizedTiltValue = tiltValue / absoluteVectorLength * (absoluteVectorLength - maxDeadZone) * halfAbsoluteHardwareAxisRange / (halfAbsoluteHardwareAxisRange - maxDeadZone);
                // Diagonal corners can give a length above half the range, so each component is
                // clamped to keep final values within 0..HARDWARE_AXIS_RANGE.
                if (normalizedPanValue < -halfAbsoluteHardwareAxisRange) { normalizedPanValue = -halfAbsoluteHardwareAxisRange; }
                if (normalizedPanValue > halfAbsoluteHardwareAxisRange) { normalizedPanValue = halfAbsoluteHardwareAxisRange; }
                if (normalizedTiltValue < -halfAbsoluteHardwareAxisRange) { normalizedTiltValue = -halfAbsoluteHardwareAxisRange; }
                if (normalizedTiltValue > halfAbsoluteHardwareAxisRange) { normalizedTiltValue = halfAbsoluteHardwareAxisRange; }
                panInput.SetValue(neutralValue + (int)normalizedPanValue);
                // Tilt sign is restored to the hardware orientation before re-centring.
                tiltInput.SetValue((int)normalizedTiltValue * -1 + neutralValue);
            }
            else
            {
                panInput.SetValue(neutralValue); // Neutral pan value.
                tiltInput.SetValue(neutralValue); // Neutral tilt value.
            }

            panInput.DeadZone = oldPanDeadZone;
            tiltInput.DeadZone = oldTiltDeadZone;
        }

        /// <summary>
        /// Delegate describing the PanTiltValueChanged event method.
        /// </summary>
        public delegate void PanTiltAxisInputValueChangedEventHandler(object sender, PanTiltAxisInputValueChangedEventArgs e);

        /// <summary>
        /// PanTiltAxisInputValueChangedEventArgs defines the event data reported by the PanTiltValueChanged event.
        /// </summary>
        /// <remarks>
        /// An object of this type is passed to all subscribed event handlers.
        /// </remarks>
        /// <seealso cref="PanTiltAxisInputValueChangedEventHandler"/>
        public class PanTiltAxisInputValueChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Constructs a new PanTiltAxisInputValueChangedEventArgs object.
            /// </summary>
            /// <param name="panInputValue">Contains the new pan value.</param>
            /// <param name="tiltInputValue">Contains the new tilt value.</param>
            public PanTiltAxisInputValueChangedEventArgs(int panInputValue, int tiltInputValue)
            {
                _panInputValue = panInputValue;
                _tiltInputValue = tiltInputValue;
            }

            /// <summary>
            /// Contains the new pan value.
            /// </summary>
            protected int _panInputValue;

            /// <summary>
            /// Contains the new tilt value.
            /// </summary>
            protected int _tiltInputValue;

            /// <summary>
            /// Returns the new pan value.
            /// </summary>
            public virtual int PanInputValue
            {
                get { return _panInputValue; }

                set { _panInputValue = value; }
            }

            /// <summary>
            /// Returns the new tilt value.
            /// </summary>
            public virtual int TiltInputValue
            {
                get { return _tiltInputValue; }

                set { _tiltInputValue = value; }
            }
        }
    }

    /// <summary>
    /// Class representing a base joystick input.
    /// </summary>
    public abstract class JoystickInputBase : IDisposable
    {
        /// <summary>
        /// Instance of the underlaying hardware joystick device.
        /// </summary>
        protected JoystickMW _joystickDevice;

        /// <summary>
        /// Instance of the underlaying hardware device axis or button object.
        /// </summary>
        protected DeviceInput _deviceInput;

        /// <summary>
        /// display name of the current axis or button.
        /// </summary>
        protected string _displayName;

        /// <summary>
        /// Current state of the axis or button.
        /// </summary>
        protected int _inputValue;

        /// <summary>
        /// Used for synchronize the access to all shared ressources of the JoystickInputBase.
        /// </summary>
        protected object ressourceLockObejct = new object();

        /// <summary>
        /// Event is triggered when the value of the axis or button changes.
        /// </summary>
        public event InputValueChangedEventHandler InputValueChangedEvent;

        /// <summary>
        /// Initializes an axis or button with the specified hardware objects.
        /// </summary>
        internal JoystickInputBase(JoystickMW joystickDevice, DeviceInput deviceInput, string displayName)
        {
            _deviceInput = deviceInput;
            _joystickDevice = joystickDevice;
            _displayName = displayName;
        }

        /// <summary>
        /// Dispose of the axis or button.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the axis or button.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _joystickDevice.Dispose();
                _joystickDevice = null;
                InputValueChangedEvent = null;
            }
        }

        /// <summary>
        /// Fires the InputValueChangedEvent event.
        /// </summary>
        /// <param name="e">Event data to be used for the triggered event.</param>
        protected virtual void FireInputValueChangedEvent(InputValueChangedEventArgs e)
        {
            if (InputValueChangedEvent != null)
            {
                InputValueChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Provides the id of the axis or button.
        /// </summary>
        public int Id
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _deviceInput.Id;
                }
            }
        }

        /// <summary>
        /// Provides the id of the joystick device.
        /// </summary>
        public Guid JoystickDeviceId
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _joystickDevice.Id;
                }
            }
        }

        /// <summary>
        /// Provides the display name of the axis or button.
        /// </summary>
        public string DisplayName
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _displayName;
                }
            }
        }

        /// <summary>
        /// Provides the current state of the axis or button.
        /// </summary>
        public virtual int Value
        {
            get
            {
                int result;
                lock (ressourceLockObejct)
                {
                    result = _inputValue;
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the name of the axis or button.
        /// </summary>
        public override string ToString()
        {
            return _displayName;
        }

        /// <summary>
        /// Sets the actual value of the axis or button.
        /// </summary>
        /// <param name="newValue">The value to set.</param>
        internal virtual void SetValue(int newValue)
        {
            SetValue(newValue, false);
        }

        /// <summary>
        /// Sets the actual value of the axis or button.
        /// </summary>
        /// <param name="newValue">The value to set.</param>
        /// <param name="suspendMove">Should eventual PTZ move invoke on linked cameras be suspended?</param>
        internal virtual void SetValue(int newValue, bool suspendMove)
        {
            bool valueChanged = false;
            lock (ressourceLockObejct)
            {
                if (newValue != _inputValue)
                {
                    _inputValue = newValue;
                    valueChanged = true;
                }
            }

            if (valueChanged)
            {
                // Fired outside the lock. _inputValue is re-read here, so a concurrent SetValue
                // may cause the event to carry the newer value.
                FireInputValueChangedEvent(new InputValueChangedEventArgs(_inputValue, suspendMove));
            }
        }

        /// <summary>
        /// Delegate describing the inputValueChanged event method.
        /// </summary>
        public delegate void InputValueChangedEventHandler(object sender, InputValueChangedEventArgs e);

        /// <summary>
        /// InputValueChangedEventArgs defines the event data reported by the InputValueChanged event.
        /// </summary>
        /// <remarks>
        /// An object of this type is passed to all subscribed event handlers.
        /// </remarks>
        /// <seealso cref="InputValueChangedEventHandler"/>
        public class InputValueChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Constructs a new InputValueChangedEventArgs object.
            /// </summary>
            /// <param name="inputValue">Contains the new input value.</param>
            public InputValueChangedEventArgs(int inputValue) : this(inputValue, false)
            { }

            /// <summary>
            /// Constructs a new InputValueChangedEventArgs object.
            /// </summary>
            /// <param name="inputValue">Contains the new input value.</param>
            /// <param name="suspendMove">Contains the suspend move flag info</param>
            public InputValueChangedEventArgs(int inputValue, bool suspendMove)
            {
                _inputValue = inputValue;
                _suspendMove = suspendMove;
            }

            /// <summary>
            /// Contains the new input value.
            /// </summary>
            protected int _inputValue;

            /// <summary>
            /// Contains the suspend move flag info
            /// </summary>
            protected bool _suspendMove;

            /// <summary>
            /// Returns the new input value.
            /// </summary>
            public virtual int InputValue
            {
                get { return _inputValue; }

                set { _inputValue = value; }
            }

            /// <summary>
            /// Returns the suspend move flag info
            /// </summary>
            public virtual bool SuspendMove
            {
                get { return _suspendMove; }

                set { _suspendMove = value; }
            }
        }
    }

    /// <summary>
    /// Class representing a raw joystick button.
    /// </summary>
    public class JoystickButtonInput : JoystickInputBase
    {
        /// <summary>
        /// Initializes a button with the specified hardware device objects.
        /// </summary>
        internal JoystickButtonInput(JoystickMW joystickDevice, DeviceInput buttonInput, string displayName) :
        base(joystickDevice, buttonInput, displayName)
        { }

        /// <summary>
        /// Provides the identifiers of a joystick button state.
        /// </summary>
        public enum ButtonStates
        {
            /// The button is pushed.
            Activated = 0x80,
            /// The button is not pressed.
            Deactivated = 0x00
        };
    }

    /// <summary>
    /// Class representing a raw joystick axis.
    /// </summary>
    public class JoystickAxisInput : JoystickInputBase
    {
        /// <summary>
        /// Initializes an axis with the specified hardware device objects.
        /// </summary>
        internal JoystickAxisInput(JoystickMW joystickDevice, DeviceInput axisInput, string displayName, AxisTypes axisType) :
        base(joystickDevice, axisInput, displayName)
        {
            lock (ressourceLockObejct)
            {
                _axisType = axisType;
                _axisAction = AxisActions.Unknown;
            }
        }

        /// <summary>
        /// Provides the identifiers of the different joystick axis actions.
        /// </summary>
        public enum AxisActions
        {
            /// <summary>
            /// The axis has no action assigned.
            /// </summary>
            Unknown,
            /// <summary>
            /// The axis is used as Pan.
            /// </summary>
            Pan,
            /// <summary>
            /// The axis is used as Tilt.
            /// </summary>
            Tilt,
            /// <summary>
            /// The axis is used as Zoom.
            /// </summary>
            Zoom
        };

        /// <summary>
        /// All raw readings and pan/tilt/zoom computations use 0..1000000 with centre 500000.
        /// Range, dead zone and threshold are expressed in the 0.._range scale.
        /// </summary>
        internal readonly int HARDWARE_AXIS_RANGE = 1000000;
        protected int _range = 10000;
        protected int _deadZone = 2000;

        protected bool _invert;
        protected int _threshold;
        internal AxisTypes _axisType;
        internal AxisActions _axisAction;

        /// <summary>
        /// Assigns the inverted property of the Axis.
        /// </summary>
        public bool Invert
        {
            get { lock (ressourceLockObejct) { return _invert; } }

            set
            {
                bool fireEvent = false;
                lock (ressourceLockObejct)
                {
                    if (_invert != value)
                    {
                        _invert = value;
                        fireEvent = true;
                    }
                }

                if (fireEvent)
                {
                    // Raises a change event carrying the current value unchanged. The inverted
                    // value only takes effect on the next SetValue, so listeners have to re-read
                    // the axis.
                    FireInputValueChangedEvent(new InputValueChangedEventArgs(_inputValue));
                }
            }
        }

        /// <summary>
        /// Range of the Axis.
        /// </summary>
        public int Range
        {
            get { lock (ressourceLockObejct) { return _range; } }

            set { lock (ressourceLockObejct) { _range = value; } }
        }

        /// <summary>
        /// Deadzone of the Axis.
        /// </summary>
        public int DeadZone
        {
            get { lock (ressourceLockObejct) { return _deadZone; } }

            set { lock (ressourceLockObejct) { _deadZone = value; } }
        }

        /// <summary>
        /// Threshold of the axis.
        /// </summary>
        public int ThresHold
        {
            get { lock (ressourceLockObejct) { return _threshold; } }

            set { lock (ressourceLockObejct) { _threshold = value; } }
        }

        /// <summary>
        /// Get or set the AxisType of the JoystickAxis.
        /// </summary>
        public AxisTypes AxisType
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _axisType;
                }
            }
            set
            {
                lock (ressourceLockObejct)
                {
                    _axisType = value;
                }
            }
        }

        /// <summary>
        /// Get or set the AxisAction of the JoystickAxis.
        /// </summary>
        public AxisActions AxisAction
        {
            get
            {
                lock (ressourceLockObejct)
                {
                    return _axisAction;
                }
            }
            set
            {
                lock (ressourceLockObejct)
                {
                    _axisAction = value;
                }
            }
        }

        /// <summary>
        /// Normalize the value of the axis depending on the range of the axis.
        /// </summary>
        internal override void SetValue(int newValue)
        {
            int normalizedValue = 0;
            bool valueChanged = false;
            lock (ressourceLockObejct)
            {
                // Maps a raw reading from 0..HARDWARE_AXIS_RANGE onto 0.._range, e.g. raw 750000
                // with range 10000 gives 7500. The result is then in the same scale as _deadZone
                // and _threshold.
                normalizedValue = (int)Normalization.NormalizeValue(newValue, 0.0, _range, 0.0, HARDWARE_AXIS_RANGE);
                //Dead zone handling
                if (normalizedValue > (_range / 2 - _deadZone / 2) && normalizedValue < (_range / 2 + _deadZone / 2))
                {
                    normalizedValue = _range / 2;
                }
                else if (normalizedValue < _range / 2)
                {
                    // Compresses the lower half 0..5000 into 0..4000 so that leaving the dead zone
                    // continues from its edge, e.g. 3000 becomes 2400. Pan, tilt and zoom values
                    // take this path with a zero dead zone, which leaves them linear.
                    normalizedValue = (int)Normalization.NormalizeValue(normalizedValue, 0.0, _range / 2, 0.0, _range / 2 - _deadZone / 2);
                }
                else
                {
                    // Compresses the upper half 5000..10000 into 6000..10000 in the same way, e.g.
                    // 8000 becomes 8400. A value of exactly 5000 with a zero dead zone lands here
                    // and stays 5000.
                    normalizedValue = (int)Normalization.NormalizeValue(normalizedValue, _range / 2, _range, _range / 2 + _deadZone / 2, _range);
                }
                // Inversion is applied after dead zone handling, so the neutral value 5000 stays
                // 5000 whichever way the axis runs.
                if (_invert) normalizedValue = _range - normalizedValue;
                // Compares against the published Value, not the last raw reading. Small jitter
                // therefore never accumulates into an update until it moves at least _threshold
                // away. A threshold of 0 lets every distinct value through, and the base SetValue
                // still drops exact repeats.
                if (System.Math.Abs(Value - normalizedValue) >= _threshold)
                {
                    valueChanged = true;
                }
            }
            if (valueChanged)
            {
                // Called outside the axis lock so that change handlers run without holding it.
                base.SetValue(normalizedValue);

            }
        }

        /// <summary>
        /// Identifies the different joystick axis types.
        /// </summary>
        public enum AxisTypes
        {
            /// The X-axis used by joystick.
            X,
            /// The Y-axis used by joystick.
            Y,
            /// The Z-axis used by joystick.
            Z,
            /// The Rotation of X-axis used by joystick.
            RotationX,
            /// The Rotation of Y-axis used by joystick.
            RotationY,
            /// The Rotation of Z-axis used by joystick.
            RotationZ,
            /// The Slider of A axis.
            SliderA,
            /// The Slider of B axis.
            SliderB
        };
    }

}
