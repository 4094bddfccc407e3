/*
 * Camera driver that forwards PTZ, preset and custom commands for one subsystem device to the
 * recorder command service wrapper, always keyed by ICPDeviceId. It also turns status events
 * raised by the parent hardware driver into built-in driver events. The constructor subscribes to
 * the parent's DeviceEvent and parses the settings XML once; the PTZ and preset capability checks
 * below read from that parsed object. Tilt has the opposite sign here and on the subsystem, so it
 * is negated when read and again when written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;
using static VideoOS.ICPDriver.Proxies.Central;
using VideoOS.ICPDriver.Proxies.Recorder;
using VideoOS.ICPDriver.Proxies.Server;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// A driver for an ICP Camera.
    /// </summary>
    public class ICPCameraDeviceDriver : ICPMediaDeviceDriverBase, ICameraDevice, IMediaStreamDevice, IPtz, IPreset, IBrowseMedia
    {
        private readonly ICPHardwareDriver _hardwareDriver;
        private readonly DeviceSettingUtilities _settingUtilities;
        private readonly RecorderCommandServiceWrapper _recorderCommandServiceWrapper;

        /// <summary>
        /// Initializes a new instance of the ICPCameraDeviceDriver class.
        /// </summary>
        /// <param name="deviceId"> The device id. </param>
        /// <param name="parent"> The parent. </param>
        /// <param name="deviceDefinition"> The device definition. </param>
        /// <param name="settingsXml"> The settings xml. </param>
        /// <param name="tag"> The tag. </param>
        public ICPCameraDeviceDriver(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag) : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            // The cast throws InvalidCastException when the parent is not an ICPHardwareDriver, so
            // this driver can only live under that hardware type.
            _hardwareDriver = (ICPHardwareDriver)Parent;
            // The parent raises events for every device it hosts, so the handler has to filter
            // them down to this camera.
            _hardwareDriver.DeviceEvent += _hardwareDriver_DeviceEvent;
            _settingUtilities = new DeviceSettingUtilities(settingsXml);
            _recorderCommandServiceWrapper = new RecorderCommandServiceWrapper(ParentHardware);
        }

        /// <summary>
        /// Handles only camera events whose GuidId equals ICPDeviceId, and maps three statuses to
        /// built-in event IDs; every other status is dropped. new Guid throws FormatException if
        /// GuidId is not in a GUID format.
        /// </summary>
        private void _hardwareDriver_DeviceEvent(object sender, DeviceEventArgs e)
        {
            if (e.Device.DeviceType != VideoOS.ICPDriver.Proxies.Central.DeviceType.Camera) return;

            Guid eventIdFromSubSystem = new Guid(e.Device.GuidId);
            // filter on device events
            if (!eventIdFromSubSystem.Equals(ICPDeviceId)) return;

            // The metadata is built from e.Time, so each raised event carries the subsystem's
            // trigger time.
            EventMetaDataCollection metadata = ICPUtility.CreateTriggerTimeMetadata(e.Time);

            switch (e.Status)
            {
                case VideoOS.ICPDriver.Proxies.Central.DeviceStatus.ArchivedFailure:
                    this.OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, BuiltInEventTypes.EventIDs.ArchivingFailedDriver, false, null, metadata));
                    break;
                case VideoOS.ICPDriver.Proxies.Central.DeviceStatus.MotionDetected:
                    this.OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, BuiltInEventTypes.EventIDs.MotionStartedDriver, false, null, metadata));
                    break;
                case VideoOS.ICPDriver.Proxies.Central.DeviceStatus.MotionEnded:
                    this.OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, BuiltInEventTypes.EventIDs.MotionStoppedDriver, false, null, metadata));
                    break;
                default:
                    break;
            }
        }

        #region ICameraDevice

        /// <summary>
        /// Gets the device type.
        /// </summary>
        public override string DeviceType => "Camera";

        /// <summary>
        /// The command is forwarded unchanged only if it contains "PTZ_AUX" somewhere (a
        /// case-sensitive match). For example "PTZ_AUX_ON 1" is sent, while null, empty or any
        /// other text throws NotSupportedException.
        /// </summary>
        public void CustomCommand(string command)
        {
            if (!string.IsNullOrEmpty(command) && command.Contains("PTZ_AUX"))
            {
                _recorderCommandServiceWrapper.SendDriverCommand(ICPDeviceId, command);
            }
            else
            {
                throw new NotSupportedException("Device does not support this command.");
            }
        }

        #endregion ICameraDevice

        #region IPtz

        /// <summary>
        /// Gets a value indicating whether IsPtzEnabled.
        /// </summary>
        public bool IsPtzEnabled => _settingUtilities.IsPtzEnabled;

        public void CenterAndZoomToRectangle(double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight, double actualWidth, double actualHeight)
        {
            // The wrapper gets the image size first, then left, top, bottom and right, with bottom
            // before right. actualWidth and actualHeight are not passed on.
            _recorderCommandServiceWrapper.PtzRectangle(ICPDeviceId, imageWidth, imageHeight, positionLeft, positionTop, positionBottom, positionRight);
        }

        public void CenterOnPositionInView(double positionX, double positionY, double imageWidth, double imageHeight, double actualWidth, double actualHeight, double zoom)
        {
            _recorderCommandServiceWrapper.PtzCenter(ICPDeviceId, imageWidth, imageHeight, positionX, positionY, zoom);
        }

        public PtzArgs GetAbsolutePosition()
        {
            // Throws only when none of pan, tilt or zoom supports absolute positioning; if any one
            // axis does, the query goes ahead.
            if (!_settingUtilities.Pan.Absolute && !_settingUtilities.Tilt.Absolute && !_settingUtilities.Zoom.Absolute)
                throw new NotSupportedException("Device does not support absolute ptz.");

            PtzArgs result = _recorderCommandServiceWrapper.PtzGetAbsolutePosition(ICPDeviceId);
            if (result == null)
            {
                throw new DriverPtzException("Unable to communicate with the device.");
            }
            // Flips tilt into the driver's sign convention. A device tilt of 0.3 is returned as
            // -0.3, and MoveAbsolute negates it back before sending.
            result.Tilt = -1 * result.Tilt;
            return result;
        }

        public void Move(PtzArgs ptzArguments)
        {
            if (ptzArguments == null)
            {
                throw new ArgumentNullException("ptzArguments", "not valid");
            }
            _recorderCommandServiceWrapper.Move(ICPDeviceId, ptzArguments);
        }

        /// <summary>
        /// Changes the caller's PtzArgs in place: it fills NaN axes, negates tilt and sets default
        /// speeds, and the object keeps those values after the call.
        /// </summary>
        public void MoveAbsolute(PtzArgs ptzArguments)
        {
            if (ptzArguments == null)
            {
                throw new ArgumentNullException("ptzArguments", "not valid");
            }
            // NaN means keep the current value for that axis. The current position comes from
            // GetAbsolutePosition, already in driver sign. Example: Tilt is NaN and the device is
            // at 0.3, so -0.3 is filled in, negated below, and 0.3 is sent, leaving tilt
            // unchanged. If GetAbsolutePosition throws, no move is sent.
            if (double.IsNaN(ptzArguments.Pan) || double.IsNaN(ptzArguments.Tilt) || double.IsNaN(ptzArguments.Zoom))
            {
                PtzArgs ptzArguments_orig = GetAbsolutePosition();
                if (double.IsNaN(ptzArguments.Pan)) ptzArguments.Pan = ptzArguments_orig.Pan;
                if (double.IsNaN(ptzArguments.Tilt)) ptzArguments.Tilt = ptzArguments_orig.Tilt;
                if (double.IsNaN(ptzArguments.Zoom)) ptzArguments.Zoom = ptzArguments_orig.Zoom;
            }

            // invert tilt (min/max)
            ptzArguments.Tilt = -ptzArguments.Tilt;

            // Any speed the caller did not supply defaults to 1.0.
            if (!ptzArguments.PanSpeedAvailable)
                ptzArguments.PanSpeed = 1.0;
            if (!ptzArguments.TiltSpeedAvailable)
                ptzArguments.TiltSpeed = 1.0;
            if (!ptzArguments.ZoomSpeedAvailable)
                ptzArguments.ZoomSpeed = 1.0;

            _recorderCommandServiceWrapper.PtzMoveAbsolute(ICPDeviceId, ptzArguments);

            // handle focus auto
            if (ptzArguments.GetAuto("focus"))
            {
                ptzArguments = new PtzArgs();
                ptzArguments.SetMovement("focus", 0.0);
                ptzArguments.SetSpeed("focus", 0.0);
                ptzArguments.SetAuto("focus", true);
                _recorderCommandServiceWrapper.PtzMoveStart(ICPDeviceId, ptzArguments);
            }
        }

        public void MoveHome()
        {
            // Throws NotSupportedException unless the settings report home support, so the caller
            // learns of the lack rather than getting a silent no-op.
            if (_settingUtilities.IsPtzHomeSupported)
            {
                _recorderCommandServiceWrapper.PtzMoveHome(ICPDeviceId);
            }
            else
            {
                throw new NotSupportedException("Device does not support move home.");
            }
        }

        public void MoveJoystick(string command)
        {
            // Joystick commands are always rejected by this driver.
            throw new NotSupportedException("Device does not support this command.");
        }

        public void MoveRelative(PtzArgs ptzArguments)
        {
            if (ptzArguments == null)
            {
                throw new ArgumentNullException("ptzArguments", "not valid");
            }
            // Passes the diagonal-movement flag from the settings so the wrapper knows whether pan
            // and tilt may be combined in one relative move.
            _recorderCommandServiceWrapper.PtzMoveRelative(ICPDeviceId, ptzArguments, _settingUtilities.PtzSupport.Diagonal);
        }

        public void MoveStop()
        {
            _recorderCommandServiceWrapper.PtzMoveStop(ICPDeviceId);
        }

        #endregion IPtz

        #region IPreset

        /// <summary>
        /// Gets a value indicating whether IsPresetsEnabled.
        /// </summary>
        public bool IsPresetsEnabled => _settingUtilities.IsPresetEnabled;

        public void GotoPreset(PtzPreset preset)
        {
            if (preset == null)
                throw new ArgumentNullException("preset");

            // subsystem presets
            if (preset.IsDevicePreset)
            {
                _recorderCommandServiceWrapper.PresetMoveTo(ICPDeviceId, preset.Key);
            }
            // internal presets
            else
            {
                MoveAbsolute(preset.PtzArgs);
            }
        }

        public string QueryPresetsFromDevice(IEnumerable<PtzPreset> existingPresets)
        {
            DevicePresetConfiguration deviceCfg;

            try
            {
                // A NotSupportedException is rethrown as is, and SettingNotFoundException is
                // turned into NotSupportedException, so callers see a single exception type for no
                // preset support.
                deviceCfg = DefinitionUtility.GetDevicePresetConfiguration(Definition, Settings);
            }
            catch (NotSupportedException)
            {
                // device does not support presets
                throw;
            }
            catch (SettingNotFoundException)
            {
                // device does not support presets
                throw new NotSupportedException("No preset settings found for the device.");
            }

            // Loading presets needs a configuration that has internal presets and allows loading
            // them from the device.
            if (!deviceCfg.HasInternalPresets || !deviceCfg.Internal.CanLoadFromDevice)
            {
                throw new NotSupportedException("Device does not support querying for ptz presets.");
            }

            // get presets from subsystem
            PresetInfo[] presetsOnSubSystem;
            try
            {
                // The wrapper is disposed right after the call, and a fresh token is queried for
                // each request.
                using (var cmdServiceWrapper = ParentHardware.CreateServerCommandServiceWrapper())
                {
                    presetsOnSubSystem = cmdServiceWrapper.GetPresets(ParentHardware.QueryToken(), ICPDeviceId);
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException passes through unwrapped; any other failure below is
                // wrapped in DeviceCommunicationException with the original as inner exception.
                throw;
            }
            catch (Exception ex)
            {
                throw new DeviceCommunicationException("Failed to load presets from sub-system.", ex);
            }

            // Locks on the existingPresets instance itself, which only serializes with code that
            // locks the same object.
            lock (existingPresets)
            {
                PtzPresetCollection loadedPresets = new PtzPresetCollection();
                foreach (PresetInfo presetOnSubSystem in presetsOnSubSystem)
                {
                    // An existing preset matches when its Key equals the subsystem preset name
                    // (ordinal and case-sensitive); the first match wins.
                    PtzPreset presetFromSystem = existingPresets.FirstOrDefault(p => string.Equals(p.Key, presetOnSubSystem.Name, StringComparison.Ordinal));

                    if (presetFromSystem != null)
                    {
                        // A matched preset keeps its Id, description, default and locked flags and
                        // its display name, so references to it stay valid.
                        PtzPreset preset = PtzPreset.CreateNamedDevicePreset(presetFromSystem.Id, presetOnSubSystem.Name, presetFromSystem.Description, presetFromSystem.IsDefault, presetFromSystem.Locked);
                        preset.Name = presetFromSystem.Name;
                        loadedPresets.Add(preset);
                    }
                    else
                    {
                        // remove [#] part (subsystem specification)
                        string presetNameFriendly = Regex.Replace(presetOnSubSystem.Name, @"\s\[#\d+\]$", "");
                        // An unmatched preset gets a new Guid and uses the full subsystem name as
                        // its key. Its display name drops a trailing whitespace plus "[#digits]",
                        // so "Gate [#3]" shows as "Gate".
                        PtzPreset preset = PtzPreset.CreateNamedDevicePreset(Guid.NewGuid(), presetOnSubSystem.Name, string.Empty, false, false);
                        preset.Name = presetNameFriendly;
                        loadedPresets.Add(preset);
                    }
                }
                // The XML lists only presets currently on the subsystem; existing presets with no
                // subsystem match are left out.
                return loadedPresets.SaveAsXml();
            }
        }

        #endregion IPreset

        #region IMediaStreamDevice

        public IDriverMediaStorageReader GetMediaBrowser(RequestMediaDataType[] mediaDataType)
        {
            // Delegates to the base class, passing the requested media data types through
            // unchanged.
            return CreateMediaBrowser(mediaDataType);
        }

        #endregion IMediaStreamDevice
    }
}
