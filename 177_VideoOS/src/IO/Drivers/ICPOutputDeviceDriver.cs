using System;
using System.Diagnostics;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Rule;
using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.ICPDriver.Proxies.Recorder;
using IOState = VideoOS.Common.Integration.Drivers.IOState;
using System.Threading.Tasks;
using System.Threading;

namespace VideoOS.IO.Drivers
{
	/// <summary>
	/// Output relay that fires through the recorder command service and raises activated,
	/// deactivated and state-changed events.
	/// </summary>
	public class ICPOutputDeviceDriver : OutputDevice
	{
        private IOState _ioState;
        internal Guid ICPDeviceId { get; private set; }

        private readonly RecorderCommandServiceWrapper _recorderCommandServiceWrapper;

        #region Lifetime managment
		public ICPOutputDeviceDriver(System.Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
			:base (deviceId, parent, deviceDefinition, settingsXml, tag)
		{
			// The settings must hold a parseable DeviceID GUID, or construction throws.
			ICPDeviceId = new Guid(Settings.Get(Definition.Hwid.Text, "DeviceID"));
			_recorderCommandServiceWrapper = new RecorderCommandServiceWrapper(ParentHardware);
		}

		#endregion

		#region IO device implementation
		/// <summary>
		/// True if the device supports being triggered
		/// </summary>
		public override bool TriggerSupported
		{
			get
			{
                return (Definition.Base.outputsettings != null && Definition.Base.outputsettings.triggersupported);
			}
		}

		/// <summary>
		/// True if the device supports the state being set via SetState
		/// </summary>
		public override bool SetStateSupported
		{
			get
			{
                return (Definition.Base.outputsettings != null && Definition.Base.outputsettings.setstatesupported);
			}
		}

		/// <summary>
		/// Returns the current active state of the device
		/// </summary>
		public override IOState State
		{
			[DebuggerStepThrough]
			get
			{
                return _ioState;
			}
		}

	    private ICPHardwareDriver ParentHardware
	    {
	        get { return (ICPHardwareDriver)Parent; }
	    }

	    /// <summary>
		/// Trigger the device if supported by using a default duration
		/// </summary>
		public override void Trigger()
		{
			if (!this.TriggerSupported)
				throw new NotSupportedException("The output device does not support being triggered");

		    // Used when the trigger time capability is absent or its setting does not convert.
		    long triggertime = 1000; // default to 1 second

		    CapabilityDefinition outputTriggerTimeCap = Definition.Capabilities.FindByTypeReferenceId(TypeReferenceIds.OutputTriggerTime);
            if (outputTriggerTimeCap != null)
            {
                try
                {
                    triggertime = Convert.ToInt64(Settings.Get(Definition.Hwid.Text, outputTriggerTimeCap.Name), CultureInfo.InvariantCulture);
                }
                catch (OutOfMemoryException) { throw; }
                catch (Exception) { }
            }
		    Trigger(triggertime);
		}

		/// <summary>
		/// Trigger the device - if supported - for the specfied time
		/// </summary>
		/// <param name="duration">The duration in milliseconds to trigger for</param>
		public override void Trigger(long duration)
		{
		    if (!this.TriggerSupported)
				throw new NotSupportedException("The output device does not support being triggered");

		    // Ignored while already Active, so overlapping triggers do not stack.
		    if (_ioState == IOState.Inactive || _ioState == IOState.Changing)
		        Task.Factory.StartNew(() => TriggerCallBack(duration), TaskCreationOptions.LongRunning);
		}

        private void TriggerCallBack(long triggertime)
        {
            try
            {
                Int32 triggerIntValue;
                // Thread.Sleep takes an int, so the duration is clamped to 0 to Int32.MaxValue ms;
                // 5000000000 becomes 2147483647 and -5 becomes 0.
                if (triggertime > Int32.MaxValue)
                    triggerIntValue = Int32.MaxValue;
                else if (triggertime < 0)
                    triggerIntValue = 0;
                else
                    triggerIntValue = Convert.ToInt32(triggertime);

                _recorderCommandServiceWrapper.OutputTrigger(ICPDeviceId, triggerIntValue);
                var oldstate = _ioState;
                // Set only after the command call returns; if the call throws, state and events
                // stay unchanged.
                _ioState = IOState.Active;
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.OutputActivatedEventID));
                // The changed event fires only on a real transition, while activated fires every
                // time.
                if (_ioState != oldstate)
                {
                    // Raise state_changed event
                    EventMetaDataCollection eventMetaDataCollection = new EventMetaDataCollection();
                    eventMetaDataCollection.SetMetadataAsBool(WellKnownMetaDataNames.OutputState, _ioState == IOState.Active);
                    OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.OutputChangedEventID, false, null, eventMetaDataCollection));
                }
                // The relay is considered active for the sleep, then marked Inactive.
                Thread.Sleep(triggerIntValue);
                oldstate = _ioState;
                _ioState = IOState.Inactive;
                OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.OutputDeactivatedEventID));
                if (_ioState != oldstate)
                {
                    // Raise state_changed event
                    EventMetaDataCollection eventMetaDataCollection = new EventMetaDataCollection();
                    eventMetaDataCollection.SetMetadataAsBool(WellKnownMetaDataNames.OutputState, _ioState == IOState.Active);
                    OnDeviceDriverEvent(this, new DriverEventArgs(Id, DriverEventDefinitions.OutputChangedEventID, false, null, eventMetaDataCollection));
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
            }
        }
		/// <summary>
		/// Executes a specific custom command on the device
		/// The method provides an interface for custom control of the device that applies to a specific device but is not a general IO command. 
        /// If the command takes some time to run you also have to parse the result. If the device supports the command then it has to return a non null result.
		/// </summary>
		/// <exception cref="NotSupportedException">If the device does not support the command then this exception has to be thrown</exception>
		/// <param name="command">The command to execute</param>
		/// <param name="parameter">A command specific parameter</param>
		/// <returns>The result of the command</returns>
		public override string CustomCommandWithResponse(string command, string parameter)
		{
			throw new NotSupportedException("Device does not support this command.");
		}
		#endregion

	}
}
