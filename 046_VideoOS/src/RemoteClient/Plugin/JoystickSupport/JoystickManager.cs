/*
 * Finds attached joysticks through a ManagerMW and keeps them as a JoystickDevice array that each
 * ConnectToJoysticks call replaces as a whole, with all access to the array guarded by
 * _joystickDevicesLock. Init initializes ManagerMW with a window handle and starts two WMI
 * watchers that poll for creation and deletion of Win32_USBControllerDevice instances. Each USB
 * event calls HasJoysticksChanged, which compares the attached joystick ids with the stored array
 * on the WPF dispatcher, and the manager raises JoystickAddedOrRemovedEvent only when they differ;
 * the plugin's handler then reconnects. Close stops the watchers, and Dispose also releases the
 * devices and ManagerMW.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using VideoOS.DirectXMW.DirectInputMW;
using VideoOS.Diagnostics.Logging;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.Plugin.JoystickSupport
{
    /// <summary>
    /// Summary description for JoystickManager.
    /// </summary>
    public class JoystickManager : IDisposable
    {
        /// <summary>
        /// Created in the constructor, initialized by Init, and disposed and set to null by
        /// Dispose.
        /// </summary>
        private ManagerMW _managerMW;
        private ILog _logger;

        // WhenEventArrives is delegated when an USB device is plugged or removed.
        private ManagementEventWatcher _instanceCreationEventWatcher;
        private ManagementEventWatcher _instanceDeletionEventWatcher;

        /// <summary>
        /// Backing delegate for the explicitly implemented event; FireJoystickAddedOrRemovedEvent
        /// reads it into a local before invoking it.
        /// </summary>
        private EventHandler _joystickAddedOrRemovedEvent;

        public JoystickManager(VideoOS.Diagnostics.Logging.ILog logger)
        {
            _logger = logger;

            Disposed = false;

            _managerMW = new ManagerMW();
        }

        #region public non-static members

        #region IDisposable Members

        /// <summary>
        /// Runs the disposing path at most once, because Disposed becomes true only at the end of
        /// Dispose(true).
        /// </summary>
        public void Dispose()
        {
            // Check to see if Dispose has already been called.
            if (!Disposed)
            {
                // Call the protected Dispose method with true indicating
                // that managed resources should be disposed.
                Dispose(true);

                // Tell the system that the Garbage Collector doesn't need to
                // call the finalizer since the object's resources have already
                // been disposed.
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Close runs first, so UsbEventOccurred is unsubscribed from both watchers before the
        /// devices and ManagerMW it relies on are released. When disposing is false, nothing is
        /// released and Disposed stays false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();

                // Dispose unmanaged resources.
                for (int i = 0; i < _joystickDevices.Length; i++)
                {
                    // Each slot is disposed and then nulled, but the array keeps its length, so
                    // JoystickDevices afterwards returns an array of nulls.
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
        /// Each watcher is torn down in its own try block, so a COMException from one does not stop
        /// the other. After both succeed the fields are null, and a second call does nothing.
        /// </summary>
        public void Close()
        {
            try
            {
                // Remove Instance CREATION event
                if (_instanceCreationEventWatcher != null)
                {
                    // The handler is detached before Stop so that no further event reaches
                    // UsbEventOccurred during teardown.
                    _instanceCreationEventWatcher.EventArrived -= UsbEventOccurred;
                    _instanceCreationEventWatcher.Stop();
                    _instanceCreationEventWatcher.Dispose();
                    _instanceCreationEventWatcher = null;
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            try
            {
                // Remove Instance DELETION event
                if (_instanceDeletionEventWatcher != null)
                {
                    _instanceDeletionEventWatcher.EventArrived -= UsbEventOccurred;
                    _instanceDeletionEventWatcher.Stop();
                    _instanceDeletionEventWatcher.Dispose();
                    _instanceDeletionEventWatcher = null;
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
        }

        public event EventHandler JoystickAddedOrRemovedEvent
        {
            add
            {
                _joystickAddedOrRemovedEvent += value;
            }
            remove
            {
                _joystickAddedOrRemovedEvent -= value;
            }
        }

        /// <summary>
        /// Copying the delegate to a local keeps an unsubscribe that happens between the null check
        /// and the call from nulling it. Only plain EventArgs are sent, so handlers do not learn
        /// which device changed.
        /// </summary>
        protected virtual void FireJoystickAddedOrRemovedEvent()
        {
            EventHandler handler = _joystickAddedOrRemovedEvent;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// The array is replaced, not resized, on every reconnect, so readers and writers lock on
        /// _joystickDevicesLock rather than on the array.
        /// </summary>
        protected JoystickDevice[] _joystickDevices = new JoystickDevice[0];
        private readonly object _joystickDevicesLock = new object();
        /// <summary>
        /// Returns the current array reference under the lock. A later ConnectToJoysticks swaps in
        /// a new array rather than editing this one, but it does close the devices held here.
        /// </summary>
        public JoystickDevice[] JoystickDevices
        {
            get 
            {
                lock (_joystickDevicesLock)
                {
                    return _joystickDevices;
                }
            }
        }
        #endregion

        #region Callback functions
        /// <summary>
        /// WhenUsbEventArrives is triggered when an USB device is added or removed.
        /// </summary>
        /// <param name="sender">Not used.</param>
        /// <param name="e">Not used.</param>
        private void UsbEventOccurred(object sender, EventArrivedEventArgs e)
        {
            // ManagementEventWatcher raises EventArrived on a background thread, and
            // HasJoysticksChanged moves the comparison onto the WPF dispatcher.
            if (HasJoysticksChanged())
            {
                FireJoystickAddedOrRemovedEvent();
            }
        }
        #endregion
        #endregion

        #region public non-thread safe members

        /// <summary>
        /// Set only by Dispose(true).
        /// </summary>
        public bool Disposed { get; private set;}

        /// <summary>
        /// Init
        /// </summary>
        public void Init(IntPtr windowHandle)
        {
            // If building the WMI scope or starting the watchers fails, the exception is only
            // traced and Init still returns. The manager then works without hot-plug
            // notifications.
            _managerMW.Initialize(windowHandle);
   
            // Setup WMI Event Watchers.
            ManagementScope scope = null;
            try
            {
                scope = new ManagementScope("root\\CIMV2");
            }
            catch (Exception ex)
            {
                Trace.WriteLine("System.Management.ManagementScope construction threw an exception. Message: " + ex.Message);
            }

            if (scope != null)
            {
                scope.Options.EnablePrivileges = true;
                
                WqlEventQuery createEventQuery = new WqlEventQuery();
                createEventQuery.EventClassName = "__InstanceCreationEvent";
                // WMI polls for matching instance changes at this interval, so a plug or unplug
                // can be reported up to 10 seconds late.
                createEventQuery.WithinInterval = new TimeSpan(0, 0, 10);
                // Win32_USBControllerDevice matches any USB device, not only joysticks, so every
                // event is filtered through HasJoysticksChanged.
                createEventQuery.Condition = "TargetInstance ISA 'Win32_USBControllerDevice' ";
                
                WqlEventQuery deletionEventQuery = new WqlEventQuery();
                deletionEventQuery.EventClassName = "__InstanceDeletionEvent";
                deletionEventQuery.WithinInterval = new TimeSpan(0, 0, 10);
                deletionEventQuery.Condition = "TargetInstance ISA 'Win32_USBControllerDevice' ";

                // Both watchers share scope and handler and differ only in the event class they
                // watch.
                _instanceCreationEventWatcher = new ManagementEventWatcher(scope, createEventQuery);
                _instanceDeletionEventWatcher = new ManagementEventWatcher(scope, deletionEventQuery);
                
                _instanceCreationEventWatcher.EventArrived += UsbEventOccurred;
                _instanceDeletionEventWatcher.EventArrived += UsbEventOccurred;

                try
                {
                    // Start listening for events.
                    _instanceDeletionEventWatcher.Start(); //Sometimes an event is sent for instance deletion without it being created? (Aversion created when plugin is loaded)
                    // Both Start calls share one try block, so if the deletion watcher fails to
                    // start, the creation watcher is never started.
                    _instanceCreationEventWatcher.Start();
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("System.Management.ManagementEventWatcher.Start threw an exception. Message: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// DetectJoysticks
        /// </summary>
        public bool ConnectToJoysticks()
        {
            // The lock is released during the DirectInput query, so readers can briefly see the
            // empty array before the new devices are stored.
            lock (_joystickDevicesLock)
            {
                if (_joystickDevices != null)
                {
                    foreach (JoystickDevice item in _joystickDevices)
                    {
                        item.Close();
                    }
                    _joystickDevices = new JoystickDevice[0];
                }
            }

            List<JoystickMW> joysticks = null;
            try
            {
                joysticks = _managerMW.GetAttachedJoysticks();
            }
            catch (Exception ex)
            {
                Trace.Write("ConnectToJoysticks() - An unexpected error occured while getting joystick devices via DirectInput. ExceptionMessage: " + ex.Message);
                lock (_joystickDevicesLock)
                {
                    _joystickDevices = new JoystickDevice[0];
                }
                return false;
            }

            if(joysticks != null)
            {
                lock (_joystickDevicesLock)
                {
                    _joystickDevices = new JoystickDevice[joysticks.Count];

                    for (int i = 0; i < _joystickDevices.Length; i++)
                    {
                        _joystickDevices[i] = new JoystickDevice(joysticks[i], _logger);
                        // Every newly connected device is reported to telemetry, with its ToString
                        // value as the name.
                        ClientControl.Instance.TelemetryClient.TrackEvent("Keyboard Joystick connected",
                            new Dictionary<string, string>{{"Name", _joystickDevices[i].ToString()}});
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// GetJoystickDevice
        /// </summary>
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

        #region private/protected non-thread safe members
        /// <summary>
        /// Gives the anonymous method in HasJoysticksChanged a delegate type that InvokeOrCall can
        /// run.
        /// </summary>
        public delegate bool HasJoysticksChangedDelegate();
        /// <summary>
        /// Runs the comparison on the application dispatcher through InvokeOrCall and unboxes its
        /// bool result. A change is reported when the counts differ or when an attached id is
        /// missing from the stored array. Any exception yields false, so no event is raised.
        /// Example: with stored ids {A,B} and attached {B,C}, the counts match, B is found, C is
        /// not, and the result is true.
        /// </summary>
        protected bool HasJoysticksChanged()
        {
            return (bool)DispatcherExtension.InvokeOrCall(System.Windows.Application.Current.Dispatcher,
                    new HasJoysticksChangedDelegate(delegate
            {
                Trace.WriteLine("HasJoysticksChanged() is called");

                List<JoystickMW> joysticks = null;
                try
                {
                    joysticks = _managerMW.GetAttachedJoysticks();
                    {
                        bool hasChanged = false;
                        if(joysticks.Count == _joystickDevices.Length)
                        {
                            // Before each search hasChanged is set to true, and it is cleared when
                            // a stored device has the same Id, so the loop ends at the first
                            // attached joystick with no match.
                            for(int i = 0; i < joysticks.Count && !hasChanged; ++i)
                            {
                                hasChanged = true;
                                lock (_joystickDevicesLock)
                                {
                                    foreach (JoystickDevice device in _joystickDevices)
                                    {
                                        if (device.Id == joysticks[i].Id)
                                        {
                                            // if a match is found as expected we consider no change has occured
                                            hasChanged = false;
                                        }
                                    }
                                }
                            }                            
                        }
                        else
                        {
                            hasChanged = true;
                        }
                        return hasChanged;
                    }
                }
                catch
                {
                    return false;
                }
            }), Array.Empty<object>());
        }

        #endregion
    }
}
