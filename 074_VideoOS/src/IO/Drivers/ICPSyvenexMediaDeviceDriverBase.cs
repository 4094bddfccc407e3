using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

using VideoOS.Platform.Primitives;
using VideoOS.Toolkit;
using NotSupportedException = System.NotSupportedException;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Drivers;

using VideoOS.ICPSyvenexDriver.Proxies.Recorder;

namespace VideoOS.IO.Drivers
{
	/// <summary>
	/// Programes a media device capable to capture a sequence of media data.
	/// </summary>
	public abstract class ICPSyvenexMediaDeviceDriverBase : MediaDeviceBase
	{
		#region private members

		private readonly Dictionary<StreamHwid, ICPSyvenexMediaStream> streamList;
		private RecorderCommandServiceWrapper _recorderCommandServiceWrapper;
		#endregion

		#region public properties

		/// <summary>
		/// The ID of this device defined by ICP Syvenex
		/// </summary>
		internal Guid ICPDeviceId { get; private set; }

		/// <summary>
		/// The hardware device that this media device bonds
		/// </summary>
		internal ICPSyvenexHardwareDriver ParentHardware
		{
			get
			{
				return (ICPSyvenexHardwareDriver)Parent;
			}
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Protected constructor.
		/// </summary>
		/// <param name="deviceId">The ID of this device the deivce driver is to be programes.</param>
		/// <param name="parent">The ID string of this device the deivce driver is to be programes.</param>
		/// <param name="deviceDefinition">The device definition tells what the device driver is about.</param>
		/// <param name="settingsXml">A string representing the current device driver settins. The data is encode as XML.</param>
		/// <param name="tag">Reserved for the future, not in use</param>
		protected ICPSyvenexMediaDeviceDriverBase(Guid deviceId, HardwareDriverBase parent, DeviceDefinition deviceDefinition, string settingsXml, string tag)
			: base(deviceId, parent, deviceDefinition, settingsXml, tag)
		{
			streamList = new Dictionary<StreamHwid, ICPSyvenexMediaStream>();

			// read settings xml to get ICP Devices ID
			ICPDeviceId = new Guid(DriverSettingsInternal.Get(DeviceDefinitionInternal.Hwid.Text, "DeviceID"));

			_recorderCommandServiceWrapper = new RecorderCommandServiceWrapper(ParentHardware);
		}
		#endregion

		/// <summary>
		/// Creates the live stream of one of the device's streams and keeps it among the device's
		/// streams.
		/// </summary>
		public override IMediaStream CreateStream(StreamHwid streamHwid, string deviceName, string streamName)
		{
			var stream = new ICPSyvenexMediaStream(this, streamHwid, deviceName, streamName);
			lock (streamList)
			{
				streamList[streamHwid] = stream;
			}
			return stream;
		}

		/// <inheritdoc />
		public override void ReleaseStream(StreamHwid streamHwid)
		{
			lock (streamList)
			{
				streamList.Remove(streamHwid);
			}
		}

		#region IDeviceDriver implementation
		/// <summary>
		/// Find a combined stream state by examining all program streams and return the combined state.
		/// </summary>
		/// <returns>Combined stream state</returns>
		public override StreamState GetCombinedStreamState()
		{
			// by default many devices will report single stream device (and that is what we do)
			StreamState streamState = StreamState.Stopped;

			lock (streamList)
			{
				if (streamList.Count > 0)
				{
					StreamState combinedState = StreamState.Stopped;
					foreach (ICPSyvenexMediaStream stream in streamList.Values)
					{
						StreamState currentState = stream.State;
						// Combination rule: any StartedUnlocked wins, then StartedLocked, and
						// Stopped only if all streams are stopped.
						switch (combinedState)
						{
							case StreamState.Stopped:
								combinedState = currentState;
								break;
							case StreamState.StartedLocked:
								if (currentState == StreamState.StartedUnlocked)
								{
									combinedState = currentState;
								}
								break;
							case StreamState.StartedUnlocked:
								//do nothing
								break;
							default:
								break;
						}
						streamState = combinedState;
					}
				}
			}
			return streamState;
		}
		#endregion

		#region IDeviceDriver - Edge implementation
		/// <summary>
		/// Return true to tell the client software that incremental edge storage writing is supported
		/// </summary>
		/// <returns>True if edge storage is supported</returns>
		public override bool EdgeStorageSupported()
		{
			return true;
		}

		/// <summary>
		/// Create an edge stream to write all media data collected from a device.
		/// </summary>
		/// <param name="deviceIndex">What go into attribute of the edge stream</param>
		/// <param name="streamIndex">What go into attribute of the edge stream</param>
		/// <returns></returns>
		public override IEdgeMediaStream CreateEdgeStream(int deviceIndex, int streamIndex)
		{
			Log.LogMethod(true);
			return new ICPSyvenexMediaEdgeStream(this);
		}
		#endregion

		#region private and intenral properties

		/// <summary>
		/// Internal property foward base.Settings so all heppen in here can be easier to manage sometimes
		/// </summary>
		internal Common.Integration.DriverSettings DriverSettingsInternal
		{
			[DebuggerStepThrough]
			get
			{
				return this.Settings;
			}
		}

		// forward private property Definition to internal
		internal DeviceDefinition DeviceDefinitionInternal
		{
			[DebuggerStepThrough]
			get
			{
				return this.Definition;
			}
		}
		#endregion

		#region internal (protected) methods

		/// <summary>
		/// Create ICP Syvenex IMediaSource to encapsolate all IC_xxx calls
		/// </summary>
		/// <typeparam name="T">Only IPlaybackSourceToolkit and IRTSPSourceToolkit are supported</typeparam>
		/// <param name="deviceType">Device type</param>
		/// <param name="serverUrl">Server HTTP URL</param>
		/// <param name="deviceId">Device ID of the device on the server</param>
		/// <param name="token">A token used for authetication</param>
		/// <returns>An instance of T</returns>
		internal T CreateImageServerToolkit<T>(string deviceType, string serverUrl, string deviceId, string token) where T : IToolkit
		{
			string deviceTypeString;
			// Any device type other than "Camera" is treated as audio.
			if (deviceType == "Camera")
			{
				deviceTypeString = "VIDEO";
			}
			else
			{
				deviceTypeString = "AUDIO";
			}

			// The token element's update_key 'istoken' is the key CheckTokenUpdate passes to
			// UpdateConfiguration; both must stay in sync. Values are inserted unescaped into the
			// XML.
			string config = String.Format(CultureInfo.InvariantCulture, @"<?xml version='1.0' encoding='utf-16'?><toolkit type='source'>  <provider>is</provider>  <config>    <media_type>{0}</media_type>    <server_uri>{1}</server_uri>    <device_id>{2}</device_id>    <authorization method='token'>       <token update_key='istoken'>{3}</token>    </authorization>  </config></toolkit>", deviceTypeString, serverUrl, deviceId, token);

			IToolkitFactory factory = ParentHardware.ToolkitFactory;
			IToolkit instance;
			lock (factory)
			{
				instance = factory.CreateInstance(config);
			}
			// A cast failure throws InvalidCastException if the config yields a toolkit of another
			// type than T.
			return (T)instance;
		}

		/// <summary>
		/// Create an instance of ICPMediaStorageReader
		/// </summary>
		/// <param name="mediaDataType">Media data to be retrieved from parent device</param>
		/// <returns>Browser instnace</returns>
		internal IDriverMediaStorageReader CreateMediaBrowser(Common.Integration.RequestMediaDataType[] mediaDataType)
		{
			Log.LogMethod(true);
			return new ICPSyvenexMediaBrowser(this, mediaDataType);
		}

		/// <summary>
		/// Get DriverSequenceEntry from ICP proxy. A DriverSequenceEntry representing a group of media data object.
		/// </summary>
		/// <param name="requestSequenceType">Recorded or motion</param>
		/// <param name="dateTime">The UTC time that the sequences are around</param>
		/// <param name="maxTimeBefore">The max time gap</param>
		/// <param name="maxCountBefore"></param>
		/// <param name="maxTimeAfter"></param>
		/// <param name="maxCountAfter"></param>
		/// <returns></returns>
		public DriverSequenceEntry[] GetSequences(DriverRequestSequenceType requestSequenceType, DateTime dateTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
		{
			Log.LogMethod(true);

			List<SequenceEntry> sequenceEntryList = new List<SequenceEntry>();

			// TimeSpan ticks are 100 ns, so dividing by 10 gives microseconds. Example: 1 s =
			// 10,000,000 ticks gives 1,000,000 µs.
			TimeDuration timeBefore = new TimeDuration() { MicroSeconds = maxTimeBefore.Ticks / 10 };
			TimeDuration temeAfter = new TimeDuration() { MicroSeconds = maxTimeAfter.Ticks / 10 };

			// Any sequence type other than Motion falls back to recorded data.
			Guid infoType = CommandApiIDs.TimeLineInformationTypeGuids.RecordedDataAvailable;
			switch (requestSequenceType)
			{
				case DriverRequestSequenceType.Recordings:
					infoType = CommandApiIDs.TimeLineInformationTypeGuids.RecordedDataAvailable;
					break;
				case DriverRequestSequenceType.Motion:
					infoType = CommandApiIDs.TimeLineInformationTypeGuids.ActivitiesDetected;
					break;
			}
            try
            {
				SequenceEntry[] sequences = _recorderCommandServiceWrapper.SequencesGetAroundWithSpan(this.ICPDeviceId, infoType, dateTime, timeBefore, maxCountBefore, temeAfter, maxCountAfter);
				if (sequences != null)
				{
					sequenceEntryList.AddRange(sequences);
				}
			}
			catch (ICPDriverException)
			{
				// we donot take execption to break
			}

			// The trailing LogMethod(false) only runs when no exception escapes the method.
			Log.LogMethod(false);

			return sequenceEntryList.Select(s => new DriverSequenceEntry(s.TimeBegin.ToUniversalTime(), s.TimeEnd.ToUniversalTime())).ToArray();

		}
		#endregion

		#region custom command - not in use
		/// <summary>
		/// Send a custom command to the device with a response
		/// </summary>
		/// <param name="command">Command to send</param>
		/// <param name="parameter">Any parameter needed for the command</param>
		/// <returns></returns>
		public override string CustomCommandWithResponse(string command, string parameter)
		{
			//not supported by default
			throw new NotSupportedException("Device does not support this command.");
		}
		#endregion
	}
}
