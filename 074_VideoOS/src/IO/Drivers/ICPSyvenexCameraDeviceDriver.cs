using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Definition;

using VideoOS.ICPSyvenexDriver.Configuration;
using VideoOS.ICPSyvenexDriver.Proxies;
using VideoOS.ICPSyvenexDriver.Proxies.Server;
using VideoOS.ICPSyvenexDriver.Proxies.Recorder;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// ICPSyvenex driver for the Camera devices.
    /// </summary>
    public class ICPSyvenexCameraDeviceDriver : ICPSyvenexMediaDeviceDriverBase, VideoOS.Common.Integration.Drivers.ICameraDevice, VideoOS.Common.Integration.Drivers.IMediaStreamDevice, VideoOS.Common.Integration.Drivers.IPtz, VideoOS.Common.Integration.Drivers.IPreset, VideoOS.Common.Integration.Drivers.IBrowseMedia
    {
        private VideoOS.Common.Integration.DeviceSettingUtilities _settingUtilities;
        private RecorderCommandServiceWrapper _recorderCommandServiceWrapper;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceId">Unique Id for the device.</param>
        /// <param name="parent">Parent hardware.</param>
        /// <param name="deviceDefinition">Definitions.</param>
        /// <param name="settingsXml">Actual settings of the device.</param>
        /// <param name="tag">Information stored by the system that needs to be persisted in memory.</param>
        public ICPSyvenexCameraDeviceDriver(System.Guid deviceId, HardwareDriverBase parent, VideoOS.Common.Integration.Definition.DeviceDefinition deviceDefinition, string settingsXml, string tag) :
            base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            ((ICPSyvenexHardwareDriver)Parent).DeviceEvent += new EventHandler<ICPEventEventArgs>(_hardwareDriver_DeviceEvent);

            _settingUtilities = new VideoOS.Common.Integration.DeviceSettingUtilities(settingsXml);
            _recorderCommandServiceWrapper = new RecorderCommandServiceWrapper(ParentHardware);
        }

        /// <summary>
        /// Runs for every event raised by the parent hardware, so each camera on the server sees
        /// all events and must filter by its own id.
        /// </summary>
        private void _hardwareDriver_DeviceEvent(object sender, ICPEventEventArgs e)
        {
            // Events from other devices on the same server arrive here too; comparing SourceId
            // keeps each camera from raising another camera's events.
            if (!ICPDeviceId.Equals(e.SourceId))
            {
                //Not for this device
                return;
            }

            //'Bridge' the cameras' motion detection events
            if (e.EventId.Equals(VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.MotionStarted ))
            {
                // The server's motion-started id is republished as the driver variant of the same
                // event, carrying the server's metadata unchanged.
                OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.MotionStartedDriver, false, null, e.Metadata));
            }
            else if (e.EventId.Equals(VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.MotionStopped))
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.MotionStoppedDriver, false, null, e.Metadata));
            } 
            
            else if (e.EventId.Equals(VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.DeviceWriteFailedDriver))
            {
                // Write failures already carry the driver event id, so they are forwarded under
                // the same id.
                OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.DeviceWriteFailedDriver, false, null, e.Metadata));
            }
        }

        /// <summary>
        /// Type of device
        /// </summary>
        public override string DeviceType { [System.Diagnostics.DebuggerStepThrough] get { return "Camera"; } }

        /// <summary>
        /// Send a driver command to the device.
        /// </summary>
        /// <param name="command">Must be a PTZ_AUX command</param>
        public void CustomCommand(string command)
        {
            // Only commands containing "PTZ_AUX" are passed through; null, empty or other text is
            // rejected before any call to the recorder.
            if (string.IsNullOrEmpty(command) || !command.Contains("PTZ_AUX"))
                throw new System.NotSupportedException("Device does not support this command.");

            _recorderCommandServiceWrapper.SendDriverCommand(this.ICPDeviceId, command);
        }

        #region IPtz members

        /// <summary>
        /// Is Ptz supported and enabled for the device.  System will always call this method before calling any ptz method.
        /// </summary>
        public bool IsPtzEnabled { get { return _settingUtilities.IsPtzEnabled;} }

        /// <summary>
        /// Centers and zooms the device to the given rectangle of the image.
        /// </summary>
        /// <param name="positionLeft"></param>
        /// <param name="positionTop"></param>
        /// <param name="positionRight"></param>
        /// <param name="positionBottom"></param>
        /// <param name="imageWidth"></param>
        /// <param name="imageHeight"></param>
        /// <param name="actualWidth"></param>
        /// <param name="actualHeight"></param>
        public void CenterAndZoomToRectangle(double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight, double actualWidth, double actualHeight)
        {
            // The wrapper takes bottom before right, unlike this method's own parameter order;
            // actualWidth and actualHeight are not passed on.
            _recorderCommandServiceWrapper.PtzRectangle(this.ICPDeviceId, imageWidth, imageHeight, positionLeft, positionTop, positionBottom, positionRight);
        }

        /// <summary>
        /// Centers the device on the given position of the image.
        /// </summary>
        /// <param name="positionX"></param>
        /// <param name="positionY"></param>
        /// <param name="imageWidth"></param>
        /// <param name="imageHeight"></param>
        /// <param name="actualWidth"></param>
        /// <param name="actualHeight"></param>
        /// <param name="zoom"></param>
        public void CenterOnPositionInView(double positionX, double positionY, double imageWidth, double imageHeight, double actualWidth, double actualHeight, double zoom)
        {
            _recorderCommandServiceWrapper.PtzCenter(this.ICPDeviceId, imageWidth, imageHeight, positionX, positionY, zoom);
        }

        /// <summary>
        /// Returns the current position the device is at.
        /// It is expected that absolute position always returns the full range of motion available.
        /// </summary>
        /// <returns>PtzArgs specifying units and coordinates where the device currently are.</returns>
        public PtzArgs GetAbsolutePosition()
        {
            // Reading the position is refused only when none of pan, tilt or zoom is absolute; one
            // absolute axis is enough to query the device.
            if (!_settingUtilities.Pan.Absolute && !_settingUtilities.Tilt.Absolute && !_settingUtilities.Zoom.Absolute)
                throw new System.NotSupportedException("Device does not support absolute ptz.");

            //Read ptz position from device
            PtzArgs ptzArgs = _recorderCommandServiceWrapper.PtzGetAbsolutePosition(this.ICPDeviceId);
            if (ptzArgs == null)
                throw new DriverPtzException("Unable to communicate with the device.");

            // The device reports tilt with the opposite sign to the system, so it is flipped here;
            // MoveAbsolute flips it back before sending, e.g. device 20 becomes -20 here.
            ptzArgs.Tilt = -1 * ptzArgs.Tilt;
            
            return ptzArgs;
        }
        /// <summary>
        /// Device performs a continous ptz move.
        /// </summary>
        /// <param name="ptzArguments"></param>
        public void Move(PtzArgs ptzArguments)
        {
            if (ptzArguments == null)
                throw new System.ArgumentNullException("ptzArguments","not valid") ;

            _recorderCommandServiceWrapper.Move(this.ICPDeviceId, ptzArguments);
        }

        /// <summary>
        /// Device performs an absolue PTZ move.
        /// </summary>
        /// <param name="ptzArguments"></param>
        public void MoveAbsolute(PtzArgs ptzArguments)
        {
            if (ptzArguments == null)
                throw new System.ArgumentNullException("ptzArguments", "not valid");

            // NaN on an axis means "leave this axis where it is", so the missing values are filled
            // from the current position before the move is sent.
            if (double.IsNaN(ptzArguments.Pan) || double.IsNaN(ptzArguments.Tilt) || double.IsNaN(ptzArguments.Zoom))
            {
            	//Read absolue position from device

                PtzArgs currentPosition = GetAbsolutePosition();

                // The current position is already in system sign, so it is copied as is and
                // flipped together with the caller's values below.
                if (double.IsNaN(ptzArguments.Pan)) ptzArguments.Pan = currentPosition.Pan;
                if (double.IsNaN(ptzArguments.Tilt)) ptzArguments.Tilt = currentPosition.Tilt;
                if (double.IsNaN(ptzArguments.Zoom)) ptzArguments.Zoom = currentPosition.Zoom;
            }
            
            // Tilt is converted back to the device's sign convention, mirroring
            // GetAbsolutePosition; removing either flip breaks the round trip.
            ptzArguments.Tilt = -ptzArguments.Tilt;

            // Speeds the caller did not supply default to 1.0 so the absolute move is not sent
            // with an unset speed.
            if (!ptzArguments.PanSpeedAvailable) ptzArguments.PanSpeed = 1.0;
            if (!ptzArguments.TiltSpeedAvailable) ptzArguments.TiltSpeed = 1.0;
            if (!ptzArguments.ZoomSpeedAvailable) ptzArguments.ZoomSpeed = 1.0;

            _recorderCommandServiceWrapper.PtzMoveAbsolute(this.ICPDeviceId, ptzArguments);

            // This checks the caller's arguments, before they are replaced below.
            if (ptzArguments.GetAuto("focus"))
            {
                //after autofocus, need to request "focus stop" for driver to notice that autofocus is finished
                ptzArguments = new PtzArgs();
                ptzArguments.SetMovement("focus", 0.0);
                ptzArguments.SetSpeed("focus", 0.0);
                ptzArguments.SetAuto("focus", true);
                _recorderCommandServiceWrapper.PtzMoveStart(this.ICPDeviceId, ptzArguments);
            }
        }

        /// <summary>
        /// Device moves to it's default position.
        /// </summary>
        public void MoveHome()
        {
            // Home is attempted only when the settings declare it supported; otherwise the caller
            // gets NotSupportedException.
            if (_settingUtilities.IsPtzHomeSupported)
                _recorderCommandServiceWrapper.PtzMoveHome(this.ICPDeviceId);
            else
                throw new System.NotSupportedException("Device does not support move home.");
        }

        /// <summary>  
        /// Device does not support joystick.
        /// </summary>
        /// <param name="command"></param>
        public void MoveJoystick(string command)
        {
            throw new System.NotSupportedException("Device does not support this command.");
        }
          

        /// <summary>
        /// Device performs a ptz move relative to the current position.
        /// </summary>
        /// <param name="ptzArguments"></param>
        public void MoveRelative(PtzArgs ptzArguments)
        {
            if (ptzArguments == null)
                throw new System.ArgumentNullException("ptzArguments","not valid");

            // The diagonal setting tells the wrapper whether pan and tilt may be combined in one
            // relative step.
            _recorderCommandServiceWrapper.PtzMoveRelative(this.ICPDeviceId, ptzArguments, this._settingUtilities.PtzSupport.Diagonal) ;
        }

        /// <summary>
        /// Device stops any movement.
        /// </summary>
        public void MoveStop()
        {
            _recorderCommandServiceWrapper.PtzMoveStop(this.ICPDeviceId);
        }
        #endregion

        #region IPtzPresets members

        /// <summary>
        /// IsPresetEnabled will always be called before any preset methods.
        /// </summary>
        public bool IsPresetsEnabled { get { return _settingUtilities.IsPresetEnabled; } }

        /// <summary>
        /// Device moves to the position specified by the preset.
        /// </summary>
        /// <param name="preset"></param>
        public void GotoPreset(PtzPreset preset)
        {
            if (preset == null)
            {
                throw new System.ArgumentNullException("preset");
            }

            // Device presets are recalled by key on the server; other presets hold their own
            // coordinates and go through MoveAbsolute, which also applies the tilt flip and NaN
            // filling.
            if (preset.IsDevicePreset)
            {
                _recorderCommandServiceWrapper.PresetMoveTo(this.ICPDeviceId, preset.Key);
            }
            else
            {
                this.MoveAbsolute(preset.PtzArgs);
            }
       }

        /// <summary>
        /// Query the device for stored presets.
        /// </summary>
        /// <param name="existingPresets">Local collection of preset definitions</param>
        /// <returns>Xml collection of PtzPreset fetched from device.</returns>
        public string QueryPresetsFromDevice(IEnumerable<PtzPreset> existingPresets)
        {
            DevicePresetConfiguration devicePresetConfiguration;
            try
            {
                devicePresetConfiguration = DefinitionUtility.GetDevicePresetConfiguration(this.Definition, this.Settings);
            }
            catch (System.NotSupportedException)
            {
                // Rethrown unchanged so it is not caught by the handler below.
                throw;
            }
            catch (VideoOS.Common.Integration.SettingNotFoundException)
            {
                // Missing preset settings are reported as unsupported, the same way as a device
                // that cannot load presets.
                throw new System.NotSupportedException("No preset settings found for the device.");
            }

            // Querying is allowed only for devices whose definition has internal presets that can
            // be loaded from the device.
            if (!devicePresetConfiguration.HasInternalPresets || !devicePresetConfiguration.Internal.CanLoadFromDevice)
                throw new System.NotSupportedException("Device does not support querying for ptz presets.");

            PresetInfo[] presetsOnSubSystem;
            try
            {
                // A fresh server command service is created per query and disposed afterwards.
                using (ServerCommandServiceWrapper serverCommandServiceWrapper = this.ParentHardware.CreateServerCommandServiceWrapper())
                {
                    presetsOnSubSystem = serverCommandServiceWrapper.GetPresets(this.ParentHardware.QueryToken(), this.ICPDeviceId);
                }
            }
            catch (System.OutOfMemoryException) { throw; }
            catch (System.Exception ex)
            {
                // OutOfMemoryException is rethrown as is; every other failure is wrapped so
                // callers see a communication error with the cause attached.
                throw new DeviceCommunicationException("Failed to load presets from sub-system.", ex);
            }

            // Locks the caller's collection while it is searched so it is not read while another
            // thread changes it.
            lock (existingPresets)
            {
                PtzPresetCollection mergedResults = new PtzPresetCollection();

                PtzPreset concretePreset;

                foreach (PresetInfo presetOnSubSystem in presetsOnSubSystem)
                {
                    // Matching is by exact, case-sensitive key against the server's preset name;
                    // presets only stored locally are dropped from the result.
                    PtzPreset existingPreset = existingPresets.FirstOrDefault(p => string.Equals(p.Key, presetOnSubSystem.Name));
                    if (existingPreset != null)
                    {
                        // A known preset keeps its id, description, default and locked flags, and
                        // its local display name, so user edits survive a reload.
                        concretePreset = VideoOS.Common.Integration.PtzPreset.CreateNamedDevicePreset(existingPreset.Id, presetOnSubSystem.Name,
                            existingPreset.Description, existingPreset.IsDefault, existingPreset.Locked);

                        concretePreset.Name = existingPreset.Name;
                        mergedResults.Add(concretePreset);
                    }
                    else
                    {
                        // Remove Tour indicator: [#nnn]
                        string name = System.Text.RegularExpressions.Regex.Replace(presetOnSubSystem.Name, @"\s\[#\d+\]$", "");
                        // New preset.
                        
                        concretePreset = VideoOS.Common.Integration.PtzPreset.CreateNamedDevicePreset(System.Guid.NewGuid(), presetOnSubSystem.Name, string.Empty, false, false);
                        // The key keeps the full server name for matching next time; only the
                        // display name loses the tour suffix, e.g. "Gate [#12]" shows as "Gate".
                        concretePreset.Name = name;

                        mergedResults.Add(concretePreset);
                    }
                }

                return mergedResults.SaveAsXml();
            }
        }
        #endregion

        /// <summary>
        /// Create an IDriverMediaStorageReader for browsing recorded video.
        /// </summary>
        /// <param name="mediaDataType">The requested media data types.</param>
        /// <returns>A new media browser</returns>
        public VideoOS.Common.Integration.Drivers.IDriverMediaStorageReader GetMediaBrowser(VideoOS.Common.Integration.RequestMediaDataType[] mediaDataType)
        {
            return CreateMediaBrowser(mediaDataType);
        }
    }
}
