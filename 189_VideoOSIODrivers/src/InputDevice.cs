using System;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// This class represents an input device - i.e. a VCA or IO input. A motion detection can also be an input device.
    /// The input device has a state, either active or closed.
    /// </summary>
    public abstract class InputDevice : DeviceBase, Common.Integration.Drivers.IInputDevice
    {
        #region constructor to be called from derived classes
        
        ///<inheritdoc/>
        protected InputDevice(Guid deviceId, HardwareDriverBase parent, Common.Integration.Definition.DeviceDefinition deviceDefinition, string settingsXml,string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
        }
        #endregion

        /// <summary>
        /// Retrieve current state of the input device.
        /// </summary>
        public virtual Common.Integration.Drivers.IOState State
        {
            // The base class always reports Closed; derived classes override this to report the
            // real state of the input.
            get { return Common.Integration.Drivers.IOState.Closed; }
        }

        /// <summary>
        /// Hard-coded device type marker that identifies this as a subclass to DeviceBase object.
        /// </summary>
        public override string DeviceType
        {
            // Fixed marker string for input devices; callers may compare against this exact value.
            [DebuggerStepThrough]
            get { return "Input"; }
        }
    }
}
