/*
 * Forwards pan-tilt-zoom commands for a device to its loaded driver. Every driver call goes
 * through the Ptz property inside the device's driver lock, so the driver check and the call see
 * the same driver instance. MoveHome first consults the recorder's PTZ provider setting and the
 * device's preset handler. It may then move to the default preset instead of the driver's home
 * position.
 */
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains the PTZ handler for devices that support PTZ functionality.
    /// </summary>
    internal sealed class PtzHandler : IPtzHandler
    {
        private Device device;
        /// <summary>
        /// Source of the recorder-wide setting that decides whether the default preset serves as
        /// the PTZ home.
        /// </summary>
        private IPtzProviderInfo ptzProviderInfo;

        public PtzHandler(Device device) : this(device, RecorderEnvironment.Instance.PtzProvider)
        {
        }

        /// <summary>
        /// Takes the provider directly, so it can be supplied without the recorder environment
        /// singleton.
        /// </summary>
        internal PtzHandler(Device device, IPtzProviderInfo ptzProviderInfo)
        {
            this.device = device;
            this.ptzProviderInfo = ptzProviderInfo;
        }
    

        /// <summary>
        /// The device's driver as a PTZ device. Throws when the driver is not loaded.
        /// </summary>
        private IPtz Ptz
        {
            // Must be read inside the device's driver lock; the same exception is thrown whether
            // the driver is absent or is not a PTZ device.
            get
            {
                if (!(device.InternalDevice is IPtz ptz))
                    throw new DriverNotLoadedException("The property 'InternalDevice' was null");
                return ptz;
            }
        }

        public void CenterAndZoomToRectangle(double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight, double actualWidth, double actualHeight)
        {
            lock (device.InternalDeviceSync)
            {
                Ptz.CenterAndZoomToRectangle(positionLeft, positionTop, positionRight, positionBottom, imageWidth, imageHeight, actualWidth, actualHeight);
            }
        }

        public void CenterOnPositionInView(double positionX, double positionY, double imageWidth, double imageHeight, double actualWidth, double actualHeight, double zoom)
        {
            lock (device.InternalDeviceSync)
            {
                Ptz.CenterOnPositionInView(positionX, positionY, imageWidth, imageHeight, actualWidth, actualHeight, zoom);
            }
        }

        public PtzArgs GetAbsolutePosition()
        {
            lock (device.InternalDeviceSync)
            {
                return Ptz.GetAbsolutePosition();
            }
        }

        public void Move(PtzArgs ptzArguments)
        {
            lock (device.InternalDeviceSync)
            {
                Ptz.Move(ptzArguments);
            }
        }

        public void MoveAbsolute(PtzArgs ptzArguments)
        {
            lock (device.InternalDeviceSync)
            {
                Ptz.MoveAbsolute(ptzArguments);
            }
        }

        /// <summary>
        /// Goes to the default preset where the recorder is set to use it as the PTZ home and the
        /// device has one; else asks the driver for its home position.
        /// </summary>
        public void MoveHome()
        {
            // All three conditions must hold: the setting is on, the device has a preset handler,
            // and some preset is flagged as default.
            if (ptzProviderInfo.PtzUseDefaultPresetAsPtzHome && device.PresetHandler != null && device.PresetHandler.IsDefaultPresetDefined)
            {
                PtzPreset defaultPreset = device.PresetHandler.GetPresets().FirstOrDefault(p => p.IsDefault);
                // Checked again because the presets can be replaced between the check above and
                // GetPresets; if no default remains, control falls through to the driver's home
                // move.
                if (defaultPreset != null)
                {
                    // GotoPreset takes the driver lock itself, so it is called here outside the
                    // lock.
                    device.PresetHandler.GotoPreset(defaultPreset.Key);
                    return;
                }
            }
            lock (device.InternalDeviceSync)
            {
                Ptz.MoveHome();
            }
        }

        public void MoveJoystick(string command)
        {
            lock (device.InternalDeviceSync)
            {
                Ptz.MoveJoystick(command);
            }
        }

        public void MoveRelative(PtzArgs ptzArguments)
        {
            lock (device.InternalDeviceSync)
            {
                Ptz.MoveRelative(ptzArguments);
            }
        }

        public void MoveStop()
        {
            lock (device.InternalDeviceSync)
            {
                Ptz.MoveStop();
            }
        }
    }
}
