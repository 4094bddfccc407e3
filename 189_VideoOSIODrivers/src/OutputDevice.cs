using System;
using System.Diagnostics;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// This class represents an output device - i.e. a camera event input or IO output.
    /// The camera event input has a state, either active or closed.
    /// </summary>
    public abstract class OutputDevice : DeviceBase, Common.Integration.Drivers.IOutputDevice
    {
        ///<inheritdoc/>
        public OutputDevice(Guid deviceId, HardwareDriverBase parent, Common.Integration.Definition.DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
        }

        /// <summary>
        /// Retrieve or set state of the output device.
        /// </summary>
        public virtual Common.Integration.Drivers.IOState State
        {
            // The base class always reports Closed until a derived class overrides it.
            get { return Common.Integration.Drivers.IOState.Closed; }
            // Any set on the base class throws; derived classes that can change state should also
            // override SetStateSupported.
            set { throw new NotSupportedException("Setting the state for the output device is not supported"); }
        }

        /// <summary>
        /// Indicates if the output device supports activation (and deactivation) (true or false)
        /// </summary>
        public virtual bool SetStateSupported
        {
            // False in the base class, which matches the setter above that throws.
            [DebuggerStepThrough]
            get { return false; }
        }

        /// <summary>
        /// Trigger the output device for a user-configurable duration.
        /// This method only exists to allow software trig of the output device relay. 
        /// To implement this method, override methods <see cref="TriggerSupported"/> and <see cref="Trigger()"/>
        /// If an output can be activated and deactivated instead, see <see cref="SetStateSupported"/>
        /// </summary>
        public abstract void Trigger();

        /// <summary>
        /// Trigger the output device for parameter specified duration in milliseconds.
        /// This method only exists to allow software trig of the output device relay. 
        /// To implement this method, override methods <see cref="TriggerSupported"/> and <see cref="Trigger()"/>
        /// If an output can be activated and deactivated instead, see <see cref="SetStateSupported"/>
        /// </summary>
        /// <param name="duration">Duration of trigger in Milliseconds. (>0) ms</param>
        public abstract void Trigger(long duration);

        /// <summary>
        /// Indicates if the output device supports Trigger method (true or false)
        /// </summary>
        public virtual bool TriggerSupported
        {
            // False by default, even though both Trigger methods must still be implemented.
            [DebuggerStepThrough]
            get { return false; }
        }

        /// <summary>
        /// Hard-coded device type marker that identifies this as a subclass to DeviceBase object.
        /// </summary>
        public override string DeviceType
        {
            // Fixed marker string for output devices; callers may compare against this exact
            // value.
            [DebuggerStepThrough]
            get { return "Output"; }
        }
    }
}
