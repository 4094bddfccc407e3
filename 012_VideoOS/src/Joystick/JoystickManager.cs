using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Management;
using VideoOS.DirectXMW.DirectInputMW;
using VideoOS.Diagnostics.Logging;


namespace VideoOS.Joystick
{
	/// <summary>
	/// Opens/Closes Joystick Drivers (used by USB Joystick)
	/// Create as many JoystickDevice instances as necessary.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class manages the light-weight joystick DirectInput devices. Use
	/// the Init method with a UI thread control to set up event watching
	/// 
	/// The class will have the JoystickAddedOrRemovedEvent fired to signal
	/// changes to the attached joystick devices. From that event you can 
	/// request a new fresh list of joysticks that are attached by calling the
	/// ConnectToJoysticks method.
	/// </para>
	/// <para>
	/// When the JoystickAddedOrRemovedEvent is fired, a call to the
	/// ConnectToJoysticks method will typical be needed to get an up to 
	/// date list of the joystick devices currently attached.
	/// </para>
	/// <para>
	/// On Application shutdown please call the Close method to shutdown all possible
	/// references.
	/// </para>
	/// </remarks>
	public class JoystickManager : IDisposable
	{
		#region Public Delegates
		/// <summary>
		/// HasJoysticksChanged delegate
		/// </summary>
		public delegate bool HasJoysticksChangedDelegate();
		#endregion

		#region public Method

		/// <summary>
		/// Constructs a new instance of the JoystickManager class
		/// </summary>
		public JoystickManager()
		{
			Disposed = false;
			_managerMW = new ManagerMW();
		}

		#endregion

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
			if (disposing)
			{
				Close();
				for (int i = 0; i < _joystickDevices.Length; i++)
				{
					_joystickDevices[i].Dispose();
					_joystickDevices[i] = null;
				}
				if (_managerMW != null)
				{
					_managerMW.Dispose();
					_managerMW = null;
				}

				Disposed = true;
			}
		}

		/// <summary>
		/// Close the resources related to the joystick manager, so no future usb notifications will be available
		/// after invoking this method.
		/// </summary>
		public void Close()
		{
			// The COMException catches let Close be called more than once, for example by Dispose
			// after an explicit Close.
			try
			{
				if (_instanceCreationEventWatcher != null)
				{
					// Handlers are detached before Stop so no late event runs against a manager
					// being closed.
					_instanceCreationEventWatcher.EventArrived -= new EventArrivedEventHandler(UsbEventOccurred);
					_instanceCreationEventWatcher.Stop();
					_instanceCreationEventWatcher.Dispose();
					_instanceCreationEventWatcher = null;
				}
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				// it has happened that the _instanceCreationEventWatcher has been disposed already, and COMException is thrown in those cases.
			}

			try
			{
				if (_instanceDeletionEventWatcher != null)
				{
					_instanceDeletionEventWatcher.EventArrived -= new EventArrivedEventHandler(UsbEventOccurred);
					_instanceDeletionEventWatcher.Stop();
					_instanceDeletionEventWatcher.Dispose();
					_instanceDeletionEventWatcher = null;
				}
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				// it has happened that the _instanceDeletionEventWatcher has been disposed already, and COMException is thrown in those cases.
			}
		}
		#endregion

		#region EventHandlers
		/// <summary>
		/// Fired when a WMI (Windows Management Instrumentation) notification tells
		/// that a USB device has been connected or disconnected and the set of
		/// attached joysticks has changed.
		/// </summary>
		public event EventHandler JoystickAddedOrRemovedEvent;
		/// <summary>
		/// Fires the JoystickAddedOrRemovedEvent to all subscribers.
		/// </summary>
		protected virtual void FireJoystickAddedOrRemovedEvent()
		{
			if (JoystickAddedOrRemovedEvent != null)
			{
				JoystickAddedOrRemovedEvent(this, new EventArgs());
			}
		}
		#endregion
		#region Public Properties			
		/// <summary>
		/// Represent the joystick device that we have open. 
		/// Doesn't imply that they are attached.
		/// </summary>
		public JoystickDevice[] JoystickDevices
		{
			get
			{
				JoystickDevice[] devices;
				lock (_joystickDevicesLock)
				{
					devices = _joystickDevices;
				}
				return devices;
			}
		}

		/// <summary>
		/// WMI raises this on a thread other than the UI thread. HasJoysticksChanged marshals
		/// itself onto the UI thread.
		/// </summary>
		private void UsbEventOccurred(object sender, EventArrivedEventArgs e)
		{
			if (HasJoysticksChanged())
			{
				FireJoystickAddedOrRemovedEvent();
			}
		}
		public bool Disposed { get; private set; }
		#endregion

		#region Public Method

		/// <summary>
		/// Initialize managed enviroment leaving ManageMW ready to use. Joystick, if any is attached, can be connected. 
		/// </summary>
		/// <param name="controlOnUIThread">a control that is guaranteed to be on UI thread</param>
		public void Init(Control controlOnUIThread)
		{
			_controlOnUIThread = controlOnUIThread;

			// Reading Handle makes sure the control's window exists. The DirectInput manager is
			// initialised with that window.
			_managerMW.Initialize(_controlOnUIThread.Handle);

			ManagementScope ms = null;
			try
			{
				ms = new ManagementScope("root\\CIMV2");
			}
			catch (Exception ex)
			{
				Trace.WriteLine("System.Management.ManagementScope construction threw an exception. Message: " + ex.Message);
			}

			if (ms != null)
			{
				ms.Options.EnablePrivileges = true;
				WqlEventQuery q1 = new WqlEventQuery();
				q1.EventClassName = "__InstanceCreationEvent";
				// WITHIN 10 makes WMI poll every 10 seconds, so plug and unplug notifications can
				// arrive up to that late.
				q1.WithinInterval = new TimeSpan(0, 0, 10);
				// Any USB controller device change triggers a check, not just joysticks.
				// HasJoysticksChanged filters out changes that are not joysticks.
				q1.Condition = "TargetInstance ISA 'Win32_USBControllerDevice' ";

				WqlEventQuery q2 = new WqlEventQuery();
				q2.EventClassName = "__InstanceDeletionEvent";
				q2.WithinInterval = new TimeSpan(0, 0, 10);
				q2.Condition = "TargetInstance ISA 'Win32_USBControllerDevice' ";

				_instanceCreationEventWatcher = new ManagementEventWatcher(ms, q1);
				_instanceDeletionEventWatcher = new ManagementEventWatcher(ms, q2);

				_instanceCreationEventWatcher.EventArrived += new EventArrivedEventHandler(UsbEventOccurred);
				_instanceDeletionEventWatcher.EventArrived += new EventArrivedEventHandler(UsbEventOccurred);

				// If the watchers fail to start, the failure is only traced. No change events will
				// arrive, but explicit ConnectToJoysticks calls still work.
				try
				{
					// The deletion watcher is started before the creation watcher.
					_instanceDeletionEventWatcher.Start();
					_instanceCreationEventWatcher.Start();
				}
				catch (Exception e)
				{
					Trace.WriteLine("System.Management.ManagementEventWatcher.Start threw an exception. Message: " + e.Message);
				}
			}
		}

		/// <summary>
		/// Request authority to use any connected joystick devices.
		/// </summary>
		/// <remarks>
		///	<para>Do this after the joystick manager has been asked to initialize and you
		/// are listening to the JoystickAddedOrRemovedEvent that occurs on
		/// a change in the status of the joystick devices. 
		/// </para>
		/// <para>
		/// Previously connected joystick devices are closed and replaced by the
		/// joystick devices currently attached.
		/// </para>
		///	</remarks>
		public bool ConnectToJoysticks()
		{
			// Old devices are only closed here, which stops their read threads, before the array
			// is replaced.
			lock (_joystickDevicesLock)
			{
				if (_joystickDevices != null)
				{
					foreach (JoystickDevice device in _joystickDevices)
					{
						device.Close();
					}
					_joystickDevices = new JoystickDevice[0];
				}
			}

			List<JoystickMW> joysticks = null;
			try
			{
				joysticks = _managerMW.GetAttachedJoysticks();
			}
			catch (Exception e)
			{
				Trace.Write("ConnectToJoysticks() - An unexpected error occured while getting joystick devices via DirectInput. ExceptionMessage: " + e.Message);

				lock (_joystickDevicesLock)
				{
					_joystickDevices = new JoystickDevice[0];
				}
				// On a DirectInput failure the device list is left empty and false is returned.
				return false;
			}

			if (joysticks != null)
			{
				lock (_joystickDevicesLock)
				{
					_joystickDevices = new JoystickDevice[joysticks.Count];

					for (int i = 0; i < _joystickDevices.Length; i++)
					{
						// Each new JoystickDevice acquires its device and starts its own read
						// thread.
						_joystickDevices[i] = new JoystickDevice(joysticks[i]);
					}
				}
				return true;
			}
			// A null joystick list also leaves the previous devices closed and returns false.
			return false;
		}

		/// <summary>
		/// Gets a reference to the JoystickDevice object with the id specified.
		/// </summary>
		/// <param name="joystickId">The id belonging the wanted JoystickDevice</param>
		/// <returns>The JoystickDevice if found, otherwise null.</returns>
		public JoystickDevice GetJoystickDevice(Guid joystickId)
		{
			lock (_joystickDevicesLock)
			{
				foreach (JoystickDevice device in _joystickDevices)
				{
					if (device.Id == joystickId)
					{
						return device;
					}
				}
			}
			return null;
		}
		#endregion
		#region Protected Method

		/// <summary>
		/// This method is checking to see if the joystick situation is changed... 
		///       number of devices or same number of devices but not lined up as origial.
		/// </summary>
		/// <returns>true if there is any change in joystick availability.</returns>
		protected bool HasJoysticksChanged()
		{
			// Invoke blocks the WMI thread until the UI thread has done the comparison, and
			// returns its result.
			if (_controlOnUIThread.InvokeRequired)
			{
				return (bool)_controlOnUIThread.Invoke(new HasJoysticksChangedDelegate(HasJoysticksChanged));
			}
			Trace.WriteLine("HasJoysticksChanged() is called");
			List<JoystickMW> joyList = null;
			try
			{
				joyList = _managerMW.GetAttachedJoysticks();

				bool retVal = false;
				// A different count is always a change. With an equal count, the set of ids is
				// compared, ignoring order: any attached id not among the open devices counts as a
				// change.
				if (joyList.Count == _joystickDevices.Length)
				{
					for (int i = 0; i < joyList.Count && !retVal; i++)
					{
						retVal = true;
						lock (_joystickDevicesLock)
						{
							foreach (JoystickDevice jd in _joystickDevices)
							{
								if (jd.Id == joyList[i].Id)
								{
									retVal = false;
									break;
								}
							}
						}
					}
				}
				else
				{
					retVal = true;
				}
				return retVal;
			}
			catch
			{
				// Any failure, including a null list, is reported as no change, so no event is
				// fired.
				return false;
			}
		}
		#endregion
		#region private vars
		/// <summary>
		/// This object is a wrapper for calling the DirectX COM objects that supports any connected joystick.
		/// </summary>
		private ManagerMW _managerMW;
		/// <summary>
		/// This array contains the DrectX COM wrappers for any connected joysticks.
		/// </summary>
		protected JoystickDevice[] _joystickDevices = new JoystickDevice[0];
		private readonly object _joystickDevicesLock = new object();
		/// <summary>
		/// The UI thread control that has been configured to receive notifications when joystick situation changes.
		/// </summary>
		protected Control _controlOnUIThread;

		private ManagementEventWatcher _instanceCreationEventWatcher;
		private ManagementEventWatcher _instanceDeletionEventWatcher;
		#endregion
	}
}
