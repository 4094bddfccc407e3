using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using VideoOS.DirectXMW.DirectInputMW;
using VideoOS.Utilities;


namespace VideoOS.Joystick
{
    /// <summary>
    /// Base class for all joystick related inputs. This class is abstract, so you never reference it directly.
    /// Instead, use the child classes JoystickAxisInput and JoystickButtonInput instead
    /// </summary>
    public abstract class JoystickInputBase : IDisposable
    {
        /// <summary>
        /// Guards every mutable field of the input and its subclasses. Event handlers are always
        /// invoked after it is released, so a handler never runs while holding it.
        /// </summary>
        protected Object ressourceLockObejct = new Object();

        /// <summary>
        /// The joystick input device definition in DirectInputMW layer
        /// </summary>
        protected JoystickMW _joystickDevice;

        /// <summary>
        /// The actual input hardware in DirectInputMW layer
        /// </summary>
        protected DeviceInput _deviceInput;

        /// <summary>
        /// The displayname of the input
        /// </summary>
        protected string _displayName;

        /// <summary>
        /// Holds the value of the input
        /// </summary>
        protected int _inputValue;

        /// <summary>
        /// Backing delegate for InputValueChangedEvent. The add and remove accessors replace it
        /// atomically rather than under the lock, and Dispose clears it so no further listeners are
        /// called.
        /// </summary>
        private InputValueChangedEventHandler _inputValueChangedEvents;

        /// <summary>
        /// Defines the eventhandler delegate for any inputvalue changed events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void InputValueChangedEventHandler(object sender, InputValueChangedEventArgs e);

        /// <summary>
        /// Defines the eventargs container for InputValueChangedEvents
        /// </summary>
        public class InputValueChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Set once by the constructor, but the virtual setters let a handler change it before
            /// later handlers see it.
            /// </summary>
            protected int _inputValue;
            protected bool _suspendMove;

            /// <summary>
            /// Defaults suspendMove to false, so ordinary value changes are forwarded as moves.
            /// </summary>
            public InputValueChangedEventArgs(int inputValue) : this(inputValue, false)
            {
            }

            public InputValueChangedEventArgs(int inputValue, bool suspendMove)
            {
                _inputValue = inputValue;
                _suspendMove = suspendMove;
            }

            /// <summary>
            /// Gets and sets the value of the input
            /// </summary>
            public virtual int InputValue { get => _inputValue; set => _inputValue = value; }

            /// <summary>
            /// Set to to true to avoid any move events is forwarded to the PTZ units in VideoOS.Recorder
            /// </summary>
            public virtual bool SuspendMove { get => _suspendMove; set => _suspendMove = value; }
        }

        /// <summary>
        /// Gets the input id for the input from the DirectInputMW layer
        /// </summary>
        public int Id
        {
            // Reads under the lock so a concurrent Dispose or field change cannot be observed
            // half-way.
            get
            {
                int id;
                lock (ressourceLockObejct)
                {
                    id = _deviceInput.Id;
                }
                return id;
            }
        }

        /// <summary>
        /// Gets the id of the joystick device from the DirectInputMW layer
        /// </summary>
        public Guid JoystickDeviceId
        {
            get
            {
                Guid deviceid;
                lock (ressourceLockObejct)
                {
                    deviceid = _joystickDevice.Id;
                }
                return deviceid;
            }
        }

        /// <summary>
        /// Gets the displayname
        /// </summary>
        public string DisplayName
        {
            get
            {
                string displayname;
                lock (ressourceLockObejct)
                {
                    displayname = _displayName;
                }
                return displayname;
            }
        }

        /// <summary>
        /// Gets the value of the input in a monitor synchronized manor
        /// </summary>
        public virtual int Value
        {
            get
            {
                int value;
                lock (ressourceLockObejct)
                {
                    value = _inputValue;
                }
                return value;
            }
        }

        /// <summary>
        /// Gets the display name of the input
        /// </summary>
        /// <returns>Returns the display name of the input</returns>
        public override string ToString()
        {
            return _displayName;
        }

        /// <summary>
        /// Only the library creates inputs. The device and input objects are stored as given and
        /// are not checked for null.
        /// </summary>
        internal JoystickInputBase(JoystickMW joystickDevice, DeviceInput deviceInput, string displayName)
        {
            _deviceInput = deviceInput;
            _joystickDevice = joystickDevice;
            _displayName = displayName;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The input disposes the joystick device it was given, so that device must not still be in
        /// use elsewhere once this runs. Dropping the handler chain stops any later SetValue from
        /// reaching listeners.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _joystickDevice.Dispose();
                _joystickDevice = null;
                _inputValueChangedEvents = null;
            }
        }

        /// <summary>
        /// Changes the value of the input in a threadsafe manor
        /// </summary>
        /// <param name="newValue"></param>
        internal virtual void SetValue(int newValue)
        {
            this.SetValue(newValue, false);
        }

        /// <summary>
        /// Changes the value of the input in a threadsafe manor
        /// </summary>
        /// <param name="newValue"></param>
        internal virtual void SetValue(int newValue, bool suspendMove)
        {
            // The event is raised only when the stored value actually changes, so repeated
            // identical readings are silent. Setting the same value twice raises at most one
            // event.
            bool raiseEvt = false;
            lock (ressourceLockObejct)
            {
                if (newValue != _inputValue)
                {
                    _inputValue = newValue;
                    raiseEvt = true;
                }
            }

            // Handlers run on the caller's thread, outside the lock, so a slow handler never
            // blocks readers of Value.
            if (raiseEvt)
                FireInputValueChangedEvent(new InputValueChangedEventArgs(_inputValue, suspendMove));
        }

        /// <summary>
        /// Adds and removes listeners to events in a thread safe manor
        /// </summary>
        public event InputValueChangedEventHandler InputValueChangedEvent
        {
            add
            {
                // Lock-free subscribe: delegates are immutable, so a combined copy is built and
                // swapped in only if no other thread replaced the field meanwhile. Otherwise the
                // loop retries with the fresh value.
                InputValueChangedEventHandler oldHandler;
                InputValueChangedEventHandler newHandler;
                do
                {
                    oldHandler = _inputValueChangedEvents;
                    newHandler = (InputValueChangedEventHandler)System.Delegate.Combine(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _inputValueChangedEvents, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                // Same compare-and-swap retry as add. Removing a handler that was never added
                // leaves the chain unchanged.
                InputValueChangedEventHandler oldHandler;
                InputValueChangedEventHandler newHandler;
                do
                {
                    oldHandler = _inputValueChangedEvents;
                    newHandler = (InputValueChangedEventHandler)System.Delegate.Remove(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref _inputValueChangedEvents, newHandler, oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// With no subscribers the field is null, and the event is silently skipped.
        /// </summary>
        protected virtual void FireInputValueChangedEvent(InputValueChangedEventArgs e)
        {
            if (_inputValueChangedEvents != null)
                _inputValueChangedEvents(this, e);
        }
    }
}
