/*
 * Implements a camera device on top of the NorsaTix media base driver by turning PTZ, preset, lens
 * and auxiliary requests into platform messages, which it sends through EnvironmentManager to the
 * item returned by FindDrarivelItem or to that item's children. Capability checks come from a
 * DeviceSettingUtilities instance parsed from the settings XML in the constructor. Events raised
 * by the parent hardware driver are filtered to this device and re-raised under the driver event
 * IDs in EventMap. MoveAbsolute may call GetAbsolutePosition to fill in missing axes, and both
 * methods flip the sign of tilt. GotoPreset either triggers a child item by name or falls back to
 * MoveAbsolute, and QueryPresetsFromDevice merges the children with known presets into XML.
 */
namespace VideoOS.IO.Drivers
{
    #region Using Directives
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Definition;
    using VideoOS.Common.Integration.Drivers;
    using VideoOS.Platform;
    using VideoOS.Platform.Messaging;
    using System.Collections.Generic;
    using System.Globalization;
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Text.RegularExpressions;
    #endregion

    public class NorsaTixCameraDeviceDriver : NorsaTixMediaDeviceDriverBase, ICameraDevice, IMediaStreamDevice, IPtz, IPreset, IBrowseMedia
    {
        #region DeviceEventMapping

        /// <summary>
        /// Built once from the constructor's settings XML; answers every PTZ, preset and home
        /// capability check below.
        /// </summary>
        private DeviceSettingUtilities _settingUtilities;

        /// <summary>
        /// Shared by all instances; filled on the first read of EventMap.
        /// </summary>
        private static Dictionary<Guid, Guid> _eventMap;

        /// <summary>
        /// Keys are the built-in event IDs received from the hardware driver, and values are the
        /// matching Driver event IDs that this device raises, five pairs in all.
        /// </summary>
        public static Dictionary<Guid, Guid> EventMap
        {
            get
            {
                if (_eventMap == null)
                {
                    _eventMap = new Dictionary<Guid, Guid>();
                    _eventMap.Add
                        (BuiltInEventTypes.EventIDs.MotionStarted,
                        BuiltInEventTypes.EventIDs.MotionStartedDriver);
                    _eventMap.Add
                        (BuiltInEventTypes.EventIDs.MotionStopped,
                        BuiltInEventTypes.EventIDs.MotionStoppedDriver);

                    _eventMap.Add
                        (BuiltInEventTypes.EventIDs.FeedOverflowStarted,
                        BuiltInEventTypes.EventIDs.FeedOverflowStartedDriver);
                    _eventMap.Add
                        (BuiltInEventTypes.EventIDs.FeedOverflowStopped,
                        BuiltInEventTypes.EventIDs.FeedOverflowStoppedDriver);
                    _eventMap.Add
                        (BuiltInEventTypes.EventIDs.DeviceSettingsChanged,
                        BuiltInEventTypes.EventIDs.DeviceSettingsChangedDriver);
                }
                return _eventMap;
            }
        }

        /// <summary>
        /// Turns continuous-move PtzArgs into a message for Move; a null result means nothing is
        /// sent.
        /// </summary>
        private SdkPtzHelper _ptzHelper = new SdkPtzHelper();

        public NorsaTixCameraDeviceDriver(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            // The parent must be an NorsaTixHardwareDriver; any other parent makes this cast throw.
            var driver = (NorsaTixHardwareDriver)Parent;
            // Every camera on the hardware driver gets every event, so the handler has to filter
            // by source.
            driver.DeviceEvent += _hardwareDriver_DeviceEvent;
            _settingUtilities = new DeviceSettingUtilities(settingsXml);
        }

        /// <summary>
        /// Drops events whose SourceId is not this device's ICPDeviceId. The rest are re-raised
        /// under this driver's Id with the mapped event ID and the original metadata. Event IDs
        /// with no entry in the map are ignored silently.
        /// </summary>
        private void _hardwareDriver_DeviceEvent(object sender, ICPEventEventArgs e)
        {
            // Only bubble events for this device.
            if (!ICPDeviceId.Equals(e.SourceId))
                return;

            Guid mapped;
            if (_eventMap.TryGetValue(e.EventId, out mapped))
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, mapped, false, null, e.Metadata));
            }
        }
        #endregion DeviceEventMapping

        #region Device methods

        /// <summary>
        /// Fixed type string that reports this device as a camera.
        /// </summary>
        public override string DeviceType
        {
            [DebuggerStepThrough]
            get { return "Camera"; }
        }

        /// <summary>
        /// Platform item kind for this device.
        /// </summary>
        protected override Guid ItemKind
        {
            [DebuggerStepThrough]
            get { return Kind.Camera; }
        }
        #endregion Device methods

        #region Camera Device Methods

        #region ICameraDevice Members

        /// <summary>
        /// Handles only commands that contain "PTZ_AUX". The aux number is the third
        /// underscore-separated token, and the state is on when the text contains "ON". For
        /// example, "PTZ_AUX_3_ON" gives AuxNumber 3 and On true, while "PTZ_AUX_3_OFF" gives On
        /// false. Too few tokens or a non-numeric third token make the split or the conversion
        /// throw. Null, empty or other commands fall through to NotSupportedException.
        /// </summary>
        public void CustomCommand(string command)
        {
            if (!string.IsNullOrEmpty(command))
            {
                if (command.Contains("PTZ_AUX"))
                {
                    PTZAUXCommandData ptzAuxData = new PTZAUXCommandData();
                    ptzAuxData.AuxNumber = Convert.ToInt32(command.Split('_')[2],CultureInfo.InvariantCulture);
                    ptzAuxData.On = command.Contains("ON");
                    VideoOS.Platform.Messaging.Message message = new VideoOS.Platform.Messaging.Message(
                        VideoOS.Platform.Messaging.MessageId.Control.PTZAUXCommand,
                        ptzAuxData);
                    EnvironmentManager.Instance.SendMessage(message, FindDrarivelItem().FQID);
                    return;
                }

            }

            throw new NotSupportedException("Device does not support this command.");
   }

        /// <summary>
        /// Read from the parsed settings, not queried from the camera.
        /// </summary>
        public bool IsPtzEnabled
        {
            get
            {
                return _settingUtilities.IsPtzEnabled;
            }
        }

        /// <summary>
        /// Sends the rectangle in image coordinates, with imageWidth and imageHeight as the
        /// reference size the subsystem scales against; actualWidth and actualHeight are not
        /// included in the message.
        /// </summary>
        public void CenterAndZoomToRectangle(double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight, double actualWidth, double actualHeight)
        {
            PTZRectangleCommandData commandData = new PTZRectangleCommandData
            {
                Left = positionLeft,
                Top = positionTop,
                Right = positionRight,
                Bottom = positionBottom,
                RefWidth = imageWidth,
                RefHeight = imageHeight
            };
            VideoOS.Platform.Messaging.Message message = new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.PTZRectangleCommand, commandData);
            EnvironmentManager.Instance.SendMessage(message, FindDrarivelItem().FQID);
        }

        /// <summary>
        /// Like the rectangle command, but sends a centre point with imageWidth and imageHeight as
        /// the reference size, plus the requested zoom.
        /// </summary>
        public void CenterOnPositionInView(double positionX, double positionY, double imageWidth, double imageHeight, double actualWidth, double actualHeight, double zoom)
        {
            PTZCenterCommandData commandData = new PTZCenterCommandData
            {
                CenterX = positionX,
                CenterY = positionY,
                RefWidth = imageWidth,
                RefHeight = imageHeight,
                Zoom = zoom
            };
            VideoOS.Platform.Messaging.Message message = new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.PTZCenterCommand, commandData);
            EnvironmentManager.Instance.SendMessage(message, FindDrarivelItem().FQID);
        }

        /// <summary>
        /// Absolute position is supported if at least one of pan, tilt or zoom is absolute. The
        /// request must return exactly one response object, otherwise NotSupportedException is
        /// thrown. Tilt is negated, so a device tilt of 0.2 is returned as -0.2, and MoveAbsolute
        /// negates it back.
        /// </summary>
        public PtzArgs GetAbsolutePosition()
        {
            if (!_settingUtilities.Pan.Absolute &&
                !_settingUtilities.Tilt.Absolute &&
                !_settingUtilities.Zoom.Absolute)
            {
                throw new NotSupportedException("Device does not support absolute ptz.");
            }

            var message = new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.PTZGetAbsoluteRequest);
            Collection<object> result = EnvironmentManager.Instance.SendMessage(message, FindDrarivelItem().FQID);
            if (result == null || result.Count != 1)
            {
                throw new NotSupportedException("Device does not support absolute ptz.");
            }

            var response = (PTZGetAbsoluteRequestData)result[0];
            return new PtzArgs
            {
                Pan = response.Pan,
                Tilt = -1 * response.Tilt,
                Zoom = response.Zoom
            };
        }

        /// <summary>
        /// Continuous movement; the helper builds the message, and a null message sends nothing.
        /// </summary>
        public void Move(PtzArgs ptzArguments)
        {
            var message = _ptzHelper.PreparePtzMoveCommand(ptzArguments);
            if (message != null)
            {
                EnvironmentManager.Instance.SendMessage(message, FindDrarivelItem().FQID);
            }
        }

        /// <summary>
        /// Axes the caller did not supply stay NaN until filled from the current position. Speed
        /// defaults to 1, and otherwise the first available speed is used in the order pan, tilt,
        /// zoom. For example, with only pan 10 given and the device at tilt 0.2,
        /// GetAbsolutePosition returns tilt -0.2, the negation below restores 0.2, and the device
        /// gets pan 10, tilt 0.2, its current zoom and speed 1.
        /// </summary>
        public void MoveAbsolute(PtzArgs ptzArguments)
        {
            if (ptzArguments == null)
            {
                throw new System.ArgumentNullException("ptzArguments", "not valid");
            }

            double pan = double.NaN;
            double tilt = double.NaN;
            double zoom = double.NaN;
            double speed = 1;

            if (ptzArguments.PanAvailable)
            {
                pan = ptzArguments.Pan;
            }
            if (ptzArguments.TiltAvailable)
            {
                tilt = ptzArguments.Tilt;
            }
            if (ptzArguments.ZoomAvailable)
            {
                zoom = ptzArguments.Zoom;
            }

            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "NorsaTixCameraDeviceDriver.MoveAbsolute, Pan: {0}, Tilt: {1}, Zoom: {2}", pan, tilt, zoom));

            if (ptzArguments.PanSpeedAvailable || ptzArguments.TiltSpeedAvailable || ptzArguments.ZoomSpeedAvailable)
            {
                if (ptzArguments.PanSpeedAvailable)
                {
                    speed = ptzArguments.PanSpeed;
                }
                else if (ptzArguments.TiltSpeedAvailable)
                {
                    speed = ptzArguments.TiltSpeed;
                }
                else if (ptzArguments.ZoomSpeedAvailable)
                {
                    speed = ptzArguments.ZoomSpeed;
                }
            }

            // Asks the camera only when an axis is missing; this can throw NotSupportedException
            // if absolute PTZ is unsupported.
            if (double.IsNaN(pan) || double.IsNaN(tilt) || double.IsNaN(zoom))
            {
                var absolutePosition = GetAbsolutePosition();
                if (double.IsNaN(pan))
                {
                    pan = absolutePosition.Pan;
                }
                if (double.IsNaN(tilt))
                {
                    tilt = absolutePosition.Tilt;
                }
                if (double.IsNaN(zoom))
                {
                    zoom = absolutePosition.Zoom;
                }
            }

            // In Media Manager media client the tilt is inverted so we need to do the same here.
            tilt = -tilt;

            var commandData = new PTZMoveAbsoluteCommandData
            {
                Pan = pan,
                Tilt = tilt,
                Zoom = zoom,
                Speed = speed,
                AllowRepeats = false
            };
            var message = new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.PTZMoveAbsoluteCommand, commandData);
            EnvironmentManager.Instance.SendMessage(message, FindDrarivelItem().FQID);

            // Auto focus is sent as a separate lens command after the move message.
            if (ptzArguments.GetAuto("focus"))
            {
                var focusMessage = new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.LensCommand, "FocusAuto");
                EnvironmentManager.Instance.SendMessage(focusMessage, FindDrarivelItem().FQID);
            }
        }

        /// <summary>
        /// Sends the "Home" move only when the settings allow it; otherwise it throws.
        /// </summary>
        public void MoveHome()
        {
            if (_settingUtilities.IsPtzHomeSupported)
            {
                var message = new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.PTZMoveCommand, "Home");
                EnvironmentManager.Instance.SendMessage(message, FindDrarivelItem().FQID);
                return;
            }
            throw new NotSupportedException("Device does not support move home.");
        }
        public void MoveJoystick(string command)
        {
            throw new NotSupportedException("Device does not support this command.");
        }

        /// <summary>
        /// Pan, tilt and zoom directions from FindCommandData go out as a PTZMoveCommand, and the
        /// method returns there. Otherwise the first available of iris, gain, shutter and
        /// brightness, in that order, becomes a LensCommand by the sign of its movement: negative
        /// gives Down, positive gives Up, and zero gives Reset. If none is available, nothing is
        /// sent.
        /// </summary>
        public void MoveRelative(PtzArgs ptzArguments)
        {
            if (ptzArguments == null)
            {
                throw new ArgumentNullException("ptzArguments", "not valid");
            }

            string commandData = FindCommandData(ptzArguments);

            if (commandData != null)
            {
                var message = new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.PTZMoveCommand, commandData);
                EnvironmentManager.Instance.SendMessage(message, FindDrarivelItem().FQID);
                return;
            }
            else if (ptzArguments.Available("iris"))
            {
                var iris = ptzArguments.GetMovement("iris");
                if (iris < 0)
                {
                    commandData = "IrisDown";
                }
                else if (iris > 0)
                {
                    commandData = "IrisUp";
                }
                else
                {
                    commandData = "IrisReset";
                }
            }
            else if (ptzArguments.Available("gain"))
            {
                var gain = ptzArguments.GetMovement("gain");
                if (gain < 0)
                {
                    commandData = "GainDown";
                }
                else if (gain > 0)
                {
                    commandData = "GainUp";
                }
                else
                {
                    commandData = "GainReset";
                }
            }
            else if (ptzArguments.Available("shutter"))
            {
                var shutter = ptzArguments.GetMovement("shutter");
                if (shutter < 0)
                {
                    commandData = "ShutterDown";
                }
                else if (shutter > 0)
                {
                    commandData = "ShutterUp";
                }
                else
                {
                    commandData = "ShutterReset";
                }
            }
            else if (ptzArguments.Available("brightness"))
            {
                var brightness = ptzArguments.GetMovement("brightness");
                if (brightness < 0)
                {
                    commandData = "BrightnessDown";
                }
                else if (brightness > 0)
                {
                    commandData = "BrightnessUp";
                }
                else
                {
                    commandData = "BrightnessReset";
                }
            }

            if (commandData != null)
            {
                var message = new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.LensCommand, commandData);
                EnvironmentManager.Instance.SendMessage(message, FindDrarivelItem().FQID);
            }
        }

        /// <summary>
        /// Pan alone gives Left or Right, and tilt alone gives Up for negative and Down for
        /// positive. Pan and tilt together give a diagonal only when the settings support diagonal
        /// moves. Zoom is checked only when no earlier branch was entered, so pan plus zoom ignores
        /// zoom. A zero value, or a diagonal with one zero axis, returns null. For example, pan
        /// -0.5 and tilt 0.3 with diagonal support gives "DownLeft".
        /// </summary>
        private string FindCommandData(PtzArgs ptzArguments)
        {
            string commandData = null;
            if (ptzArguments.PanAvailable && !ptzArguments.TiltAvailable)
            {
                if (ptzArguments.Pan < 0)
                {
                    commandData = "Left";
                }
                else if (ptzArguments.Pan > 0)
                {
                    commandData = "Right";
                }
            }
            else if (ptzArguments.TiltAvailable && !ptzArguments.PanAvailable)
            {
                if (ptzArguments.Tilt < 0)
                {
                    commandData = "Up";
                }
                else if (ptzArguments.Tilt > 0)
                {
                    commandData = "Down";
                }
            }
            else if (_settingUtilities.PtzSupport.Diagonal && ptzArguments.PanAvailable && ptzArguments.TiltAvailable)
            {
                if (ptzArguments.Pan < 0 && ptzArguments.Tilt < 0)
                {
                    commandData = "UpLeft";
                }
                else if (ptzArguments.Pan > 0 && ptzArguments.Tilt < 0)
                {
                    commandData = "UpRight";
                }
                else if (ptzArguments.Pan < 0 && ptzArguments.Tilt > 0)
                {
                    commandData = "DownLeft";
                }
                else if (ptzArguments.Pan > 0 && ptzArguments.Tilt > 0)
                {
                    commandData = "DownRight";
                }
            }
            else if (ptzArguments.ZoomAvailable)
            {
                if (ptzArguments.Zoom < 0)
                {
                    commandData = "ZoomOut";
                }
                else if (ptzArguments.Zoom > 0)
                {
                    commandData = "ZoomIn";
                }
            }
            return commandData;
        }

        /// <summary>
        /// Stops any PTZ movement in progress.
        /// </summary>
        public void MoveStop()
        {
            var message = new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.PTZMoveStopCommand);
            EnvironmentManager.Instance.SendMessage(message, FindDrarivelItem().FQID);
        }

        #endregion ICameraDevice Members

        #region IPtz Members
        /// <summary>
        /// Taken from the settings, like IsPtzEnabled.
        /// </summary>
        public bool IsPresetsEnabled
        {
            get
            {
                return _settingUtilities.IsPresetEnabled;
            }
        }

        #endregion

        #region IPreset methods

        /// <param name="preset"><see cref="PtzPreset"/> of either Internal or Device type.</param>
        /// <exception cref="PresetNotFoundException"></exception>
        /// <exception cref="ArgumentNullException">If the preset argument is null.</exception>
        public void GotoPreset(PtzPreset preset)
        {
            // A device preset is looked up among the child items by an exact name match against
            // preset.Key, and the match gets a trigger command. Any other preset replays its
            // stored PtzArgs through MoveAbsolute, with the same NaN fill-in and tilt inversion.
            if (preset == null)
            {
                throw new ArgumentNullException("preset");
            }

            if (preset.IsDevicePreset) //Device presets
            {
                var presetItem = FindDrarivelItem().GetChildren();
                foreach (Item i in presetItem)
                {
                    if (i.Name == preset.Key)
                    {
                        var message = new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.TriggerCommand);
                        EnvironmentManager.Instance.SendMessage(message, i.FQID);
                        return;
                    }
                }
                throw new PresetNotFoundException("Preset with key '" + preset.Key + "' does not exist on subsystem.");
            }

            MoveAbsolute(preset.PtzArgs);
        }

        /// <returns>XmlString</returns>
        /// <exception cref="NotSupportedException">If device does not support querying device presets or the device-preset settings could not be found.</exception>
        /// <exception cref="DeviceCommunicationException"></exception>
        public string QueryPresetsFromDevice(IEnumerable<PtzPreset> existingPresets)
        {
            // Reads the preset configuration and turns a missing setting into
            // NotSupportedException, so callers only see the documented exceptions.
            DevicePresetConfiguration devicePresetConfiguration;

            try
            {
                devicePresetConfiguration = DefinitionUtility.GetDevicePresetConfiguration(Definition, Settings);
            }
            catch (NotSupportedException)
            {
                throw; //Already the correct exception
            }
            catch (SettingNotFoundException)
            {
                throw new NotSupportedException("No preset settings found for the device.");
            }

            // Querying needs internal presets that are marked as loadable from the device.
            if (!devicePresetConfiguration.HasInternalPresets || !devicePresetConfiguration.Internal.CanLoadFromDevice)
            {
                throw new NotSupportedException("Device does not support querying for ptz presets.");
            }

            List<Item> presetsOnSubsystem;
            // Failures while listing child items become DeviceCommunicationException, except
            // OutOfMemoryException, which is rethrown unchanged.
            try
            {
                presetsOnSubsystem = FindDrarivelItem().GetChildren();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new DeviceCommunicationException("Failed to load presets from sub-system.", ex);
            }

            // Locks the caller's collection while it is searched, so callers that lock on it do
            // not change it during the merge.
            lock (existingPresets)
            {
                var result = new PtzPresetCollection();
                // Each child item becomes a device preset whose key is the full child name. A
                // match on Key by ordinal comparison keeps the existing Id, name, description,
                // default flag and lock. Known presets with no matching child are left out of the
                // result.
                foreach (var presetOnSubSystem in presetsOnSubsystem)
                {
                    PtzPreset existingPreset = existingPresets.FirstOrDefault(p => string.Equals(p.Key, presetOnSubSystem.Name, StringComparison.Ordinal));
                    if (existingPreset != null)
                    {
                        var resultPreset = PtzPreset.CreateNamedDevicePreset(existingPreset.Id, presetOnSubSystem.Name, existingPreset.Description, existingPreset.IsDefault, existingPreset.Locked);
                        resultPreset.Name = existingPreset.Name;
                        result.Add(resultPreset);
                    }
                    else
                    {
                        // Removes a trailing " [#n]" only from the display name, so "Gate [#2]"
                        // shows as "Gate" while the key stays "Gate [#2]" for GotoPreset to match.
                        var presetNameCorrect = Regex.Replace(presetOnSubSystem.Name, @"\s\[#\d+\]$", "");

                        var presetDefault = PtzPreset.CreateNamedDevicePreset(Guid.NewGuid(), presetOnSubSystem.Name, string.Empty, false, false);
                        presetDefault.Name = presetNameCorrect;
                        result.Add(presetDefault);
                    }
                }

                return result.SaveAsXml();
            }
        }
        #endregion IPreset methods

        #endregion Camera Device Methods

        #region IBrowseMedia Members

        /// <summary>
        /// Passes the requested data types to the base class browser factory.
        /// </summary>
        public IDriverMediaStorageReader GetMediaBrowser(RequestMediaDataType[] mediaDataType)
        {

            return CreateMediaBrowser(mediaDataType);
        }

        #endregion
    }
}
