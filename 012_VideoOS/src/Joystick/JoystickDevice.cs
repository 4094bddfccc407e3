using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Configuration;
using VideoOS.Utilities.Math;
using VideoOS.Joystick.resources;
using VideoOS.DirectXMW.DirectInputMW;


namespace VideoOS.Joystick
{
	/// <summary>
	/// The JoystickDevice class handles all communication with a specific joystick device.
	/// The class abstracts the details of the low level joystick communication and give 
	/// access to high level concepts such as joystick value change events.
	/// You typically ask the JoystickManager for JoystickDevice instances you wish to use
	/// </summary>
	public class JoystickDevice : IDisposable
	{
		/// <summary>
		/// operates with two axises that are combined to a logical pan/tilt axis
		/// </summary>
		public class PanTiltAxisInputValueChangedEventArgs : EventArgs
		{
			/// <summary>
			/// Constructs a new PanTiltAxisInputValueChangedEventArgs instance
			/// </summary>
			/// <param name="panInputValue">The new pan input value</param>
			/// <param name="tiltInputValue">The new tilt input value</param>
			public PanTiltAxisInputValueChangedEventArgs(
				int panInputValue,
				int tiltInputValue)
			{
				_panInputValue = panInputValue;
				_tiltInputValue = tiltInputValue;
			}

			/// <summary>
			/// The new pan input value
			/// </summary>
			public virtual int PanInputValue
			{			
				get
				{
					return _panInputValue;
				}
				set
				{
					_panInputValue = value;
				}
			}		

			/// <summary>
			/// The new tilt input value
			/// </summary>
			public virtual int TiltInputValue
			{
				get
				{
					return _tiltInputValue;
				}
				set
				{
					_tiltInputValue = value;
				}
			}

			#region private vars
			/// <summary>
			/// Backing field for PanInputValue.
			/// </summary>
			protected int _panInputValue;
			/// <summary>
			/// Backing field for TiltInputValue.
			/// </summary>
			protected int _tiltInputValue;
			#endregion
		}
		/// <summary>
		/// Used to define the event handler. The event is fired when the
		/// value of the pan/tilt axes changes.
		/// </summary>
		public delegate void PanTiltAxisInputValueChangedEventHandler(object sender, PanTiltAxisInputValueChangedEventArgs e);

		const string _sleepPtzPollingMilliSecStr = "SleepPtzPollingMilliSec";

		/// <summary>
		/// Synchronization object that protect the shared resources of the JoystickDevice object.
		/// </summary>
		protected object ressourceLockObejct = new object();
		/// <summary>
		/// Keeps track of which joystick device we have opened and that we actually get readings from.
		/// </summary>
		protected JoystickMW _joystickDevice;
		/// <summary>
		/// Dispatcher for joystick values.
		/// Fires an event when the joystick value is changed.
		/// </summary>
		protected Thread _readThread;
		/// <summary>
		/// A list which contains all the joystick axis that has been detected on the joystick device.
		/// </summary>
		protected ArrayList _joystickAxisList = new ArrayList();
		/// <summary>
		/// A list which contains all the joystick buttons that has been detected on the joystick device.
		/// </summary>
		protected ArrayList _joystickButtonList = new ArrayList();
		/// <summary>
		/// Keeps the read thread running while true.
		/// </summary>
		private volatile bool _running;
		/// <summary>
		/// Pause in milliseconds between two readings of the joystick.
		/// </summary>
		int _sleepPtzPollingMilliSec = 10;

		/// <summary>
		/// Runs once per device. The polling pause can be overridden by the SleepPtzPollingMilliSec
		/// app setting; a blank or non-integer value leaves the 10 ms default.
		/// </summary>
		internal JoystickDevice(JoystickMW joystickMW)
		{
			string sleepStr = ConfigurationManager.AppSettings[_sleepPtzPollingMilliSecStr];
			int sleepMSec;
			if ((!string.IsNullOrWhiteSpace(sleepStr)) && int.TryParse(sleepStr, out sleepMSec))
			{
				_sleepPtzPollingMilliSec = sleepMSec;
			}

			// Order matters here. The device is acquired before InitJoystickAxis reads its state,
			// and the read thread starts only after the axis and button lists are filled, because
			// it walks those lists.
			lock (ressourceLockObejct)
			{
				_joystickDevice = joystickMW;
				_joystickDevice.Acquire();
				InitJoystickAxis();
				StartJoystickReadThread();
			}
		}

		#region IDisposable members
		/// <summary>
        ///	Performs the cleanup tasks of the object. This method
        /// is used to dispose an object since the C# language
        /// doesn't support the concept of destructors.
		/// </summary>
		public void Dispose()
		{
            if (Disposed)   // avoids multiple disposals
                return;
            Dispose(true);
            GC.SuppressFinalize(this);
        }
		/// <summary>
		///	Can be overrided by derived classes to provide specific cleanup.
        /// Inheriting classes <b>must</b> call the base Dispose() method.
		/// </summary>
		/// <param name="disposing">True if the Dispose method was called specificly,
		/// otherwise the object is disposed by the GC.</param>
		protected virtual void Dispose(bool disposing)
		{
			// The read thread is stopped first because it calls into _joystickDevice, which is
			// disposed and set to null just below.
			Close();
			if (disposing)
			{
				_joystickDevice.Dispose();
				_joystickDevice = null;
				while(_joystickAxisList.Count > 0)
				{
					IDisposable disposableObject = _joystickAxisList[0] as IDisposable;
					if (disposableObject != null)
					{
						disposableObject.Dispose();
						disposableObject = null;
					}
					_joystickAxisList.RemoveAt(0);
				}
				while(_joystickButtonList.Count > 0)
				{
					IDisposable disposableObject = _joystickButtonList[0] as IDisposable;
					if (disposableObject != null)
					{
						disposableObject.Dispose();
						disposableObject = null;
					}
					_joystickButtonList.RemoveAt(0);
				}

				// Disposed is only set on the disposing path, so Dispose() returns early only
				// after a full explicit disposal.
				Disposed = true;
			}
		}
		#endregion

		/// <summary>
		/// Fired when there is a change in the value of either the X or Y joystick axis.
		/// since only one event can be fired at a time, one of the event values may be suppressed.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The X axis and Y axis are combined to a Pan/Tilt axis in order to make it possible to control a PTZ camera in a
		/// very intuitive manner. The value of the pan/tilt axis can be found in the 
		/// PanTiltAxisInputValueChangedEvent arguments.
		/// </para>
		/// <para>
		/// To find whether the joystick contains a pan/tilt axis combination, use the
		/// GetJoystickAxis method on this instance with the ids of the X and Y axes.
		/// </para>
		/// </remarks>
		public event PanTiltAxisInputValueChangedEventHandler PanTiltAxisInputValueChangedEvent;
		/// <summary>
		/// Fires the PanTiltAxisInputValueChangedEvent to all subscribers
		/// </summary>
		/// <param name="panValue">The new value of the pan axis</param>
		/// <param name="tiltValue">The new value of the tilt axis</param>
		protected virtual void FirePanTiltAxisInputValueChangedEvent(
			int panValue,
			int tiltValue)
		{
			if(null != PanTiltAxisInputValueChangedEvent)
			{
				PanTiltAxisInputValueChangedEvent(this, new PanTiltAxisInputValueChangedEventArgs(panValue, tiltValue));
			}
		}

		/// <summary>
		/// A guid that can be used for identifying a specific device.
		/// For all practical purposes the value of the guid will be unique.
		/// </summary>
		public Guid Id
		{
			get
			{
				Guid id;
				lock (ressourceLockObejct)
				{
					id = _joystickDevice.Id;
				}
				return id;
			}
		}
		/// <summary>
		/// A list containing all the axises that are available on the joystick device. 
		/// </summary>
		/// <remarks>
		/// <para>
		/// Usually the following axises are contained within this list:
		/// X, Y, Z, RotationX(RX), RotationY(RY), RotationZ(RZ), SliderA, SliderB.
		/// </para>
		/// <para>
		/// In order to find a specific axis on the joystick device use the
		/// GetJoystickAxis method.
		/// </para>
		/// </remarks>
		/// <value>All axis index</value>
		public ICollection JoystickAxisList
		{
			get
			{
				ICollection axisList;
				lock (ressourceLockObejct)
				{
					axisList = _joystickAxisList;
				}
				return axisList;
			}
		}		
		/// <summary>
		/// A list containing all the buttons that are available on the joystick device. 
		/// </summary>
		/// <remarks>
		/// <para>
		/// In order to find a specific button on the joystick device use the
		/// GetJoystickButton method.
		/// </para>
		/// </remarks>
		public ICollection JoystickButtonList
		{
			get
			{
				ICollection buttonList;
				lock (ressourceLockObejct)
				{
					buttonList = _joystickButtonList;
				}
				return buttonList;
			}
		}
		/// <summary>
		///	Used to determine if the object is in a zombie state,
        /// this is true if the object has been disposed.
		/// </summary>
		public bool Disposed { get; private set; }

		#region Public Methods
		/// <summary>
		/// Gets a name describing the joystick device.
		/// </summary>
		/// <returns>A name describing the joystick device.</returns>
		public override string ToString()
		{
			string toString;
			lock (ressourceLockObejct)
			{
				toString = _joystickDevice.ProductName;
			}
			return toString;
		}	
		/// <summary>
		/// Stops the thread that reads the joystick values.
		/// Typically use this when the Application is about to lose focus
		/// or terminate.
		/// </summary>
		public void Close()
		{
			StopJoystickReadThread();
		}
		/// <summary>
		/// Gets a reference to a JoystickAxis object via the id.
		/// </summary>
		/// <param name="axisId">The Id of the JoystickAxis.</param>
		/// <returns>A reference to the JoystickAxis object if found, otherwise null.</returns>
		public JoystickAxisInput GetJoystickAxis(int axisId)
		{
			// Unlike GetJoystickButton, this walks the list without taking the lock.
			ArrayList axisList = JoystickAxisList as ArrayList;
			foreach(JoystickAxisInput jsai in axisList)
			{
				if(jsai.Id == axisId)
					return jsai;
			}
			return null;
		}
		/// <summary>
		/// Gets a reference to a JoystickButton object via the id.
		/// </summary>
		/// <param name="buttonId">The Id of the JoystickButton.</param>
		/// <returns>A reference to the JoystickButton object if found, otherwise null.</returns>
		public JoystickButtonInput GetJoystickButton(int buttonId)
		{
			JoystickButtonInput jsai = null;
			lock (ressourceLockObejct)
			{
				ArrayList axisList = JoystickButtonList as ArrayList;
				foreach(JoystickButtonInput b in axisList)
				{
					if(b.Id == buttonId)
					{
						jsai = b;
						break;
					}
				}
			}
			return jsai;
		}
		#endregion
		/// <summary>
		/// Starts a single thread that reads all existing axes and buttons
		/// so they can be used to control a PTZ camera.
		/// </summary>
		protected void StartJoystickReadThread()
		{
			if (_readThread == null)
			{
				_running = true;
				_readThread = new Thread(ReadJoystickThread);
				// Reading Id here takes ressourceLockObejct. The constructor already holds that
				// lock, and the lock is re-entrant on the same thread.
				_readThread.Name = "Joystick Read Thread. Joystick ID: " + Id;
				_readThread.IsBackground = true;
				_readThread.Start();
			}
		}
		/// <summary>
		/// Stops the read thread.
		/// </summary>
		protected void StopJoystickReadThread()
		{
			if (_readThread != null)
			{
				_running = false;
				// Waits at most 500 ms. If the thread has not ended by then, the reference is
				// dropped anyway and the thread exits on its next check of _running.
				_readThread.Join(500);
				_readThread = null;                
			}
		}
		/// <summary>
		/// Detect what kind of Axis the current Joystick has. 
		/// Create them and stored them in a ArrayList
		/// </summary>
		protected void InitJoystickAxis()
		{
			lock (ressourceLockObejct)
			{
				// Axes and buttons are created in the order DirectInput reports them. Button list
				// positions must match the order of the button values that ReadJoystickThread
				// copies by index.
				List<DeviceInput> AvailableInputsArray = _joystickDevice.GetDeviceInputs();
				JoystickAxisInput jsai;
				JoystickState joystickState = new JoystickState();
				List<byte> buttonValues = new List<byte>();
				try
				{
					// A failed state read here is only logged. The state read is not used later in
					// this method, so setup goes on either way.
					_joystickDevice.GetCurrentState(joystickState, buttonValues); // get the current hw values
				}
				catch (Exception e)
				{
					var logger = VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger");
					if (logger != null)
					{
						logger.LogError(string.Format(CultureInfo.InvariantCulture, "Exception caught in InitJoystickAxis. Message: {0}", e.Message));
					}
				}
				int num_sliders = 0;
				int num_buttons = 0;
				foreach (DeviceInput dpi in AvailableInputsArray)
				{
					if (dpi.TypeId == JoystickObjectId.X)
					{
						string name = string.Format(Strings.AxisDisplayNameX);
						
						jsai = new JoystickAxisInput(_joystickDevice, dpi, name, JoystickAxisInput.AxisTypes.X);
						_joystickAxisList.Add(jsai);
					}
					if (dpi.TypeId == JoystickObjectId.Y)
					{
						string name = string.Format(Strings.AxisDisplayNameY);
	
						jsai = new JoystickAxisInput(_joystickDevice, dpi, name, JoystickAxisInput.AxisTypes.Y);
						_joystickAxisList.Add(jsai);
					}
					if (dpi.TypeId == JoystickObjectId.Z)
					{
						string name = string.Format(Strings.AxisDisplayNameZ);

						jsai = new JoystickAxisInput(_joystickDevice, dpi, name, JoystickAxisInput.AxisTypes.Z);
						_joystickAxisList.Add(jsai);
					}
					if (dpi.TypeId == JoystickObjectId.Rx)
					{
						string name = string.Format(Strings.AxisDisplayNameRx);

						jsai = new JoystickAxisInput(_joystickDevice, dpi, name, JoystickAxisInput.AxisTypes.RotationX);
						_joystickAxisList.Add(jsai);
					}
					if (dpi.TypeId == JoystickObjectId.Ry)
					{
						string name = string.Format(Strings.AxisDisplayNameRy);

						jsai = new JoystickAxisInput(_joystickDevice, dpi, name, JoystickAxisInput.AxisTypes.RotationY);
						_joystickAxisList.Add(jsai);
					}
					if (dpi.TypeId == JoystickObjectId.Rz)
					{
						string name = string.Format(Strings.AxisDisplayNameRz);

						jsai = new JoystickAxisInput(_joystickDevice, dpi, name, JoystickAxisInput.AxisTypes.RotationZ);
						_joystickAxisList.Add(jsai);
					}
					if (dpi.TypeId == JoystickObjectId.Slider)
					{
						// Only the first two sliders get an axis, as SliderA and SliderB. Any
						// further sliders are counted but ignored.
						if (num_sliders == 0)
						{
							string name = string.Format(Strings.AxisDisplayNameSliderA);

							jsai = new JoystickAxisInput(_joystickDevice, dpi, name, JoystickAxisInput.AxisTypes.SliderA);
							_joystickAxisList.Add(jsai);
						}
						if (num_sliders == 1)
						{
							string name = string.Format(Strings.AxisDisplayNameSliderB);
							
							jsai = new JoystickAxisInput(_joystickDevice, dpi, name, JoystickAxisInput.AxisTypes.SliderB);
							_joystickAxisList.Add(jsai);
						}
						++num_sliders;
					}
					if (dpi.TypeId == JoystickObjectId.Button)
					{
						// Button display names are numbered from 1 in the order they are found.
						string name = string.Format(Strings.ButtonDisplayName, num_buttons + 1);
						JoystickButtonInput jsb = new JoystickButtonInput(_joystickDevice, dpi, name);
						_joystickButtonList.Add(jsb);
						++num_buttons;
					}
				}
			}
		}

		/// <summary>
		/// Polls the device every _sleepPtzPollingMilliSec. Pan, tilt and zoom axes go through
		/// dead-zone mapping. Every other axis is set directly from the raw state.
		/// </summary>
		protected void ReadJoystickThread()
		{
			while (_running)
			{
				try
				{
					bool joystickConnectionLost = false;
                    JoystickState joystickState = new JoystickState();
                    List<byte> buttonValues = new List<byte>();
					try
					{
                        // Only InputLostException marks the connection as lost. Any other
                        // exception skips the rest of this pass through the catch-all below.
                        _joystickDevice.GetCurrentState(joystickState, buttonValues); // get the current hw values
					}
					catch (InputLostException e)
					{
						var logger = VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger");
						if (logger != null)
						{
							logger.LogError(string.Format(CultureInfo.InvariantCulture, "Exception caught in ReadJoystickThread. Message: {0}", e.Message));
						}
						joystickConnectionLost = true;
					}
					// Int32.MinValue is the marker, also used in the events below, for an axis
					// that is not present.
					int newPanAxisValue = Int32.MinValue;
					int newTiltAxisValue = Int32.MinValue;
					JoystickAxisInput panInput = null;
					JoystickAxisInput tiltInput = null;
					JoystickAxisInput zoomInput = null;
					foreach (JoystickAxisInput input in _joystickAxisList)
					{
						if (input.AxisAction == JoystickAxisInput.AxisActions.Pan)
						{
							panInput = input;
						}
						else if (input.AxisAction == JoystickAxisInput.AxisActions.Tilt)
						{
							tiltInput = input;
						}
                        else if (input.AxisAction == JoystickAxisInput.AxisActions.Zoom)
						{
							zoomInput = input;
						}
						else
                        {
                            // Axes without a pan, tilt or zoom action get the raw value. After a
                            // lost connection that is whatever the freshly constructed
                            // JoystickState holds.
                            int joystickaxisValue1 = GetState(input.AxisType, joystickState);
                            input.SetValue(joystickaxisValue1);
						}
					}

					if (zoomInput != null)
					{
						// A lost connection forces the centre value, so zoom falls into its dead
						// zone instead of keeping the last deflection.
						int newZoomValue = ComputeNewAxisValue(joystickState, zoomInput, joystickConnectionLost);
						AssignPanOrTiltValue(newZoomValue,zoomInput);
					}

					newPanAxisValue = ComputeNewAxisValue(joystickState, panInput, joystickConnectionLost);
					newTiltAxisValue = ComputeNewAxisValue(joystickState, tiltInput, joystickConnectionLost);
					// The event fires only when the resulting value actually changed, not on every
					// poll.
					if (panInput != null && tiltInput != null) // both are defined, so a Pan / Tilt joystick is present
					{
						int oldPanValue = panInput.Value;
						int oldTiltValue = tiltInput.Value;
						AssignPanAndTiltValues(newPanAxisValue, newTiltAxisValue, panInput, tiltInput);
						if (oldPanValue != panInput.Value || oldTiltValue != tiltInput.Value)
						{
							FirePanTiltAxisInputValueChangedEvent(panInput.Value, tiltInput.Value);
						}
					}
					else if (panInput != null) // only pan is there, use it directly
					{
						int oldPanValue = panInput.Value;
						AssignPanOrTiltValue(newPanAxisValue, panInput);
						if (oldPanValue != panInput.Value)
						{
							// The missing tilt axis is reported as Int32.MinValue.
							FirePanTiltAxisInputValueChangedEvent(panInput.Value, Int32.MinValue);
						}
					}
					else if (tiltInput != null) // only tilt is there, use it directly
					{
						int oldTiltValue = tiltInput.Value;
						AssignPanOrTiltValue(newTiltAxisValue, tiltInput);
						if (oldTiltValue != tiltInput.Value)
						{
							// The missing pan axis is reported as Int32.MinValue.
							FirePanTiltAxisInputValueChangedEvent(Int32.MinValue, tiltInput.Value);
						}
					}

					int numberOfButtons = JoystickButtonList.Count;
					// The loop is bounded by both counts, so a state read that returned fewer
					// button values than the device has buttons does not throw.
					for (int b = 0; b < numberOfButtons && b < buttonValues.Count; b++)
					{
						((JoystickButtonInput)_joystickButtonList[b]).SetValue((int)buttonValues[b]);
					}
				}
				catch (Exception)
				{ }
				Thread.Sleep(_sleepPtzPollingMilliSec);
			}
		}

		/// <summary>
		/// Returns 0 for a missing axis. For a lost connection it returns the centre,
		/// HARDWARE_AXIS_RANGE / 2, so pan, tilt and zoom come to rest.
		/// </summary>
		private int ComputeNewAxisValue(JoystickState joystickState, JoystickAxisInput axis, bool joystickConnectionLost)
        {
            int joystickaxisValue = 0;
            if (axis != null)
            {
                if (joystickConnectionLost)
                {
                    joystickaxisValue = axis.HARDWARE_AXIS_RANGE / 2;
                }
                else
                {
                    joystickaxisValue = GetState(axis.AxisType, joystickState);
                }
            }
            return joystickaxisValue;
        }

		/// <summary>
		/// Gets the current value of the given axis type from the joystick state.
		/// </summary>
		/// <param name="axisType">The axis to read.</param>
		/// <param name="joystickState">The current joystick state.</param>
		/// <returns>The value of the axis, or 0 for an unknown axis type.</returns>
		protected int GetState(JoystickAxisInput.AxisTypes axisType, JoystickState joystickState)
		{
			int state = 0;

			switch (axisType)
			{
				case JoystickAxisInput.AxisTypes.X:
					state = joystickState.X;
					break;
				case JoystickAxisInput.AxisTypes.Y:
					state = joystickState.Y;
					break;
				case JoystickAxisInput.AxisTypes.Z:
					state = joystickState.Z;
					break;
				case JoystickAxisInput.AxisTypes.RotationX:
					state = joystickState.Rx;
					break;
				case JoystickAxisInput.AxisTypes.RotationY:
					state = joystickState.Ry;
					break;
				case JoystickAxisInput.AxisTypes.RotationZ:
					state = joystickState.Rz;
					break;
				case JoystickAxisInput.AxisTypes.SliderA:
					state = joystickState.SliderA;
					break;
				case JoystickAxisInput.AxisTypes.SliderB:
					state = joystickState.SliderB;
					break;
			}

			return state;
		}
        
        /// <summary>
        /// Applies a one-dimensional dead zone around the centre and stretches the rest of the
        /// travel. For example, with HARDWARE_AXIS_RANGE and Range both 1000 and DeadZone 100, the
        /// centre is 500. Values from 401 to 599 give 500. A value of 700 maps from [500,1000] onto
        /// [600,1000], giving 760. A value of 300 maps from [0,500] onto [0,400], giving 240.
        /// </summary>
        internal static void AssignPanOrTiltValue(int value, JoystickAxisInput input)
        {
            // DeadZone is scaled from hardware units into the input's Range before it is compared
            // with hardware-range values.
            int normalizedDeadZone = (int)Normalization.NormalizeValue(input.DeadZone, 0, input.HARDWARE_AXIS_RANGE, 0, input.Range);
            int minimumValue = input.HARDWARE_AXIS_RANGE / 2;
            // The division is integer division before the conversion to double, so an odd range
            // loses its half.
            double actualMaximumValueHelper = input.HARDWARE_AXIS_RANGE / 2;
            int oldDeadZone = input.DeadZone;
            // The dead zone is handled here, so the input's own DeadZone is zero while SetValue
            // runs. It is restored at the end.
            input.DeadZone = 0;
            if (value > (actualMaximumValueHelper - normalizedDeadZone) && value < (actualMaximumValueHelper + normalizedDeadZone))
            {
                input.SetValue(minimumValue);
            }
            else
            {
                double paramterValue;
                if (value > actualMaximumValueHelper)
                {
                    paramterValue = Normalization.NormalizeValue(value, actualMaximumValueHelper, input.HARDWARE_AXIS_RANGE, actualMaximumValueHelper + normalizedDeadZone, input.HARDWARE_AXIS_RANGE);
                }
                else
                {
                    paramterValue = Normalization.NormalizeValue(value, 0, actualMaximumValueHelper, 0, actualMaximumValueHelper - normalizedDeadZone);
                }
                input.SetValue((int)paramterValue);
            }
            input.DeadZone = oldDeadZone;
        }

        /// <summary>
        /// Applies a circular dead zone to the combined stick, so a small diagonal movement stays
        /// centred instead of leaking through on one axis. Only the pan axis's DeadZone and range
        /// are used for both axes.
        /// </summary>
        protected static void AssignPanAndTiltValues(int panValue, int tiltValue, JoystickAxisInput panInput, JoystickAxisInput tiltInput)
        {
            int normalizedDeadZone = (int)Normalization.NormalizeValue(panInput.DeadZone, 0, panInput.HARDWARE_AXIS_RANGE, 0, panInput.Range);
            int minimumValue = panInput.HARDWARE_AXIS_RANGE / 2;
            double actualMaximumValueHelper = panInput.HARDWARE_AXIS_RANGE / 2;
            int oldPanDeadZone = panInput.DeadZone;
            int oldTiltDeadZone = tiltInput.DeadZone;

            panInput.DeadZone = 0;
            tiltInput.DeadZone = 0;

            panValue -= minimumValue;
            // Tilt is negated so that both components share one sign convention for the distance
            // calculation. It is negated back when the value is set.
            tiltValue = (tiltValue - minimumValue) * (-1);

            double distance = Math.Sqrt(Math.Pow(panValue, 2) + Math.Pow(tiltValue, 2));

            if (distance > normalizedDeadZone)
            {
                // The radius is shrunk by the dead zone and rescaled so full deflection still
                // reaches the edge. For example, with centre 500, dead zone 100, pan 800 and tilt
                // at centre: the distance is 300, the new pan is 300/300 × 200 × 500/400 = 250,
                // and the value set is 750.
                double newPanValue = panValue / distance * (distance - normalizedDeadZone) * actualMaximumValueHelper / (actualMaximumValueHelper - normalizedDeadZone);
                double newTiltValue = tiltValue / distance * (distance - normalizedDeadZone) * actualMaximumValueHelper / (actualMaximumValueHelper - normalizedDeadZone);

                // Clamps each component, since a diagonal beyond the unit circle can scale past
                // the half range.
                if (newPanValue < -actualMaximumValueHelper)
                {
                    newPanValue = -actualMaximumValueHelper;
                }

                if (newPanValue > actualMaximumValueHelper)
                {
                    newPanValue = actualMaximumValueHelper;
                }

                if (newTiltValue < -actualMaximumValueHelper)
                {
                    newTiltValue = -actualMaximumValueHelper;
                }

                if (newTiltValue > actualMaximumValueHelper)
                {
                    newTiltValue = actualMaximumValueHelper;
                }
                panInput.SetValue(minimumValue + (int)newPanValue);
                tiltInput.SetValue((int)newTiltValue * (-1) + minimumValue);
            }
            else
            {
                panInput.SetValue(minimumValue);
                tiltInput.SetValue(minimumValue);
            }
            panInput.DeadZone = oldPanDeadZone;
            tiltInput.DeadZone = oldTiltDeadZone;
        }
    }
}
