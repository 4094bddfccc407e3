using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.XPath;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Rule;
using VideoOS.IO.Drivers;
using VideoOS.IO.Drivers.Interop;
using VideoOS.Recorder;

namespace VideoOS.IO.Drivers
{
  /// <summary>
  /// Subclass the OutputDevice class to create an output device driver.
  /// The new output device driver class is just instanciated by the system and added 
  /// to the system configuration as a new output device, among system predefined output device drivers.
  /// A reference to your class should be included in the <see cref="ISupportDriver.DriverOutputs"/> property.
  /// The new output device driver must be associated with a <see cref="HardwareDriver"/> 
  /// in the Configuration.
  /// </summary>
  /// <remarks>
  /// <para>
  /// NOTE. All Output Device Drivers are identified by a unique Kind/Driver id combination, which must inherit from
  /// OutputDeviceKind.Presentation.
  /// </para>
  /// <para>
  /// NOTE 2. When setting TriggerSupported = true, StateSupported should also be set to true and the State property implemented.
  /// Failing to do so will result in the State property never being updated to the actual output state,
  /// which may prevent the client application and other driver plugins from working properly.
  /// </para>
  /// </remarks>
  [InteropOutputDeviceDriver]
  public class InteropOutputDeviceDriver : OutputDevice, IInteropDeviceDriver
  {
    /// <summary>
    /// This is volatile because the trigger task writes it from a background thread while State
    /// readers check it without a lock.
    /// </summary>
    private volatile IOState ioState;

    private InteropHardwareDriver interopParent;
    private object outputLock = new object();

    /// <summary>
    /// Initializes a new instance of the OutputDeviceDriver class.
    /// </summary>
    /// <param name="deviceId">The device id.</param>
    /// <param name="parent">The parent <see cref="HardwareDriver"/>.</param>
    /// <param name="deviceDefinition">The device definition from the generic definition.</param>
    /// <param name="settingsXml">Saved settings as xml that was returned from the last DeviceDriverSettings.</param>
    /// <param name="tag">The tag from the driver configuration that should be used, allowing the driver implementation to differentiate these.</param>
    public InteropOutputDeviceDriver(
        Guid deviceId,
        HardwareDriverBase parent,
        DeviceDefinition deviceDefinition,
        string settingsXml,
        string tag
        )
        : base(deviceId, parent, deviceDefinition, settingsXml, tag)
    {
        interopParent = (InteropHardwareDriver) parent;
    }

    /// <summary>
    /// Initialize the driver after its instansiation.
    /// This method is called when the driver is started by the system.
    /// The driver must set the State correct.
    /// </summary>
    public override void Start()
    {
        base.Start();

        InitializeInternalIOState();
    }

    void IInteropDeviceDriver.ApplySavedSettings()
    {
        ApplySavedSettings();
    }

    void IInteropDeviceDriver.UpdateInternalSettings(DriverSettings settings)
    {
        UpdateInternalSettings(settings);
    }

    protected override void OnSettingsChanged(SettingChangedEventData[] events)
    {
        // When SetXml is disabled, setting changes are ignored and never sent to the device.
        if (!interopParent.IsSetXmlEnabled)
            return;

        // Changes made during initialisation are held back, to be applied later through
        // ApplySavedSettings.
        if (DeviceState == InternalState.Starting)
        {
            SaveSettingsToApplyLater(events);
        }
        else
        {
            //Create a set of device settings to set
            var deviceSettings = InteropUtilities.CreateDriverSettingsFromSettingsChangedEvents(events);

            //Remove all settings not in device definition as they are driver settings, not device
            InteropUtilities.RemoveReadOnlySettings(Definition, deviceSettings);

            //Send settings to the device in a single operation if there still exits some settings to set on the device
            if (deviceSettings.Count > 0)
                SetDeviceSettings(deviceSettings);
        }
    }

    protected void SetDeviceSettings(DriverSettings deviceSettings)
    {
        if (deviceSettings == null)
            throw new ArgumentNullException(nameof(deviceSettings));
        //Create XML from DriverSettings object
        var newConfiguration = deviceSettings.SaveAsXml();

        bool success = interopParent.InternalSetXmlParams(newConfiguration);

        if (!success)
            throw new DriverSetXmlException("Unable to set device xml parameters");
    }

    /// <summary>
    /// Control the output using set and get.
    /// Should be implemented if <see cref="SetStateSupported"/> is set true
    /// </summary>
    public override IOState State
    {
        [DebuggerStepThrough]
        get
        {
            return ioState;
        }
        set
        {
            if (!SetStateSupported)
                throw new NotSupportedException("The device does not support setting the state");

            try
            {
                // The state is checked once before and again after taking the lock, because a
                // trigger running on another thread may change it in between.
                if (ioState == value)
                    return;
                lock (outputLock)
                {
                    if (ioState == value)
                        return;
                    bool result = false;
                    switch (value)
                    {
                        case IOState.Active:
                            // CrossDeviceOutputLock is shared by all outputs of the parent
                            // hardware, so only one SetOutput or TriggerOutput call reaches the
                            // device at a time.
                            lock (interopParent.CrossDeviceOutputLock)
                            {
                                result = interopParent.InteropDevice.SetOutput(Index, true);
                            }
                            break;
                        case IOState.Inactive:
                            lock (interopParent.CrossDeviceOutputLock)
                            {
                                result = interopParent.InteropDevice.SetOutput(Index, false);
                            }
                            break;
                        case IOState.Unknown:
                            // Setting Unknown sends nothing to the device but still records
                            // Unknown, so state-changed events are raised without Active or
                            // Inactive.
                            result = true; // Ignore, but Unknown is always successful
                            break;
                    }

                    // A failed SetOutput leaves the recorded state unchanged and raises no event.
                    if (result)
                        UpdateIOStateInternal(value);
                }
            }
            catch (DriverProxyServerUnavailableException e)
            {
                DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, e.ToDriverProxyEventArgs());
            }
        }
    }


    /// <summary>
    /// Gets a value indicating whether the Output Device Driver supports control using set and get.
    /// Implement the State get and set properties if true.
    /// </summary>
    public override bool SetStateSupported
    {
        get
        {
            return Definition.Base.outputsettings != null && Definition.Base.outputsettings.setstatesupported;
        }
    }




    /// <summary>
    /// Gets a value indicating whether the Output Device Driver supports being triggered.
    /// Implement the Trigger methods if true.
    /// </summary>
    public override bool TriggerSupported
    {
        get
        {
            return Definition.Base.outputsettings != null && Definition.Base.outputsettings.triggersupported;
        }
    }


    /// <summary>
    /// The trigger method is call by the rule engine to trigger the device.
    /// This method could be implemented if <see cref="TriggerSupported"/> is set to true.
    /// </summary>
    /// <exception cref="NotSupportedException">If this method is not supported by the object.</exception> 
    public override void Trigger()
    {
        // Either capability is enough. With only SetStateSupported, TriggerCallBack switches on,
        // sleeps and switches off itself. With only TriggerSupported, it uses the driver's own
        // TriggerOutput.
        if (!TriggerSupported && !SetStateSupported)
            throw new NotSupportedException("The output device does not support being triggered");

        //The time the output is on default to 5 seconds if there is no configuration on it
        long duration = 5000;
        var outputTriggerTimeCapability = Definition.Capabilities.FindByTypeReferenceId(TypeReferenceIds.OutputTriggerTime);
        if (outputTriggerTimeCapability != null)
        {
            // A configured trigger time replaces the 5000 ms default. Its value is parsed as a
            // 64-bit integer in milliseconds, and a value that is not a number throws here.
            duration = Convert.ToInt64(Settings.Get(Definition.Hwid.Text, outputTriggerTimeCapability.Name), CultureInfo.InvariantCulture);
        }

        Trigger(duration);
    }


    /// <summary>
    /// The trigger method is call by the rule engine to trigger the device.
    /// This method could be implemented if <see cref="TriggerSupported"/> is set to true.
    /// </summary>
    /// <param name="duration">Duration for trigger</param>
    /// <exception cref="NotSupportedException">If this method is not supported by the object.</exception> 
    public override void Trigger(long duration)
    {
        if (!TriggerSupported && !SetStateSupported)
            throw new NotSupportedException("The output device does not support being triggered");

        //Prevent trigger if already active
        if (ioState != IOState.Active)
        {
            // A long-running task is used because the callback sleeps for the whole duration while
            // holding outputLock.
            Task.Factory.StartNew(() =>
            {
                TriggerCallBack(duration);
            }, TaskCreationOptions.LongRunning);
        }

    }

    /// <summary>
    /// Deactivation retry settings are read from the recorder configuration. The retry interval is
    /// in seconds, and a count or interval of 0 turns retries off.
    /// </summary>
    private void TriggerCallBack(long duration)
    {
        int retryOutputDeactivationCount = RecorderConfig.Instance.Main.RetryOutputDeactivationCount;
        int retryOutputDeactivationInterval = RecorderConfig.Instance.Main.RetryOutputDeactivationInterval;
        bool recordedActive = false;

        try
        {
            //Abort if already acitive
            if (ioState == IOState.Active)
                return;
            //Lock while changing output as well to prevent multiple ouputs from singling at the same time
            lock (outputLock)
            {
                // The check is repeated under outputLock, so two triggers queued at the same time
                // do not both switch the output on.
                if (ioState == IOState.Active)
                    return;
                DateTime doneTime;

                if (SetStateSupported)
                {
                    bool success = false;

                    //Turn out on
                    lock (interopParent.CrossDeviceOutputLock)
                    {
                        // The end time is taken before the switch-on call, so time spent in
                        // SetOutput counts toward the duration.
                        doneTime = DateTime.UtcNow.AddMilliseconds(duration);
                        success = interopParent.InteropDevice.SetOutput(Index, true);
                    }

                    if (success)
                    {
                        UpdateIOStateInternal(IOState.Active);
                        recordedActive = true;

                        var now = DateTime.UtcNow;

                        //Wait until some time has passed before turning off
                        if (now < doneTime)
                            Thread.Sleep(doneTime - now);

                        lock (interopParent.CrossDeviceOutputLock)
                        {
                            success = interopParent.InteropDevice.SetOutput(Index, false);
                        }

                        if (success)
                        {
                            UpdateIOStateInternal(IOState.Inactive);
                        }
                        else if (!success && retryOutputDeactivationCount != 0 & retryOutputDeactivationInterval != 0)
                        {
                            //Retry turn off output
                            //If the output deactivation fails right after the activation, the client must retry the deactivation periodically.
                            int i = 0;
                            int waittime = retryOutputDeactivationInterval * 1000;
                            while (retryOutputDeactivationCount > i && !success)
                            {
                                success = interopParent.InteropDevice.SetOutput(Index, false);
                                if (success)
                                {
                                    UpdateIOStateInternal(IOState.Inactive);
                                    break;
                                }
                                Thread.Sleep(waittime);
                                i++;
                            }
                        }
                    }
                }
                else //Need to support triggering in driver
                {
                    // In this branch the output is reported Active before TriggerOutput and
                    // Inactive once the duration has passed, no matter what the device actually
                    // did.
                    doneTime = DateTime.UtcNow.AddMilliseconds(duration);

                    UpdateIOStateInternal(IOState.Active);
                    recordedActive = true;
                    lock (interopParent.CrossDeviceOutputLock)
                    {
                        interopParent.InteropDevice.TriggerOutput(Index, duration);
                    }

                    //Keep the output active for at least duration as there is no way to determine if it has ended other than bitrate counter
                    var now = DateTime.UtcNow;

                    if (now < doneTime)
                        Thread.Sleep(doneTime - now);

                    UpdateIOStateInternal(IOState.Inactive);
                }
            }
        }
        catch (DriverProxyServerUnavailableException e)
        {
            DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, e.ToDriverProxyEventArgs());
        }
        catch (OutOfMemoryException)
        {
            throw;
        }
        catch (Exception e)
        {
            Trace.TraceError("Output trigger failed: {0}", e);
            lock (outputLock)
            {
                if (recordedActive && ioState == IOState.Active)
                    UpdateIOStateInternal(IOState.Inactive);
            }
            return;
        }
    }

    private void InitializeInternalIOState()
    {
        // The XML lookup key is the device hwid with a "$" prefix. If no XML comes back, ioState
        // keeps its default value.
        if (interopParent.InternalGetXml("$" + Definition.Hwid.Text, out var settingsXml))
        {
           
            using (StringReader strReader = new StringReader(settingsXml))
            {
                XPathDocument xpathDocument = new XPathDocument(strReader);
                var nav = xpathDocument.CreateNavigator();

                //Workaround for NO/NC hack
                var isNc = false;
                var activeCapability = Definition.Capabilities.FindByTypeReferenceId(TypeReferenceIds.ActiveOutputState);
                if (activeCapability != null)
                {
                    var query = string.Format(CultureInfo.InvariantCulture, "/definition/properties/settings[@hwid='{0}']/setting[name='{1}']/value", activeCapability.Hwid.Text, activeCapability.Name);
                    var activeNode = nav.SelectSingleNode(query);
                    if (activeNode != null)
                        isNc = string.Equals(activeNode.Value, "closed", StringComparison.OrdinalIgnoreCase);
                }

                var stateCapability = Definition.Capabilities.FindByTypeReferenceId(TypeReferenceIds.OutputState);
                if (stateCapability != null)
                {
                    var query = string.Format(CultureInfo.InvariantCulture, "/definition/properties/settings[@hwid='{0}']/setting[name='{1}']/value", Definition.Hwid.Text, stateCapability.Name);
                    var outNode = nav.SelectSingleNode(query);
                    if (outNode != null)
                    {
                        bool isOutputOpen;
                        // With normally open wiring, true maps to Inactive and false maps to
                        // Active. Normally closed wiring reverses this. The mapping is the
                        // opposite of what the names suggest.
                        if (Convert.ToBoolean(outNode.Value, CultureInfo.InvariantCulture))
                            isOutputOpen = isNc;
                        else
                            isOutputOpen = !isNc;

                        ioState = isOutputOpen ? IOState.Active : IOState.Inactive;
                    }
                }
            }
        }
    }
    private void UpdateIOStateInternal(IOState value)
    {
        // The old value is captured first, so events are raised only on a real change. Writing the
        // same state again raises nothing.
        IOState oldValue = ioState;
        ioState = value;

        if (ioState != oldValue)
        {
            switch (value)
            {
                case IOState.Active:
                    OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.OutputActivatedEventID));
                    break;
                case IOState.Inactive:
                    OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.OutputDeactivatedEventID));
                    break;

            }

            // OutputChanged is raised on every change, including to Unknown. Its metadata carries
            // a boolean that is true only when the state is Active.
            var output = new EventMetaDataCollection();
            output.SetMetadataAsBool(WellKnownMetaDataNames.OutputState, ioState == IOState.Active);
            OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.OutputChangedEventID, false, null, output));
        }
    }


    /// <summary>
    /// The CustomCommandWithResponse method is called when a CustomEvent with CommandType ServerCommand is triggered.
    /// It is possible to use one Device to present more Custom Events, which behavior is custom defined based on which
    /// CustomEvent is trigging the command.
    /// It is not required that the driver actually does something for each CustomCommand.
    /// </summary>
    /// <param name="command">The ServerCommand string is delivered to the driver.</param>
    /// <param name="parameter">XML string containing any needed context. </param>
    /// <returns> string as a return value, or string.empty if no return value needed.
    /// Return value can be XML or just as string value it is up to the driver what to return and the client will
    /// then need to understand what to be done with the response.
    /// </returns>
    /// <remarks>
    /// <para>Please note that the call to CustomCommandWithResponse blocks the triggering of client events until it returns,
    /// so the command handling should be fast (max 1-2 seconds).</para>
    /// <para>To achieve this async lazy loading and caching of data calculated in a background thread (periodically) is
    /// recommended.
    /// Please notice security and performance consideratio by doing so.</para>
    /// </remarks>
    public override string CustomCommandWithResponse(string command, string parameter)
    {
      return interopParent.CustomCommandWithResponse(Hwid, command, parameter);
    }
  }
}
