/*
 * Forwards custom command strings to a device's loaded driver. Both methods first reject read-only
 * hardware. They then hold the device's driver lock so the driver check and the call see the same
 * driver, and they throw DriverNotLoadedException when no driver is present.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Platform.Database;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the custom command handler class
    /// </summary>

    internal sealed class CustomCommandHandler
    {
        private Device device;

        public CustomCommandHandler(Device device)
        {
            this.device = device;
        }

        public void SendCustomCommand(string command)
        {
            device.Hardware.ThrowIfReadOnly();
            lock (device.InternalDeviceSync)
            {
                if (device.InternalDevice == null)
                    throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                ICameraDevice cameraDev = device.InternalDevice as ICameraDevice;
                // Drivers that are not camera devices receive nothing here, and the call returns
                // without error.
                if (cameraDev != null)
                    cameraDev.CustomCommand(command);
            }
        }

        public string SendCustomCommandWithResponse(string command, string parameter)
        {
            device.Hardware.ThrowIfReadOnly();
            // Stays null if the driver call is skipped, so callers must accept a null response.
            string res = null;
            lock (device.InternalDeviceSync)
            {
                if (device.InternalDevice == null)
                    throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                IDriverDevice driverDev = device.InternalDevice;
                if (device != null)
                    res = driverDev.CustomCommandWithResponse(command, parameter);
            }
            return res;
        }
    }
}
