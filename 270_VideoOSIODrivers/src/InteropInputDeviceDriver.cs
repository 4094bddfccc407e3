/*
 * Wraps one input device of an interop hardware driver and keeps a tracked input level for it. At
 * start, the level is read from the parent driver's definition XML, and it is reset to Unknown on
 * stop. While the device runs, setting changes are serialized and pushed to the parent. Parsed
 * event XML is turned into driver events, and input events are normalized so each one raises a
 * level event and, when the level actually moves, a changed event. The ioState field is shared by
 * Start, Stop, State and the input event handlers.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml.XPath;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Base class for wrapping an interop driver input driver device driver within the system.
    /// </summary>
    [InteropInputDeviceDriverAttribute]
    public class InteropInputDeviceDriver :
        InputDevice, IEventDataProcessor, Interop.IInteropDeviceDriver
    {
        /// <summary>
        /// Last known input level: set from the definition at Start, updated by every input event,
        /// reset to Unknown on Stop, and compared in HandleInputStateEvent to decide whether a
        /// changed event is raised.
        /// </summary>
        private VideoOS.Common.Integration.Drivers.IOState ioState;
        private InteropHardwareDriver interopParent;

        /// <summary>
        /// Create an InteropInputDeviceDriver.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="parent"></param>
        /// <param name="deviceDefinition"></param>
        /// <param name="settingsXml"></param>
        /// <param name="tag"></param>
        public InteropInputDeviceDriver(Guid deviceId, HardwareDriverBase parent, VideoOS.Common.Integration.Definition.DeviceDefinition deviceDefinition, string settingsXml, string tag)
            : base(deviceId, parent, deviceDefinition, settingsXml, tag)
        {
            // The cast throws InvalidCastException unless the parent is an InteropHardwareDriver;
            // settings, definition reads and custom commands all go through this reference.
            this.interopParent = (InteropHardwareDriver)parent;
        }

        /// <summary>
        /// Start the device
        /// </summary>
        public override void Start()
        {
            // The base start runs first so the device is started before its level is read from the
            // parent.
            base.Start();

            // init internal state
            this.InitializeInternalIOState();
        }

        /// <summary>
        /// Stop the device
        /// </summary>
        public override void Stop()
        {
            // Clearing the level before stopping keeps State from reporting a stale level once
            // events stop being processed.
            this.ioState = IOState.Unknown;
            base.Stop();
        }

        /// <summary>
        /// Handles changed settings.
        /// </summary>
        /// <param name="events"></param>
        protected override void OnSettingsChanged(VideoOS.Common.Integration.SettingChangedEventData[] events)
        {
            // When the parent has SetXml disabled, changes are dropped outright rather than saved
            // for later.
            if (!this.interopParent.IsSetXmlEnabled)
            {
                return;
            }

            if (this.DeviceState == InternalState.Stopped)
            {
                // Not yet started. Save for later (to Start and ApplySavedSettings)
                base.SaveSettingsToApplyLater(events);
                return;
            }

            VideoOS.Common.Integration.DriverSettings deviceSettings =
                InteropUtilities.CreateDriverSettingsFromSettingsChangedEvents(events);
            // If every changed setting was read-only, the count drops to zero and nothing is sent
            // to the parent.
            InteropUtilities.RemoveReadOnlySettings(this.Definition, deviceSettings);
            if (deviceSettings.Count > 0)
            {
                this.SetDeviceSettings(deviceSettings);
            }
        }

        /// <summary>
        /// Set updated settings in this device.
        /// </summary>
        /// <param name="deviceSettings"></param>
        protected void SetDeviceSettings(VideoOS.Common.Integration.DriverSettings deviceSettings)
        {
            if (deviceSettings == null)
            {
                throw new System.ArgumentNullException("deviceSettings");
            }

            string xml = deviceSettings.SaveAsXml();

            // A false return from the parent becomes DriverSetXmlException, so the failure
            // propagates out of OnSettingsChanged to whoever reported the change.
            if (!this.interopParent.InternalSetXmlParams(xml))
            {
                throw new DriverSetXmlException("Unable to set device xml parameters");
            }
        }

        /// <summary>
        /// Report the internal state of the IO device.
        /// </summary>
        public override VideoOS.Common.Integration.Drivers.IOState State
        {
            [DebuggerStepThrough]
            get
            {
                return this.ioState;
            }
        }

        private void InitializeInternalIOState()
        {
            string definitionXml;

            // The definition is requested with the device hwid prefixed by "$"; if the parent
            // returns false, ioState keeps whatever value it already had.
            if (this.interopParent.InternalGetXml("$" + this.Definition.Hwid.Text, out definitionXml))
            {
                using (StringReader stringReader = new StringReader(definitionXml))
                {
                    XPathDocument xmlDoc = new XPathDocument(stringReader);
                    XPathNavigator xmlRoot = xmlDoc.CreateNavigator();

                    // starting point where normally current state is open or low signal
                    bool defaultOpened = false;

                    // get start state
                    VideoOS.Common.Integration.Definition.CapabilityDefinition riseTrigger =
                        Definition.Capabilities.FindByTypeReferenceId(VideoOS.Common.Integration.Definition.TypeReferenceIds.InputRiseTrigger);

                    if (riseTrigger != null)
                    {
                        // Selects the value of the setting whose name matches the capability,
                        // inside the settings block whose hwid attribute matches the capability's
                        // hwid.
                        string xpath = string.Format(CultureInfo.InvariantCulture,
                            "/definition/properties/settings[@hwid='{0}']/setting[name='{1}']/value", riseTrigger.Hwid.Text, riseTrigger.Name);
                        XPathNavigator riseTriggerNavigator = xmlRoot.SelectSingleNode(xpath);

                        if (riseTriggerNavigator != null)
                        {
                            // Only a value of "closed", in any letter case, inverts the mapping; a
                            // missing node or any other value leaves defaultOpened false.
                            defaultOpened = string.Equals(riseTriggerNavigator.Value, "closed", StringComparison.OrdinalIgnoreCase);
                        }
                    }

                    // get state capability
                    VideoOS.Common.Integration.Definition.CapabilityDefinition inputStateDefinition =
                        Definition.Capabilities.FindByTypeReferenceId(VideoOS.Common.Integration.Definition.TypeReferenceIds.InputState);

                    if (inputStateDefinition != null)
                    {
                        string xpath = string.Format(CultureInfo.InvariantCulture,
                            "/definition/properties/settings[@hwid='{0}']/setting[name='{1}']/value", inputStateDefinition.Hwid.Text, inputStateDefinition.Name);
                        XPathNavigator stateDefinitionNavigator = xmlRoot.SelectSingleNode(xpath);

                        if (stateDefinitionNavigator != null)
                        {
                            // Convert.ToBoolean accepts only "True" or "False" in any case; other
                            // text throws FormatException, which escapes from Start.
                            if (Convert.ToBoolean(stateDefinitionNavigator.Value, CultureInfo.InvariantCulture))
                            {
                                // For example, with no inverting rise trigger, a true reading maps
                                // to Closed, and a false reading maps to Activated in the else
                                // branch; a "closed" rise trigger swaps both.
                                this.ioState = defaultOpened ? IOState.Activated : IOState.Closed;
                            }
                            else
                            {
                                this.ioState = defaultOpened ? IOState.Closed : IOState.Activated;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Process event data.
        /// </summary>
        /// <param name="eventXmlFragment"></param>
        public void ProcessEventData(string eventXmlFragment)
        {
            // Events are ignored unless the device is Started, so the tracked level is not changed
            // before Start or after Stop.
            if (this.DeviceState != DeviceBase.InternalState.Started)
            {
                return;
            }

            Guid eventTypeId;
            EventMetaDataCollection metaCollection;

            try
            {
                EventParsing.ParseEventData(this.Definition.MainDefinition, eventXmlFragment, out eventTypeId, out metaCollection);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown, while any other parse failure is traced and the
                // fragment is discarded.
                throw;
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("InteropInputDeviceDriver.ProcessEventData: Error parsing event data.");
                return;
            }

            // Input events go through level tracking; every other event type is forwarded
            // unchanged.
            if (IsInputEvent(eventTypeId))
            {
                this.HandleInputEvent(eventTypeId, eventXmlFragment, metaCollection);
            }
            else
            {
                this.HandleGenericEvent(eventTypeId, eventXmlFragment, metaCollection);
            }
        }

        private static bool IsInputEvent(Guid eventId)
        {
            // These four ids are the only events that can change ioState.
            return eventId == DriverEventDefinitions.InputActivatedEventID ||
                eventId == DriverEventDefinitions.InputDeactivatedEventID ||
                eventId == DriverEventDefinitions.InputChangedEventID ||
                eventId == DriverEventDefinitions.InputSensorEventID;
        }

        private void HandleInputEvent(Guid eventId, object data, EventMetaDataCollection metaData)
        {
            // handle special cases (pulse)
            if (eventId == DriverEventDefinitions.InputSensorEventID)
            {
                // Each synthetic event gets its own copy of the metadata, so the sensor, activated
                // and deactivated events never share one collection.
                EventMetaDataCollection metaDataActivated = new EventMetaDataCollection(metaData);
                EventMetaDataCollection metaDataDeactivated = new EventMetaDataCollection(metaData);

                // A pulse raises the sensor event and then a synthetic activate followed by a
                // deactivate, so the level always ends as Closed.
                this.OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, DriverEventDefinitions.InputSensorEventID, false, data, metaData));
                this.HandleInputStateEvent(DriverEventDefinitions.InputActivatedEventID, data, metaDataActivated);
                this.HandleInputStateEvent(DriverEventDefinitions.InputDeactivatedEventID, data, metaDataDeactivated);

                return;
            }

            this.HandleInputStateEvent(eventId, data, metaData);
        }

        private void HandleInputStateEvent(Guid eventId, object data, EventMetaDataCollection metaData)
        {
            EventMetaDataCollection syntheticChangedEvent = null;
            EventMetaDataCollection syntheticChangedMetaData = null;
            // This snapshot is taken before the update so a real transition can be detected at the
            // end.
            IOState currentState = this.ioState;

            if (eventId == DriverEventDefinitions.InputActivatedEventID)
            {
                this.ioState = IOState.Activated;
                syntheticChangedMetaData = metaData;
                syntheticChangedEvent = new EventMetaDataCollection(metaData);
                // The changed event carries a copy marked with InputState true, while the
                // activated event keeps the original metadata.
                syntheticChangedEvent.SetMetadataAsBool(WellKnownMetaDataNames.InputState, (this.ioState == IOState.Activated));
            }
            else if (eventId == DriverEventDefinitions.InputDeactivatedEventID)
            {
                this.ioState = IOState.Closed;
                syntheticChangedMetaData = metaData;
                syntheticChangedEvent = new EventMetaDataCollection(metaData);
                syntheticChangedEvent.SetMetadataAsBool(WellKnownMetaDataNames.InputState, (this.ioState == IOState.Activated));
            }
            else if (eventId == DriverEventDefinitions.InputChangedEventID)
            {
                EventMetaData inputState;

                if (metaData.TryGetValue(WellKnownMetaDataNames.InputState, out inputState))
                {
                    // The InputState metadata decides the level; if it is missing, the level
                    // becomes Unknown and no event is raised at all.
                    this.ioState = inputState.GetValueAsBool() ? IOState.Activated : IOState.Closed;
                }
                else
                {
                    this.ioState = IOState.Unknown;
                }
                // Here the roles swap: the original metadata goes out with the changed event, and
                // the level event gets a copy.
                syntheticChangedMetaData = new EventMetaDataCollection(metaData);
                syntheticChangedEvent = metaData;
            }

            if (this.ioState != IOState.Unknown)
            {
                // A level event is raised on every input event, even a repeated one. For example,
                // Closed then Activated raises Activated plus Changed(true), while a second
                // Activated raises only Activated.
                Guid singeRaisedDriverEventType = (this.ioState == IOState.Activated) ? DriverEventDefinitions.InputActivatedEventID : DriverEventDefinitions.InputDeactivatedEventID;

                this.OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, singeRaisedDriverEventType, false, data, syntheticChangedMetaData));

                // Only an actual transition, including one from Unknown, raises InputChanged.
                if (this.ioState != currentState)
                {
                    this.OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, DriverEventDefinitions.InputChangedEventID, false, data, syntheticChangedEvent));
                }
            }
        }

        private void HandleGenericEvent(Guid eventId, object data, EventMetaDataCollection metaData)
        {
            // Non-input events pass through with their parsed metadata and the raw fragment as
            // data.
            this.OnDeviceDriverEvent(this, new DriverEventArgs(this.Id, eventId, false, data, metaData));
        }

        #region IInteropDeviceDriver Members

        void VideoOS.IO.Drivers.Interop.IInteropDeviceDriver.ApplySavedSettings()
        {
            // These explicit interface members let the interop parent reach the protected base
            // methods, including applying settings saved while the device was stopped.
            base.ApplySavedSettings();
        }

        void VideoOS.IO.Drivers.Interop.IInteropDeviceDriver.UpdateInternalSettings(DriverSettings settings)
        {
            base.UpdateInternalSettings(settings);
        }

        #endregion

        /// <summary>
        /// Communicate with driver using send and receive function
        /// </summary>
        /// <param name="command">Input command sent to driver</param>
        /// <param name="parameter">Input parameter sent to driver</param>
        /// <returns>The response returned by the driver</returns>
        public override string CustomCommandWithResponse(string command, string parameter)
        {
            // The parent is given this device's hwid, so the command is addressed to this input.
            return this.interopParent.CustomCommandWithResponse(this.Hwid, command, parameter);
        }

    }
}
