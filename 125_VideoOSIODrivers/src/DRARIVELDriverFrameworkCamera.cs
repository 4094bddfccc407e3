namespace VideoOS.IO.Drivers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;

    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Definition;
    using VideoOS.Common.Integration.Drivers;
    using VideoOS.Common.Integration.Rule;
    using VideoOS.IO.Drivers.DriverFrameworkShared;

    /// <summary>
    /// Camera device exposed through the driver framework proxy. Device events from the parent
    /// hardware driver are filtered by device id and subscription, then forwarded under server
    /// event ids.
    /// </summary>
    public class DRARIVELDriverFrameworkCamera : DRARIVELDriverFrameworkMediaDeviceDriverBase, ICameraDevice, IMediaStreamDevice, IPtz, IPreset
    {
        private DeviceSettingUtilities _settingUtilities;
        private PtzPresetCollection _presets = new PtzPresetCollection();
        private DRARIVELDriverFrameworkPTZHelper _ptzHelper = new DRARIVELDriverFrameworkPTZHelper();
        private static Dictionary<Guid, Guid> _eventMap;

        /// <summary>
        /// Lazily built map from framework event ids to the driver-side event ids the server
        /// expects. The null check is not locked, so two threads on first use can each build a map;
        /// the contents are the same either way.
        /// </summary>
        public static Dictionary<Guid, Guid> EventMap
        {
            get
            {
                if (_eventMap == null)
                {
                    _eventMap = new Dictionary<Guid, Guid>();
                    _eventMap.Add(BuiltInEventTypes.EventIDs.MotionStarted, BuiltInEventTypes.EventIDs.MotionStartedDriver);
                    _eventMap.Add(BuiltInEventTypes.EventIDs.MotionStopped, BuiltInEventTypes.EventIDs.MotionStoppedDriver);
                    _eventMap.Add(BuiltInEventTypes.EventIDs.FeedOverflowStarted, BuiltInEventTypes.EventIDs.FeedOverflowStartedDriver);
                    _eventMap.Add(BuiltInEventTypes.EventIDs.FeedOverflowStopped, BuiltInEventTypes.EventIDs.FeedOverflowStoppedDriver);
                    _eventMap.Add(BuiltInEventTypes.EventIDs.DeviceSettingsChanged, BuiltInEventTypes.EventIDs.DeviceSettingsChangedDriver);
                }

                return _eventMap;
            }
        }

        private HashSet<Guid> _eventSubscriptions = new HashSet<Guid>();
        private Dictionary<Guid, Guid> _userSelectedEvents = new Dictionary<Guid, Guid>();

        /// <summary>
        /// Subscribes to the parent's device events before the event tables are filled, so an event
        /// raised in between is dropped by the subscription check. Parent must be a
        /// DRARIVELDriverFrameworkHardwareDriver or the cast fails.
        /// </summary>
        public DRARIVELDriverFrameworkCamera(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            if (deviceDefinition == null)
            {
                throw new ArgumentNullException("deviceDefinition");
            }
            (Parent as DRARIVELDriverFrameworkHardwareDriver).DeviceEvent += new EventHandler<DriverFrameworkShared.DriverEvent>(_hardwareDriver_DeviceEvent);

            _settingUtilities = new DeviceSettingUtilities(settingsXml);
            _userSelectedEvents = ((DRARIVELDriverFrameworkHardwareDriver)Parent).BuildDeviceEventMap(deviceDefinition);
            // Subscriptions are the union of the built-in map and the events chosen in the
            // definition; a key in both is kept once.
            _eventSubscriptions.UnionWith(EventMap.Keys);
            _eventSubscriptions.UnionWith(_userSelectedEvents.Keys);
        }

        private void _hardwareDriver_DeviceEvent(object sender, DriverFrameworkShared.DriverEvent e)
        {
            // The parent raises events for all its devices; only those whose source matches this
            // camera's framework device id pass.
            if (!ICPDeviceId.Equals(e.SourceId))
            {
                return;
            }

            if (!_eventSubscriptions.Contains(e.EventId))
            {
                return;
            }

            // Events arriving after the device is closed are dropped rather than forwarded to the
            // server.
            if (DeviceState == InternalState.Closed)
            {
                return;
            }

            EventMetaDataCollection eventMetaDataCollection = new EventMetaDataCollection();
            if (e.Metadata != null)
            {
                foreach (var eventKey in e.Metadata.Keys)
                {
                    eventMetaDataCollection.SetMetadataAsString(eventKey, e.Metadata[eventKey]);
                }
            }

            Guid newEventId;
            // The built-in map wins over a user-selected mapping for the same source event id.
            if (EventMap.TryGetValue(e.EventId, out newEventId))
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, newEventId, false, null, eventMetaDataCollection));
            }
            else if (_userSelectedEvents.TryGetValue(e.EventId, out newEventId))
            {
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, newEventId, false, null, eventMetaDataCollection));
            }
        }

        public override string DeviceType
        {
            [DebuggerStepThrough]
            get
            {
                return "Camera";
            }
        }

        #region ICameraDevice Members

        /// <summary>
        /// Sends a custom command to the device.
        /// </summary>
        /// <param name="command"> The command. </param>
        /// <exception cref="NotSupportedException">Thrown if the device does not support IO or does not support this command</exception>
        public void CustomCommand(string command)
        {
            // Expects a form like "PTZ_AUX_3_ON": the third underscore-separated part is the aux
            // number, and any "ON" in the text switches it on. A command with fewer parts or a
            // non-numeric third part throws from Split indexing or Convert rather than
            // NotSupportedException.
            if (!string.IsNullOrEmpty(command) && command.Contains("PTZ_AUX"))
            {
                int auxNumber = Convert.ToInt32(command.Split('_')[2], CultureInfo.InvariantCulture);
                bool value = command.Contains("ON");
                try
                {
                    DriverFrameworkProxy.SetAux(SessionId, ICPDeviceId, auxNumber, value);
                }
                catch (DriverProxyException)
                {
                    throw new NotSupportedException("Device does not support this command.");
                }
            }
            else
            {
                throw new NotSupportedException("Device does not support this command.");
            }
        }

        /// <summary>
        /// If true, the device supports the methods in IPtz.
        /// </summary>
        public bool IsPtzEnabled
        {
            get
            {
                return _settingUtilities.IsPtzEnabled;
            }
        }

        /// <summary>
        /// Centers a rectangle in the image.
        /// <para>The method will make a selection in the image, calculate where the center is in the selection, and move the camera to put this coordinate in in the center of the image, and zoom in to correspond to the size of the selection.</para>
        /// </summary>
        /// <param name="imageWidth">The maximum width of a pixel in a selected rectangle.</param>
        /// <param name="imageHeight">The maximum height of a pixel in a selected rectangle.</param>
        public void CenterAndZoomToRectangle(double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight, double actualWidth, double actualHeight)
        {
            // actualWidth and actualHeight are not sent; the rectangle is given relative to
            // imageWidth by imageHeight.
            PtzRectangleData data = new PtzRectangleData
            {
                Left = positionLeft,
                Top = positionTop,
                Right = positionRight,
                Bottom = positionBottom,
                RefWidth = imageWidth,
                RefHeight = imageHeight,
            };
            DriverFrameworkProxy.CenterAndZoomToRectangle(SessionId, ICPDeviceId, data);
        }

        /// <summary>
        /// Center on specific position in the image.
        /// </summary>
        public void CenterOnPositionInView(double positionX, double positionY, double imageWidth, double imageHeight, double actualWidth, double actualHeight, double zoom)
        {
            PtzCenterData data = new PtzCenterData
            {
                CenterX = positionX,
                CenterY = positionY,
                RefWidth = imageWidth,
                RefHeight = imageHeight,
                Zoom = zoom,
            };
            DriverFrameworkProxy.CenterOnPositionInView(SessionId, ICPDeviceId, data);
        }

        /// <summary>
        /// Gets the position as PtzArgs.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="NotSupportedException">Thrown if the device does not support absolute ptz</exception>
        public PtzArgs GetAbsolutePosition()
        {
            // Refused only when none of pan, tilt or zoom is absolute; one absolute axis is enough
            // to query.
            if (!_settingUtilities.Pan.Absolute && !_settingUtilities.Tilt.Absolute && !_settingUtilities.Zoom.Absolute)
            {
                throw new NotSupportedException("Device does not support absolute ptz.");
            }
            PtzGetAbsoluteData data = DriverFrameworkProxy.GetAbsolutePosition(SessionId, ICPDeviceId);
            if (data == null)
            {
                throw new NotSupportedException("Device does not support absolute ptz.");
            }

            // Tilt sign is flipped between the framework and the server convention; MoveAbsolute
            // flips it back, so a framework tilt of 0.2 reads here as -0.2.
            return new PtzArgs { Pan = data.Pan, Tilt = (-1) * data.Tilt, Zoom = data.Zoom };
        }

        /// <summary>
        /// Starts a move of the camera as given by the ptz arguments, or sends the matching lens command.
        /// </summary>
        /// <param name="ptzArguments">Ptz arguments.</param>
        public void Move(PtzArgs ptzArguments)
        {
            // The helper returns null when the arguments are not a pan/tilt/zoom move, and then a
            // lens command is tried instead; if neither applies nothing is sent.
            PtzMoveStartData data = _ptzHelper.PreparePtzMoveStart(ptzArguments);
            if (data != null)
            {
                DriverFrameworkProxy.MoveStart(SessionId, ICPDeviceId, data);
            }
            else
            {
                string command = DRARIVELDriverFrameworkPTZHelper.PrepareMoveLens(ptzArguments);
                if (command != null)
                {
                    DriverFrameworkProxy.LensCommand(SessionId, ICPDeviceId, command);
                }
            }
        }

        /// <summary>
        /// Moves the camera to the specified absolute position. Values that are not given are taken from the current position.
        /// </summary>
        /// <param name="ptzArguments">Ptz arguments.</param>
        /// <exception cref="ArgumentNullException">Thrown if the arguments are null</exception>
        public void MoveAbsolute(PtzArgs ptzArguments)
        {
            if (ptzArguments == null)
            {
                throw new ArgumentNullException("ptzArguments", "not valid");
            }

            // NaN marks an axis the caller did not give, to be filled from the current position.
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

            // One speed is used for the whole move, taken from pan, then tilt, then zoom speed,
            // else 1.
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

            // Reads the current position only when an axis is missing; this throws
            // NotSupportedException on devices without absolute ptz.
            if (double.IsNaN(pan) || double.IsNaN(tilt) || double.IsNaN(zoom))
            {
                PtzArgs current = GetAbsolutePosition();
                if (double.IsNaN(pan))
                {
                    pan = current.Pan;
                }
                if (double.IsNaN(tilt))
                {
                    tilt = current.Tilt;
                }
                if (double.IsNaN(zoom))
                {
                    zoom = current.Zoom;
                }
            }

            // Undo the sign flip from GetAbsolutePosition, so a tilt read there as -0.2 is sent as
            // 0.2.
            tilt = -tilt;
            PtzMoveAbsoluteData data = new PtzMoveAbsoluteData
            {
                Pan = pan,
                Tilt = tilt,
                Zoom = zoom,
                Speed = speed,
                AllowRepeats = false,
            };
            // Clears helper state from continuous moves before an absolute move starts.
            _ptzHelper.Reset();
            DriverFrameworkProxy.MoveAbsolute(SessionId, ICPDeviceId, data);

            // Auto focus is requested after the move has been sent.
            if (ptzArguments.GetAuto("focus"))
            {
                DriverFrameworkProxy.LensCommand(SessionId, ICPDeviceId, "FocusAuto");
            }
        }

        /// <summary>
        /// Moves the device to the default "Home" position. This might also invoke an activation of a particular preset.
        /// </summary>
        /// <exception cref="NotSupportedException">Thrown if the device does not support this command. Call the IsPtzHomeSupported method to see if this is supported before calling Home.</exception>
        public void MoveHome()
        {
            if (_settingUtilities.IsPtzHomeSupported == true)
            {
                _ptzHelper.Reset();
                DriverFrameworkProxy.MoveHome(SessionId, ICPDeviceId);
            }
            else
            {
                throw new NotSupportedException("Device does not support move home.");
            }
        }

        /// <summary>
        /// Moves the device by joyStickState.
        /// </summary>
        /// <exception cref="NotSupportedException">Thrown if the device does not support PTZ
        /// -or-
        /// The device does not support move by joystick.</exception>
        public void MoveJoystick(string command)
        {
            throw new NotSupportedException("Device does not support this command.");
        }

        /// <summary>
        /// Moves the camera in the direction given by the ptz arguments, or sends a lens command for iris, gain, shutter or brightness.
        /// </summary>
        /// <param name="ptzArguments">Ptz arguments.</param>
        /// <exception cref="ArgumentNullException">Thrown if the arguments are null</exception>
        public void MoveRelative(PtzArgs ptzArguments)
        {
            if (ptzArguments == null)
            {
                throw new ArgumentNullException("ptzArguments", "not valid");
            }

            // A single-axis or diagonal direction wins over any lens setting present in the same
            // arguments.
            string command = FindCommandData(ptzArguments);
            if (command != null)
            {
                _ptzHelper.Reset();
                DriverFrameworkProxy.Move(SessionId, ICPDeviceId, command);
                return;
            }
            else if (ptzArguments.Available("iris"))
            {
                double value = ptzArguments.GetMovement("iris");
                if (value < 0)
                {
                    command = "IrisDown";
                }
                else if (value > 0)
                {
                    command = "IrisUp";
                }
                else
                {
                    command = "IrisReset";
                }
            }
            else if (ptzArguments.Available("gain"))
            {
                double value = ptzArguments.GetMovement("gain");
                if (value < 0)
                {
                    command = "GainDown";
                }
                else if (value > 0)
                {
                    command = "GainUp";
                }
                else
                {
                    command = "GainReset";
                }
            }
            else if (ptzArguments.Available("shutter"))
            {
                double value = ptzArguments.GetMovement("shutter");
                if (value < 0)
                {
                    command = "ShutterDown";
                }
                else if (value > 0)
                {
                    command = "ShutterUp";
                }
                else
                {
                    command = "ShutterReset";
                }
            }
            else if (ptzArguments.Available("brightness"))
            {
                double value = ptzArguments.GetMovement("brightness");
                if (value < 0)
                {
                    command = "BrightnessDown";
                }
                else if (value > 0)
                {
                    command = "BrightnessUp";
                }
                else
                {
                    command = "BrightnessReset";
                }
            }

            if (command != null)
            {
                DriverFrameworkProxy.LensCommand(SessionId, ICPDeviceId, command);
            }
        }

        private string FindCommandData(PtzArgs ptzArguments)
        {
            string command = null;
            // Pan and tilt together give a diagonal only when the device supports it; otherwise,
            // or when either is zero, the zoom branch is tried and may yield no command. Negative
            // tilt means up.
            if (ptzArguments.PanAvailable && !ptzArguments.TiltAvailable)
            {
                if (ptzArguments.Pan < 0)
                {
                    command = "Left";
                }
                else if (ptzArguments.Pan > 0)
                {
                    command = "Right";
                }
            }
            else if ((ptzArguments.TiltAvailable) && (!ptzArguments.PanAvailable))
            {
                if (ptzArguments.Tilt < 0)
                {
                    command = "Up";
                }
                else if (ptzArguments.Tilt > 0)
                {
                    command = "Down";
                }
            }
            else if (_settingUtilities.PtzSupport.Diagonal && ptzArguments.PanAvailable && ptzArguments.TiltAvailable)
            {
                if ((ptzArguments.Pan < 0) && (ptzArguments.Tilt < 0))
                {
                    command = "UpLeft";
                }
                else if ((ptzArguments.Pan > 0) && (ptzArguments.Tilt < 0))
                {
                    command = "UpRight";
                }
                else if ((ptzArguments.Pan < 0) && (ptzArguments.Tilt > 0))
                {
                    command = "DownLeft";
                }
                else if ((ptzArguments.Pan > 0) && (ptzArguments.Tilt > 0))
                {
                    command = "DownRight";
                }
            }
            else if (ptzArguments.ZoomAvailable)
            {
                if (ptzArguments.Zoom < 0)
                {
                    command = "ZoomOut";
                }
                else if (ptzArguments.Zoom > 0)
                {
                    command = "ZoomIn";
                }
            }

            return command;
        }


        /// <summary>
        /// Performs a move stop. This stops an ongoing move of the camera.
        /// </summary>
        public void MoveStop()
        {
            _ptzHelper.Reset();
            DriverFrameworkProxy.MoveStop(SessionId, ICPDeviceId);
        }

        #endregion

        #region IPreset methods


        /// <summary>
        /// Returns true if the device supports presets.
        /// </summary>
        public bool IsPresetsEnabled
        {
            get
            {
                return _settingUtilities.IsPresetEnabled;
            }
        }

        /// <summary>
        /// Returns the available ptz presets for this device.
        /// </summary>
        public string PresetsAsXml
        {
            get
            {
                lock (_presets)
                {
                    return _presets.SaveAsXml();
                }
            }
        }

        /// <summary>
        /// Gets the preset by key.
        /// </summary>
        /// <param name="presetKey">Preset key</param>
        public PtzPreset GetPreset(string presetKey)
        {
            lock (_presets)
            {
                return _presets[presetKey];
            }
        }

        /// <summary>
        /// Gets the device's preset configuration. Identifies if there are internal and external presets and if it is possible to edit the presets.
        /// </summary>
        public DevicePresetConfiguration GetPresetConfiguration()
        {
            return DefinitionUtility.GetDevicePresetConfiguration(Definition, Settings);
        }

        /// <summary>
        /// Goes to the selected preset.
        /// </summary>
        public void GotoPreset(string presetKey)
        {
            PtzPreset preset = null;
            lock (_presets)
            {
                // An empty key selects the first preset marked default.
                if (string.IsNullOrEmpty(presetKey))
                {
                    foreach (PtzPreset p in _presets)
                    {
                        if (p.IsDefault)
                        {
                            preset = p;
                            break;
                        }
                    }
                }
                else
                {
                    // Lock is re-entered by GetPreset on the same thread, which Monitor allows.
                    preset = GetPreset(presetKey);
                }
            }
            if (preset == null)
            {
                throw new PresetNotFoundException("Preset with key '" + presetKey + "' does not exist.");
            }
            // Device presets are recalled on the camera by key; others are replayed as an absolute
            // move from their stored position.
            if (preset.IsDevicePreset)
            {
                try
                {
                    _ptzHelper.Reset();
                    DriverFrameworkProxy.ActivatePreset(SessionId, ICPDeviceId, preset.Key);
                }
                catch (NotSupportedException)
                {
                    throw;
                }
            }
            else
            {
                MoveAbsolute(preset.PtzArgs);
            }
        }

        /// <summary>
        /// Goes to the recorder's preset by its key (IPreset).
        /// </summary>
        public void GotoPreset(PtzPreset preset)
        {
            GotoPreset(preset?.Key);
        }

        /// <summary>
        /// Queries the device's presets (IPreset); the presets come from the hardware configuration.
        /// </summary>
        public string QueryPresetsFromDevice(IEnumerable<PtzPreset> existingPresets)
        {
            return QueryPresetsFromDevice();
        }

        /// <summary>
        /// Queries the hardware configuration for the current presets.
        /// </summary>
        public string QueryPresetsFromDevice()
        {
            DevicePresetConfiguration p;
            try
            {
                p = DefinitionUtility.GetDevicePresetConfiguration(Definition, Settings);
            }
            catch (NotSupportedException)
            {
                throw;
            }
            catch (SettingNotFoundException)
            {
                throw new NotSupportedException("No preset settings found for the device.");
            }

            // Only presets loadable from the device are queried; everything else ends in
            // NotSupportedException.
            if (p.HasInternalPresets == true && p.Internal.CanLoadFromDevice == true)
            {
                lock (_presets)
                {
                    // Proxy call runs while holding the preset lock, so preset reads wait for the
                    // device round trip.
                    ICollection<string> hardwarePresets = DriverFrameworkProxy.GetPresets(SessionId, ICPDeviceId);
                    // start with empty preset collection
                    PtzPresetCollection fromDevicePresets = new PtzPresetCollection();
                    foreach (var presetOnSubSystem in hardwarePresets)
                    {
                        //key av presetOnSubSystem + name att visa för användaren.
                        PtzPreset existing = _presets.FirstOrDefault(existingPreset => string.Equals(existingPreset.Key, presetOnSubSystem, StringComparison.Ordinal));
                        if (existing != null)
                        {
                            PtzPreset newForDevice = PtzPreset.CreateNamedDevicePreset(existing.Id, presetOnSubSystem, existing.Description, existing.IsDefault, existing.Locked);
                            newForDevice.Name = existing.Name;
                            fromDevicePresets.Add(newForDevice);
                        }
                        else
                        {
                            // New presets are shown without a trailing " [#n]" suffix, while the
                            // key keeps the full device name; "Door [#4]" keys as "Door [#4]" and
                            // is named "Door".
                            string preset = System.Text.RegularExpressions.Regex.Replace(presetOnSubSystem, @"\s\[#\d+\]$", "");
                            PtzPreset newPreset = PtzPreset.CreateNamedDevicePreset(Guid.NewGuid(), presetOnSubSystem, string.Empty, false, false);
                            newPreset.Name = preset;
                            fromDevicePresets.Add(newPreset);
                        }
                    }
                    // The stored collection is not changed; the caller receives the merged list as
                    // XML.
                    return fromDevicePresets.SaveAsXml();
                }
            }

            throw new NotSupportedException("Device does not support querying for ptz presets.");
        }

        /// <summary>
        /// Sets a preset with the specific key.
        /// </summary>
        /// <param name="presetKey">Preset key</param>
        public void SetPreset(string presetKey)
        {
            DriverFrameworkProxy.AddPreset(SessionId, ICPDeviceId, presetKey);
        }

        /// <summary>
        /// Updates the presets to reflect a change made in configuration or by another configuration client.
        /// </summary>
        /// <param name="xml">The collection in standard Xml format.</param>
        public void UpdatePresetSettings(string xml)
        {
            // Clear and load under one lock so readers never see a half-loaded collection.
            lock (_presets)
            {
                _presets.Clear();
                _presets.LoadXml(xml);
            }
        }

        #endregion
    }
}
