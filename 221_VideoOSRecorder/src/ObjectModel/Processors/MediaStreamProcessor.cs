/*
 * Keeps one Pipeline per configured stream of a device, keyed by stream reference id, and decides
 * which of those pipelines have a running feed. Configure runs under syncObj. It stops the fps
 * timer, drops the cached adaptive stream list, sets up plugins, rebuilds pipelines whose stream
 * settings or device-level flags changed, and then rearms the timer. Live consumers reach
 * pipelines through MediaFeedHandlers, and a change in their registrations starts or stops the
 * matching pipeline, but only after StartFeed has set feedStarted. Pipeline media and overflow
 * events, plugin events and the device's combined stream state are raised again as this object's
 * own events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Vms.Utilities.Diagnostics;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Plugins;
using VideoOS.Common.Media;
using VideoOS.IO.Drivers;
using Codec = VideoOS.Common.Integration.Media.Codec;

namespace VideoOS.Recorder.ObjectModel.Processors
{
	internal class MediaStreamProcessor : IMediaStreamProcessor, IPrivateDeviceUpdater, IDisposable
	{
		/// <summary>
		/// Setting type ids tried in this order by GetCameraConfiguredStreamInfo; the first one
		/// whose value parses to a positive width and height decides the stream size.
		/// </summary>
		private static readonly Guid[] resolutionTypeIds = { TypeReferenceIds.Resolution, TypeReferenceIds.Resolution2,
											   TypeReferenceIds.ResolutionInt, TypeReferenceIds.ResolutionMJPEG,
											   TypeReferenceIds.ResolutionMpeg, TypeReferenceIds.ResolutionMultiStream,
											   TypeReferenceIds.ResolutionPattern, TypeReferenceIds.ResolutionSecondStream,
											   TypeReferenceIds.JpegResolution, TypeReferenceIds.H264ModelResolution,
											   TypeReferenceIds.MaxResolution };

		private Device _device;
		private IMediaStreamDevice _mediaStreamDevice;
		/// <summary>
		/// Keyed by StreamReferenceId. It is changed only by AddPipeline and RemovePipeline, which
		/// run inside Configure's lock on syncObj.
		/// </summary>
		private readonly Dictionary<Guid, Pipeline> pipelines = new Dictionary<Guid, Pipeline>();
		/// <summary>
		/// Holds a stream-specific handler only for streams with LiveFeed set. The default handler
		/// is kept apart and is reached through Guid.Empty in GetMediaFeedHandler.
		/// </summary>
		private readonly Dictionary<Guid, MediaFeedHandler> liveFeedHandlers = new Dictionary<Guid, MediaFeedHandler>();
		/// <summary>
		/// Locked on itself in ConfigurePlugins and read under syncObj elsewhere; pipelines
		/// configured with Plugins receive this dictionary through PluginsAdd.
		/// </summary>
		private readonly Dictionary<Guid, PluginEntry> plugins = new Dictionary<Guid, PluginEntry>();
		/// <summary>
		/// Created once in the constructor and kept across reconfigurations; AddPipeline attaches
		/// it to whichever pipeline is marked LiveDefault.
		/// </summary>
		private MediaFeedHandler defaultLiveFeedHandler;
		/// <summary>
		/// Guid.Empty until a LiveDefault pipeline is added, and not reset when that pipeline is
		/// removed; every lookup uses TryGetValue, so a stale id simply finds nothing.
		/// </summary>
		private Guid defaultStreamRefId;
		/// <summary>
		/// Same rules as defaultStreamRefId, set by the pipeline added with Record; it selects the
		/// pipeline whose state drives the recording fps counter.
		/// </summary>
		private Guid recordStreamRefId;

		private MediaDbGopConsumer mediaDbGopConsumer;
		/// <summary>
		/// Set by StartFeed and cleared by StopFeed; while false, neither AddPipeline nor
		/// registration changes start any pipeline.
		/// </summary>
		private bool feedStarted;

		/// <summary>
		/// Last state reported through CombinedStreamStateEvent; starting at Stopped means the
		/// first different combined state raises the event.
		/// </summary>
		private StreamState currentCombinedStreamState;

		private readonly object syncObj = new object();
		/// <summary>
		/// Compared in Configure with the new device row; a change in name, recording flag or
		/// motion flag rebuilds every existing pipeline.
		/// </summary>
		private string savedDeviceName;
		/// <summary>
		/// Also read by Check4LivefeedToRun, so the recording flag only affects which feeds run
		/// after Configure has stored it.
		/// </summary>
		private bool savedRecordingEnabled;
		private bool savedMotionEnabled;

		private Timer fpsUpdateTimer;
		private PerformanceCounterHelper liveFpsPercentCounter;
		private PerformanceCounterHelper recordingFpsPerc;

		/// <summary>
		/// Cached adaptive stream list; null means the next GetAdaptiveMediaStreamInfo rebuilds it
		/// from settings.
		/// </summary>
		private volatile MediaStreamInfo[] savedAdaptiveStreamInfo;

		public event EventHandler<MediaReceivedEventArgs> MediaReceivedEvent;
		public event EventHandler<PipelinePluginEventArgs> PluginEvent;
		public event EventHandler<PipelinePluginEventArgs> PluginDisabled;
		public event EventHandler<EventArgs> CombinedStreamStateEvent;
		public event EventHandler<OverflowEventArgs> CombinedOverflowStateEvent;
		public event EventHandler<DriverEventArgs> SimulatedDriverEvent;
		/// <summary>
		/// Starts from the device hwid's type and index with 0 as the third part, and is replaced
		/// by the Hwid of a recording stream when its pipeline is added.
		/// </summary>
		public StreamHwid RecordingStreamHwid { get; private set; }

		/// <summary>
		/// Guarded by overflowStateSyncObj rather than syncObj, so overflow events coming from
		/// pipeline threads never wait on the configuration lock.
		/// </summary>
		private bool lastCombinedOverflowState;
		private readonly object overflowStateSyncObj = new object();
		/// <summary>
		/// Array copy replaced after every add or remove, so CheckAndSendCombinedOverflowState can
		/// enumerate pipelines without holding syncObj.
		/// </summary>
		private volatile Pipeline[] pipelinesSnapshot = new Pipeline[0];
		/// <summary>
		/// Zero means no frame timestamp has been set yet.
		/// </summary>
		private long lastFrameTimeStampTicks;

		/// <summary>
		/// The cast throws if the device's InternalDevice is not an IMediaStreamDevice. The timer
		/// is created without a due time and does not fire until Configure arms it.
		/// </summary>
		public MediaStreamProcessor(Device device, MediaDbGopConsumer mediaDbGopConsumer)
		{
			this._device = device;
			this._mediaStreamDevice = (IMediaStreamDevice)device.InternalDevice;
			this.defaultLiveFeedHandler = new MediaFeedHandler(this._device.Id, Guid.Empty);
			this.defaultLiveFeedHandler.RegistrationChanged += LiveFeedHandler_RegistrationChanged;
			this.mediaDbGopConsumer = mediaDbGopConsumer;
			this._mediaStreamDevice.StreamStateEvent += mediaStreamDevice_StreamStateEvent;
			this.currentCombinedStreamState = StreamState.Stopped;
			this.lastCombinedOverflowState = false;
			this.lastFrameTimeStampTicks = 0;
			this.fpsUpdateTimer = new Timer(PeriodicLiveFpsUpdateCallback);
			this.RecordingStreamHwid = new StreamHwid(device.DeviceHwid.Type, device.DeviceHwid.Index, 0);
			this.savedDeviceName = device.Name;
			this.savedRecordingEnabled = false;
			this.savedMotionEnabled = false;
		}

		/// <summary>
		/// Ascending comparer on width, with ties ordered by height; e.g. 1280x720 sorts before
		/// 1280x960, which sorts before 1920x1080.
		/// </summary>
		private static int CompareWidthThenHeight(MediaStreamInfo msi1, MediaStreamInfo msi2)
		{
			int hcompare = msi1.VideoFrameInfo.Width.CompareTo(msi2.VideoFrameInfo.Width);
			if (hcompare == 0)
				return msi1.VideoFrameInfo.Height.CompareTo(msi2.VideoFrameInfo.Height);
			return hcompare;
		}

		/// <summary>
		/// Ascending comparer on height, with ties ordered by width; FindBestAdaptiveStream uses it
		/// when the requested size is landscape or square.
		/// </summary>
		private static int CompareHeightThenWidth(MediaStreamInfo msi1, MediaStreamInfo msi2)
		{
			int hcompare = msi1.VideoFrameInfo.Height.CompareTo(msi2.VideoFrameInfo.Height);
			if (hcompare == 0)
				return msi1.VideoFrameInfo.Width.CompareTo(msi2.VideoFrameInfo.Width);
			return hcompare;
		}

		/// <summary>
		/// Returns the stream id whose feed handler best fits the request, or Guid.Empty when fewer
		/// than two streams are known or the pick is the live default stream. GetMediaFeedHandler
		/// maps Guid.Empty to the default handler. The input array is copied before sorting, so the
		/// cached array keeps its order.
		/// </summary>
		internal static Guid FindBestAdaptiveStream(AdaptiveStreaming adaptiveStreaming, MediaStreamInfo[] msi)
		{
			Guid adaptiveMediaFeedHandler = Guid.Empty;
			MediaStreamInfo adaptiveStreamInfo = null;
			if (msi.Length > 1)
			{
				List<MediaStreamInfo> livestreams = new List<MediaStreamInfo>(msi);
				switch (adaptiveStreaming.AdaptiveStreamingType)
				{
					// Picks the largest stream along the requested orientation's short side:
					// sorted ascending, so Last is the tallest for landscape requests and the
					// widest for portrait ones.
					case AdaptiveStreamingType.MaxResolution:
						if (adaptiveStreaming.Size.Width >= adaptiveStreaming.Size.Height)
							livestreams.Sort(CompareHeightThenWidth); // Lowest First
						else
							livestreams.Sort(CompareWidthThenHeight); // Lowest First
						adaptiveStreamInfo = livestreams.Last();
						break;
					case AdaptiveStreamingType.Resolution:
						if (adaptiveStreaming.Size.Width >= adaptiveStreaming.Size.Height)
						{
							livestreams.Sort(CompareHeightThenWidth); // Lowest First

							// For a 1280x720 request with streams 640x480, 1280x720 and 1920x1080,
							// sorting by height keeps 1280x720 and 1920x1080 as tall enough.
							List<MediaStreamInfo> bigger = livestreams.Where(m => m.VideoFrameInfo.Height >= adaptiveStreaming.Size.Height).ToList();
							// No stream reaches the requested height, e.g. 1920x1200 against at
							// most 1920x1080, so the tallest available stream is used.
							if (bigger.Count == 0)
							{
								adaptiveStreamInfo = livestreams.Last();
								break;
							}
							// Among streams with the smallest qualifying height, the first one
							// whose width also reaches the request wins. With 960x720 and 1280x720
							// and a 1100x700 request, 1280x720 is picked. If none is wide enough,
							// the first stream of that height is used.
							adaptiveStreamInfo =
								bigger.FirstOrDefault(
									m =>
									m.VideoFrameInfo.Height == bigger.FirstOrDefault().VideoFrameInfo.Height &&
									m.VideoFrameInfo.Width >= adaptiveStreaming.Size.Width);
							if (adaptiveStreamInfo == null)
								adaptiveStreamInfo = bigger.FirstOrDefault();
						}
						else
						{
							// Portrait requests mirror the landscape branch with width and height
							// swapped.
							livestreams.Sort(CompareWidthThenHeight); // Lowest First

							List<MediaStreamInfo> bigger = livestreams.Where(m => m.VideoFrameInfo.Width >= adaptiveStreaming.Size.Width)
																   .ToList();
							if (bigger.Count == 0)
							{
								adaptiveStreamInfo = livestreams.Last();
								break;
							}
							adaptiveStreamInfo =
								bigger.FirstOrDefault(
									m =>
									m.VideoFrameInfo.Width == bigger.FirstOrDefault().VideoFrameInfo.Width &&
									m.VideoFrameInfo.Height >= adaptiveStreaming.Size.Height);
							if (adaptiveStreamInfo == null)
								adaptiveStreamInfo = bigger.FirstOrDefault();
						}
						break;
					default:
						// Single throws unless exactly one entry is marked LiveStreamDefault.
						adaptiveStreamInfo = livestreams.Single(m => m.LiveStreamDefault);
						break;
				}
			}

			// A stream marked LiveStreamDefault maps to Guid.Empty so that callers get
			// defaultLiveFeedHandler rather than the stream-specific handler.
			if (adaptiveStreamInfo != null)
				adaptiveMediaFeedHandler = adaptiveStreamInfo.LiveStreamDefault ? Guid.Empty : adaptiveStreamInfo.Id;
			return adaptiveMediaFeedHandler;
		}

		/// <summary>
		/// Double-checked read: Interlocked.Exchange with the field's own value acts as a fenced
		/// read. The settings are parsed before the lock is taken. An empty result is cached as
		/// well, so it is kept until ClearSavedAdaptiveStreamInfo runs.
		/// </summary>
		private MediaStreamInfo[] GetAdaptiveMediaStreamInfo()
		{
			MediaStreamInfo[] msi = Interlocked.Exchange(ref savedAdaptiveStreamInfo, savedAdaptiveStreamInfo);
			if (msi != null)
				return msi;
			DriverSettings settings = new DriverSettings(this._device.SettingsAsXml);
			lock (syncObj)
			{
				msi = Interlocked.Exchange(ref savedAdaptiveStreamInfo, savedAdaptiveStreamInfo);
				if (msi != null)
					return msi;
				List<MediaStreamInfo> resolutions = new List<MediaStreamInfo>();
				using (var simpleVideoAnalysis = MediaProcessingFactory.Instance.CreateSimpleVideoAnalysis())
				{
					foreach (Pipeline pipeline in this.pipelines.Values)
					{
						// Only live streams take part, and only those with a parseable configured
						// resolution are added.
						if (pipeline.StreamInfo.LiveFeed)
						{
							MediaStreamInfo streamInfo = GetCameraConfiguredStreamInfo(pipeline, settings);

							if (streamInfo != null)
							{
								resolutions.Add(streamInfo);
							}
						}
					}
				}
				msi = resolutions.ToArray();
				Interlocked.Exchange(ref savedAdaptiveStreamInfo, msi);
			}
			return msi;
		}

		/// <summary>
		/// Builds stream info carrying only the configured size, or returns null when no resolution
		/// entry for the stream's hwid parses. For example, "1920x1080" splits on 'x' into width
		/// 1920 and height 1080. "1920x" gives one part and is skipped, and a non-numeric width
		/// resets to -1 so that the loop goes on to the next type id.
		/// </summary>
		private static MediaStreamInfo GetCameraConfiguredStreamInfo(Pipeline pipeline, DriverSettings settings)
		{
			string resolution = string.Empty;
			int width = -1;
			int height = -1;
			// Find the resolution configured for this camera.
			foreach (Guid resolutionTypeId in resolutionTypeIds)
			{
				SettingEntry resolutionEntry = settings.GetSettingEntryByTypeId(pipeline.StreamHwid.Text, resolutionTypeId.ToString());
				if (resolutionEntry != null && !string.IsNullOrEmpty(resolutionEntry.Value))
				{
					resolution = resolutionEntry.Value;
					string[] resolutions = resolution.Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);
					if (resolutions.Length == 2)
					{
						if (!int.TryParse(resolutions[0], out width))
							width = -1;
						if (width > 0)
						{
							if (!int.TryParse(resolutions[1], out height))
								height = 0;

							if (height > 0)
								break;
						}
					}
				}
			}
			// Both values are positive only when the loop broke on a fully parsed entry, so width
			// and height always come from the same setting.
			if (width > 0 && height > 0)
			{
				MediaStreamInfo msi = new MediaStreamInfo();
				msi.Id = pipeline.StreamInfo.StreamReferenceId;
				msi.FPSRequested = -1;
				msi.StreamHwid = pipeline.StreamHwid;
				msi.Name = pipeline.StreamName;
				msi.PipelineStatisticsData = null;
				msi.VideoFrameInfo = new VideoFrameInfo(Codec.Unknown, width, height, 0, false);
				msi.LiveStream = pipeline.StreamInfo.LiveFeed;
				msi.LiveStreamDefault = pipeline.StreamInfo.LiveDefault;
				msi.LiveStreamRunAlways = pipeline.StreamInfo.LiveRunAlways;
				msi.RecordingStream = pipeline.StreamInfo.Record;
				return msi;
			}
			return null;
		}

		/// <summary>
		/// The next GetAdaptiveMediaStreamInfo call rebuilds the list from the current settings and
		/// pipelines.
		/// </summary>
		public void ClearSavedAdaptiveStreamInfo()
		{
			lock (syncObj)
			{
				Interlocked.Exchange(ref savedAdaptiveStreamInfo, null);
			}
		}

		/// <summary>
		/// Everything except the combined state checks runs under syncObj. The timer is halted
		/// first and rearmed to fire at once only for enabled devices, so a disabled device stops
		/// updating its fps counters. The state checks run after the lock is released because they
		/// raise events.
		/// </summary>
		public void Configure(DeviceUpdateInfo deviceInfo, PrivacyMaskConfiguration activePrivacyMask)
		{
			bool deviceConfigurationChanged = false;
			lock (syncObj)
			{
				fpsUpdateTimer.Change(-1, -1);

				ClearSavedAdaptiveStreamInfo();

				ConfigurePlugins(deviceInfo, activePrivacyMask);

				// Find Streams
				string streamsDef = deviceInfo.DeviceRow.Streams;
				StreamsConfiguration streamsConfig = new StreamsConfiguration();
				streamsConfig.LoadXml(streamsDef);
				// With no streams stored on the device row, the default stream XML built from the
				// device definition and settings is used.
				if (streamsConfig.Count == 0)
				{
					streamsDef = VideoOS.Common.Integration.Configuration.Device.GetDefaultStreamXml4NewDevice(this._device.GetDeviceDefinition(), this._device.SettingsAsXml);
					streamsConfig.LoadXml(streamsDef);
				}

				// Ordinal comparison, so a change in letter case alone also counts as a rename.
				bool deviceNameChanged = !string.Equals(this.savedDeviceName, deviceInfo.DeviceRow.Name, StringComparison.Ordinal);
				this.savedDeviceName = deviceInfo.DeviceRow.Name;

				bool recordingEnabledChanged = this.savedRecordingEnabled != deviceInfo.RecordingStorageDeviceRow.recording_enabled;
				this.savedRecordingEnabled = deviceInfo.RecordingStorageDeviceRow.recording_enabled;

				bool motionEnabled = false;
				// SingleOrDefault throws if more than one plugin entry carries the motion plugin
				// id; without one, motion counts as disabled.
				var motionPlugin =
					deviceInfo.PluginInfo.SingleOrDefault(pi => pi.PluginId == WellKnownPluginIds.MotionPluginId);
				if (motionPlugin != null)
				{
					motionEnabled = motionPlugin.PluginRow.Enabled;
				}
				bool motionEnabledChanged = this.savedMotionEnabled != motionEnabled;
				this.savedMotionEnabled = motionEnabled;

				// Only counters that already exist are renamed; counters created below take the
				// new saved name directly.
				if (deviceNameChanged)
				{
					this.liveFpsPercentCounter?.UpdateInstanceName(this.savedDeviceName);
					this.recordingFpsPerc?.UpdateInstanceName(this.savedDeviceName);
				}

				deviceConfigurationChanged = ConfigurePipelines(
						streamsConfig,
						deviceNameChanged,
						recordingEnabledChanged,
						motionEnabledChanged);

				if (this._device.Enabled)
				{
					// Counters are created lazily, once, and live until Dispose.
					if (this.liveFpsPercentCounter == null)
					{
						this.liveFpsPercentCounter = DriverPerformance.CreateFpsPercentCounter(
							this.savedDeviceName, this._device.Id);
					}
					if (this.recordingFpsPerc == null)
					{
						this.recordingFpsPerc = RecorderDevicePerformance.CreateRecordingFpsPercentageCounter(
							this.savedDeviceName, this._device.Id);
					}
					// Fires once at once; the callback then reschedules itself about every second.
					this.fpsUpdateTimer.Change(TimeSpan.Zero, System.Threading.Timeout.InfiniteTimeSpan);
				}
			}
			// True only when existing pipelines were removed; adding new streams alone raises no
			// state check.
			if (deviceConfigurationChanged)
			{
				CheckAndSendCombinedStreamState();
				CheckAndSendCombinedOverflowState();
			}
		}

		/// <returns>Will return true if configuration of media streams will require that the device be restarted</returns>
		private bool ConfigurePipelines(
			StreamsConfiguration streamsConfiguration,
			bool deviceNameChanged,
			bool recordingChanged,
			bool motionChanged)
		{
			// Ids are collected first because RemovePipeline changes the dictionary, which must
			// not change while it is being enumerated. Removed ids are then missing, so the add
			// loop recreates changed streams with their new StreamInfo.
			List<Guid> deviceConfigurationChanged = new List<Guid>();
			foreach (var p in pipelines.Values)
			{
				StreamInfo oldStreamInfo = p.StreamInfo;
				StreamInfo newStreamInfo;
				if (streamsConfiguration.TryGetByReferenceId(oldStreamInfo.StreamReferenceId, out newStreamInfo))
				{
					// Any change in name, recording or motion flag rebuilds every pipeline,
					// because Check4LivefeedToRun and the fps counters depend on those values.
					if (deviceNameChanged | recordingChanged | motionChanged ||
						oldStreamInfo.LiveFeed != newStreamInfo.LiveFeed ||
						oldStreamInfo.LiveDefault != newStreamInfo.LiveDefault ||
						oldStreamInfo.LiveRunAlways != newStreamInfo.LiveRunAlways ||
						oldStreamInfo.Plugins != newStreamInfo.Plugins ||
						oldStreamInfo.Record != newStreamInfo.Record ||
						oldStreamInfo.Hwid != newStreamInfo.Hwid ||
						oldStreamInfo.Name != newStreamInfo.Name)
					{
						deviceConfigurationChanged.Add(oldStreamInfo.StreamReferenceId);
					}
				}
				else
				{
					// Streams no longer in the configuration are removed and not re-added.
					deviceConfigurationChanged.Add(oldStreamInfo.StreamReferenceId);
				}
			}

			foreach (Guid id in deviceConfigurationChanged)
			{
				RemovePipeline(id);
			}

			// add new pipelines
			foreach (StreamInfo si in streamsConfiguration)
			{
				if (!pipelines.ContainsKey(si.StreamReferenceId))
				{
					if (si.Record)
					{
						// If several streams have Record set, the last one added decides
						// RecordingStreamHwid.
						RecordingStreamHwid = si.Hwid;
					}

					AddPipeline(si);
				}
			}
			return deviceConfigurationChanged.Any();
		}
		/// <summary>
		/// Interlocked.Read keeps the 64-bit read atomic on 32-bit processes. The result is always
		/// of Utc kind, whatever kind was passed to SetLastFrameTimestamp, and storing
		/// DateTime.MinValue reads back as not set.
		/// </summary>
		public bool GetLastFrameTimestamp(out DateTime timeStamp)
		{
			var ticks = Interlocked.Read(ref lastFrameTimeStampTicks);
			if (ticks == 0)
			{
				timeStamp = DateTime.MinValue;
				return false;
			}
			timeStamp = new DateTime(ticks, DateTimeKind.Utc);
			return true;
		}
		public void SetLastFrameTimestamp(DateTime timeStamp)
		{
			var ticks = timeStamp.Ticks;
			Interlocked.Exchange(ref lastFrameTimeStampTicks, ticks);
		}
		/// <summary>
		/// Guid.Empty returns the default handler without locking, since that field is set once in
		/// the constructor; an unknown id returns null.
		/// </summary>
		public MediaFeedHandler GetMediaFeedHandler(Guid streamRefId)
		{
			MediaFeedHandler livefeed = null;
			if (streamRefId == Guid.Empty)
				livefeed = defaultLiveFeedHandler;
			else
			{
				lock (syncObj)
				{
					liveFeedHandlers.TryGetValue(streamRefId, out livefeed);
				}
			}
			return livefeed;
		}

		/// <summary>
		/// Decides from the flags stored by the last Configure and from current consumer
		/// registrations whether a pipeline's feed should run; the statistics consumer is not
		/// considered.
		/// </summary>
		private bool Check4LivefeedToRun(Pipeline pipeline)
		{
			if (pipeline.StreamInfo.LiveRunAlways)
				return true;

			// Configured for Record with recording enabled (in any mode)
			if (pipeline.StreamInfo.Record && savedRecordingEnabled)
				return true;

			// Configured for Motion with Motion enabled
			if (pipeline.StreamInfo.Plugins && savedMotionEnabled)
				return true;

			// Started with Media events (in any mode)
			if(pipeline.LiveFeedConsumerDefault != null && pipeline.LiveFeedConsumerDefault.FindRegisteredEventCount() > 0)
				return true;

			// Started with Media events (in any mode)
			if(pipeline.LiveFeedConsumerSpecific != null && pipeline.LiveFeedConsumerSpecific.FindRegisteredEventCount() > 0)
				return true;

			return false;
		}

		/// <summary>
		/// Runs under syncObj from ConfigurePipelines. Both dictionary Add calls throw on a
		/// duplicate id, which the caller avoids by adding only absent ids. Every pipeline gets a
		/// statistics handler, which GetMediaStreamInfo reads for the last keyframe.
		/// </summary>
		private void AddPipeline(StreamInfo streamInfo)
		{
			Pipeline pipeline = new Pipeline(this._device, streamInfo);
			pipeline.MediaReceivedEvent += pipeline_MediaReceivedEvent;
			pipeline.OverflowEvent += pipeline_OverflowEvent;
			if (streamInfo.LiveDefault)
			{
				pipeline.LiveFeedConsumerDefault = defaultLiveFeedHandler;
				defaultStreamRefId = streamInfo.StreamReferenceId;
			}

			if (streamInfo.LiveFeed)
			{
				MediaFeedHandler liveFeedHandler = new MediaFeedHandler(this._device.Id, streamInfo.StreamReferenceId);
				pipeline.LiveFeedConsumerSpecific = liveFeedHandler;

				liveFeedHandlers.Add(streamInfo.StreamReferenceId, liveFeedHandler);
				liveFeedHandler.RegistrationChanged += LiveFeedHandler_RegistrationChanged;
			}

			MediaFeedHandler statisticsHandler = new MediaFeedHandler(this._device.Id, streamInfo.StreamReferenceId);
			pipeline.LiveFeedConsumerStatistics = statisticsHandler;

			if (streamInfo.Plugins)
			{
				pipeline.PluginsAdd(this.plugins);
			}

			if (streamInfo.Record)
			{
				pipeline.ConsumerSet(mediaDbGopConsumer);
				recordStreamRefId = streamInfo.StreamReferenceId;
			}

			pipelines.Add(streamInfo.StreamReferenceId, pipeline);
			// Refreshing the snapshot keeps overflow checks in step with the dictionary.
			pipelinesSnapshot = pipelines.Values.ToArray();

			// Before StartFeed the pipeline waits; StartFeed scans all pipelines later.
			if (feedStarted)
			{
				if (Check4LivefeedToRun(pipeline))
					pipeline.StartFeed();
			}
		}

		/// <summary>
		/// The indexer throws if the id is absent; callers only pass ids taken from the dictionary.
		/// The feed is stopped and awaited before consumers, plugins and the recording consumer are
		/// detached.
		/// </summary>
		private void RemovePipeline(Guid streamRefId)
		{
			Pipeline p = pipelines[streamRefId];
			if (p.FeedStarted)
			{
				p.StopFeed();
				p.WaitForFeedStopped();
			}
			p.LiveFeedConsumerDefault = null;
			p.LiveFeedConsumerSpecific = null;
			p.LiveFeedConsumerStatistics = null;

			p.PluginsClearAll();
			p.ConsumerClear();
			p.MediaReceivedEvent -= pipeline_MediaReceivedEvent;
			p.OverflowEvent -= pipeline_OverflowEvent;
			pipelines.Remove(streamRefId);
			pipelinesSnapshot = pipelines.Values.ToArray();
			if (!liveFeedHandlers.ContainsKey(streamRefId))
				return;
			MediaFeedHandler registeredConsumerLivefeed = liveFeedHandlers[streamRefId];
			liveFeedHandlers.Remove(streamRefId);
			// Unsubscribed before SignalStreamRemoved, so any RegistrationChanged it raises no
			// longer reaches this processor.
			registeredConsumerLivefeed.RegistrationChanged -= LiveFeedHandler_RegistrationChanged;
			registeredConsumerLivefeed.SignalStreamRemoved();
		}

		/// <summary>
		/// Called when a consumer registers with or leaves a handler. A change from the default
		/// handler carries Guid.Empty and maps to the default stream. Starting and stopping happen
		/// under syncObj, so they never overlap Configure or StartFeed and StopFeed.
		/// </summary>
		private void LiveFeedHandler_RegistrationChanged(object sender, MediaFeedRegistrationChangedEventArgs e)
		{
			lock (syncObj) // Avoid race conditions when starting and stopping pipelines
			{
				if (feedStarted)
				{
					Guid streamRefId = e.StreamRefId == Guid.Empty ? defaultStreamRefId : e.StreamRefId;
					Pipeline pipeline;
					if (pipelines.TryGetValue(streamRefId, out pipeline))
					{
						if (Check4LivefeedToRun(pipeline))
						{
							if (!pipeline.FeedStarted)
								pipeline.StartFeed();
						}
						else
						{
							if (pipeline.FeedStarted)
							{
								pipeline.StopFeed();
								pipeline.WaitForFeedStopped();
							}
						}
					}
				}
			}
		}

		public void StartFeed()
		{
			lock(syncObj)
			{
				// Set before the scan so registration changes arriving afterwards are also acted
				// on.
				feedStarted = true;
				foreach (var pipeline in pipelines.Values)
				{
					if (Check4LivefeedToRun(pipeline))
						pipeline.StartFeed();
				}
			}
		}

		/// <summary>
		/// Stops feeds without waiting; callers use WaitForFeedStopped for that.
		/// </summary>
		public void StopFeed()
		{
			lock(syncObj)
			{
				feedStarted = false;
				foreach (var pipeline in pipelines.Values)
				{
					if (pipeline.FeedStarted)
						pipeline.StopFeed();
				}
				// if any plugin is running, toggle plugin enable/disable to force RUNNING loop to exit
				foreach (var pattern in plugins.Values)
				{
					if (pattern.IsEnabled)
					{
						// Disabling a running plugin raises PluginDisabled; re-enabling right away
						// leaves its enabled state as before.
						SetPluginEnabled(pattern, false);
						SetPluginEnabled(pattern, true);
					}
				}
			}
		}

		/// <summary>
		/// Every second, for the default and recording streams, a pipeline that is not running or
		/// whose device does not expect a stable feed adds 100 to its counter. Delay example: if
		/// the callback took 30 ms, the next run is 970 ms later, and 0 if it took longer than a
		/// second.
		/// </summary>
		private void PeriodicLiveFpsUpdateCallback(object state)
		{
			var started = Stopwatch.StartNew();

			lock(syncObj)
			{
				// Simulate 100% FPS achieved. Those pipelines who are not online wont be updating the counter.
				if(defaultStreamRefId != Guid.Empty && pipelines.TryGetValue(defaultStreamRefId, out var p))
				{
					if (!p.FeedStarted || !_mediaStreamDevice.StableMediaFeedExpected)
						liveFpsPercentCounter?.IncrementBy(100);  // Setting to 100% only work first time, unless reset count
				}
				if(recordStreamRefId != Guid.Empty && pipelines.TryGetValue(recordStreamRefId, out p))
				{
					if (!p.FeedStarted || !_mediaStreamDevice.StableMediaFeedExpected)
						recordingFpsPerc?.IncrementBy(100);  // Setting to 100% only work first time, unless reset count
				}

				var delay = 1000 - started.ElapsedMilliseconds;
				// The null check covers a callback that runs after Dispose has cleared the timer.
				fpsUpdateTimer?.Change(delay > 0 ? delay : 0, -1);
			}
		}

		public void WaitForFeedStopped()
		{
			lock(syncObj)
			{ 
				foreach (var pipeline in pipelines.Values)
				{
					pipeline.WaitForFeedStopped();
				}
			}
		}

		/// <summary>
		/// Flushes only while feeds are started; otherwise nothing is flushed.
		/// </summary>
		public void FlushPipelines(bool waitForData)
		{
			lock(syncObj)
			{ 
				if (feedStarted)
				{
					foreach (var pipeline in pipelines.Values)
					{
						pipeline.FlushPipeline(waitForData);
					}
				}
			}
		}
		/// <summary>
		/// Returns an empty array unless feeds are started. For non-camera devices FPSRequested
		/// stays NaN and VideoFrameInfo stays null. The settings are parsed before the lock is
		/// taken.
		/// </summary>
		public MediaStreamInfo[] GetMediaStreamInfo()
		{
			List<MediaStreamInfo> stats = new List<MediaStreamInfo>();

			DriverSettings settings = null;
			if (_device.IsCamera)
			{
				settings = new DriverSettings(this._device.SettingsAsXml);
			}
			lock(syncObj)
			{ 
				if (feedStarted)
				{
					using (var simpleVideoAnalysis = MediaProcessingFactory.Instance.CreateSimpleVideoAnalysis())
					{
						foreach (Pipeline pipeline in this.pipelines.Values)
						{
							double fps = Double.NaN;
							VideoFrameInfo info = null;

							if (_device.IsCamera)
							{
								string fpsValue = settings.GetValueByTypeId(pipeline.StreamHwid.ToString(), TypeReferenceIds.Fps.ToString());
								if (string.IsNullOrEmpty(fpsValue)) // legacy media event drivers can not use stream setting id, entries created with device id and fps typeid
								{
									fpsValue = settings.GetValueByTypeId(_device.DeviceHwid.ToString(), TypeReferenceIds.Fps.ToString());
								}

								if (!string.IsNullOrEmpty(fpsValue))
								{
									// Invariant culture reads "12.5" as 12.5 on any locale; an
									// unparseable value leaves fps at 0, while no value at all
									// leaves NaN.
									Double.TryParse(fpsValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fps);
								}

								var frame = pipeline.LiveFeedConsumerStatistics.FindLastKeyframe();
								if (frame != null)
								{
									// The keyframe is analysed to get its size and then released
									// by ref back to the statistics handler.
									info = simpleVideoAnalysis.FindVideoFrameInfo(frame);
									pipeline.LiveFeedConsumerStatistics.ReleaseFrame(ref frame);
								}
							}
							MediaStreamInfo media = new MediaStreamInfo();
							media.Id = pipeline.StreamInfo.StreamReferenceId;
							media.FPSRequested = fps;
							media.StreamHwid = pipeline.StreamHwid;
							media.Name = pipeline.StreamName;
							media.PipelineStatisticsData = pipeline.GetPipelineStatisticsData();
							media.VideoFrameInfo = info;
							media.LiveStream = pipeline.StreamInfo.LiveFeed;
							media.LiveStreamDefault = pipeline.StreamInfo.LiveDefault;
							media.LiveStreamRunAlways = pipeline.StreamInfo.LiveRunAlways;
							media.RecordingStream = pipeline.StreamInfo.Record;
							stats.Add(media);
						}
					}
				}
			}
			return stats.ToArray();
		}

		/// <summary>
		/// Throws for non-camera devices. Otherwise the best stream is chosen from the cached
		/// configured resolutions, and the result can be null if that stream's handler no longer
		/// exists.
		/// </summary>
		public MediaFeedHandler GetAdaptiveMediaFeedHandler(AdaptiveStreaming adaptiveStreaming)
		{
			if (!_device.IsCamera)
				throw new InvalidOperationException("Method only supported for Camera");

			var streams = GetAdaptiveMediaStreamInfo();

			Guid adaptiveMediaFeedHandler = FindBestAdaptiveStream(adaptiveStreaming, streams);
			return GetMediaFeedHandler(adaptiveMediaFeedHandler);
		}

		/// <summary>
		/// Read without a lock; it changes only when a combined state check runs.
		/// </summary>
		public StreamState CurrentCombinedStreamState
		{
			get { return this.currentCombinedStreamState; }
		}

		/// <summary>
		/// The timer is halted before taking the lock, and then disposed under syncObj, so a
		/// callback already holding the lock finishes first. The counters' instances are removed as
		/// well.
		/// </summary>
		public void Dispose()
		{
			this.fpsUpdateTimer?.Change(-1, -1);
			lock (syncObj)
			{
				if (this.fpsUpdateTimer != null)
				{
					this.fpsUpdateTimer.Dispose();
					this.fpsUpdateTimer = null;
				}

				this.liveFpsPercentCounter?.RemoveInstanceAndDispose();
				this.liveFpsPercentCounter = null;

				this.recordingFpsPerc?.RemoveInstanceAndDispose();
				this.recordingFpsPerc = null;
			}
		}

		static private string ProcessPluginSettings(PluginUpdateInfo pluginUpdateInfo, PrivacyMaskConfiguration privacyMaskConfiguration, bool allowNvidiaDecoding)
		{
			return PluginSettingsEnhancer.EnhanceSettings(pluginUpdateInfo.PluginId, pluginUpdateInfo.PluginRow.Settings, pluginUpdateInfo.PluginRow.Enabled, privacyMaskConfiguration, allowNvidiaDecoding);
		}

		/// <summary>
		/// New plugins are created disabled and added once per id; if the factory returns null,
		/// that plugin is skipped. Settings and process order are applied under the entry's own
		/// lock, and the enabled state is applied last. Plugins missing from deviceInfo keep their
		/// current state.
		/// </summary>
		private void ConfigurePlugins(DeviceUpdateInfo deviceInfo, PrivacyMaskConfiguration activePrivacyMask)
		{
			var factory = Recorder.Instance.Engine.PluginFactory;
			lock (plugins)
			{
				foreach (PluginUpdateInfo pluginInfo in deviceInfo.PluginInfo)
				{
					if (!plugins.ContainsKey(pluginInfo.PluginId))
					{
						IPlugin obj = factory.CreateObject(pluginInfo.PluginId, this._device);
						if (obj != null)
						{
							obj.IsEnabled = false;
							PluginEntry pe = new PluginEntry(this._device.Id, pluginInfo.PluginId, obj);
							pe.PluginEvent += OnPipelinePluginEvent;
							plugins.Add(pe.PluginId, pe);
						}
					}
					PluginEntry pattern;
					if (plugins.TryGetValue(pluginInfo.PluginId, out pattern))
					{
						var settings = ProcessPluginSettings(pluginInfo, activePrivacyMask, Recorder.Instance.LicenseManager.IsFeatureLicensed("NvidiaVMD"));
						lock (pattern)
						{
							pattern.SetConfiguration(settings);
							pattern.ProcessOrder = pluginInfo.PluginRow.ProcessOrder;
						}
						SetPluginEnabled(pattern, pluginInfo.PluginRow.Enabled);
					}
				}

			}
		}

		/// <summary>
		/// PluginDisabled is raised only when a running plugin is being disabled, and only after
		/// the entry's lock is released.
		/// </summary>
		private void SetPluginEnabled(PluginEntry pluginEntry, bool enable)
		{
			bool triggerExitRunningLoop;
			lock (pluginEntry)
			{
				triggerExitRunningLoop = pluginEntry.IsRunning && !enable;
				if (enable)
					pluginEntry.Enable();
				else
				{
					pluginEntry.Disable();
				}
			} // Avoid locked while calling external event handler or Log may lock weak in reverse order
			if (triggerExitRunningLoop)
				OnPluginDisabled(pluginEntry, new PipelinePluginEventArgs(_device.Id, pluginEntry.PluginId));
		}

		/// <summary>
		/// Pausing a running plugin also raises PluginDisabled, outside the lock.
		/// </summary>
		private void SetPluginPaused(PluginEntry pluginEntry, bool pause)
		{
			bool triggerExitRunningLoop;
			lock (pluginEntry)
			{
				triggerExitRunningLoop = pluginEntry.IsRunning && pause;

				if (pause)
					pluginEntry.Pause();
				else
					pluginEntry.Resume();
			} // Avoid locked while calling external event handler
			if (triggerExitRunningLoop)
				OnPluginDisabled(pluginEntry, new PipelinePluginEventArgs(_device.Id, pluginEntry.PluginId));
		}

		/// <summary>
		/// Returns only the ids whose state actually changed; unknown ids and plugins already in
		/// the requested state are ignored.
		/// </summary>
		public Guid[] EnablePlugins(Guid[] pluginIds, bool enable)
		{
			lock (syncObj)
			{
				List<Guid> changes = new List<Guid>();
				// avoid starting and stopping pipelines while enabling several plugins
				foreach (Guid pluginId in pluginIds)
				{
					PluginEntry pattern;
					if (plugins.TryGetValue(pluginId, out pattern))
					{
						if (pattern.IsEnabled != enable)
						{
							SetPluginEnabled(pattern, enable);
							changes.Add(pattern.PluginId);
						}
					}
				}
				return changes.ToArray();
			}
		}

		/// <summary>
		/// Same rules as EnablePlugins, applied to the paused state.
		/// </summary>
		public Guid[] PausePlugins(Guid[] pluginIds, bool pause)
		{
			lock (syncObj)
			{
				List<Guid> changes = new List<Guid>();
				foreach (Guid pluginId in pluginIds)
				{
					PluginEntry pattern;
					if (plugins.TryGetValue(pluginId, out pattern))
					{
						if (pattern.IsPaused != pause)
						{
							SetPluginPaused(pattern, pause);
							changes.Add(pattern.PluginId);
						}
					}
				}
				return changes.ToArray();
			}
		}


		private void pipeline_MediaReceivedEvent(object sender, MediaReceivedEventArgs e)
		{
			OnMediaReceivedEvent(e);
		}

		protected virtual void OnMediaReceivedEvent(MediaReceivedEventArgs e)
		{
			EventHandler<MediaReceivedEventArgs> handler = MediaReceivedEvent;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnCombinedStreamStateEvent(EventArgs e)
		{
			EventHandler<EventArgs> handler = CombinedStreamStateEvent;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		protected virtual void OnCombinedOverflowStateEvent(bool overflow)
		{
			EventHandler<OverflowEventArgs> handler = CombinedOverflowStateEvent;
			if (handler != null)
			{
				handler(this, new OverflowEventArgs(null, overflow));
			}
		}

		protected virtual void OnSimulatedDriverEvent(Guid driverEventType)
		{
			EventHandler<DriverEventArgs> handler = SimulatedDriverEvent;
			if (handler != null)
			{
				handler(this, new DriverEventArgs(this._device.Id, driverEventType));
			}
		}

		/// <summary>
		/// Combines overflow as an OR over all pipelines and raises the event only on a transition,
		/// outside the lock. For example, one pipeline overflowing turns it true; it turns false
		/// only when all have cleared.
		/// </summary>
		private void CheckAndSendCombinedOverflowState()
		{
			bool overflow = false;
			bool changed = false;
			lock (overflowStateSyncObj)
			{
				foreach (Pipeline pipeline in pipelinesSnapshot)
				{
					overflow |= pipeline.Overflow;
				}
				if (overflow != lastCombinedOverflowState)
				{
					lastCombinedOverflowState = overflow;
					changed = true;
				}
			}
			if (changed)
				OnCombinedOverflowStateEvent(overflow);
		}

		/// <summary>
		/// Every pipeline overflow event also raises a simulated set or clear driver event, even
		/// when the combined state did not change.
		/// </summary>
		private void pipeline_OverflowEvent(object sender, OverflowEventArgs e)
		{
			CheckAndSendCombinedOverflowState();
			Guid driverEventType = e.Overflow ? DriverEventDefinitions.SetMediaOverflowModeEventID : DriverEventDefinitions.ClearMediaOverflowModeEventID;
			OnSimulatedDriverEvent(driverEventType);
		}

		private void mediaStreamDevice_StreamStateEvent(object sender, StreamEventArgs e)
		{
			switch (e.State)
			{
				case StreamState.Started:
					_device.LogInfo("Device communication established");
					break;
				case StreamState.Stopped:
					_device.LogInfo("Device communication stopped");
					break;
				// An error with an exception gets full exception logging only at debug level;
				// otherwise speakers and metadata devices log nothing.
				case StreamState.Error:
					if (e.Exception == null)
					{
						_device.LogWarning("Device communication error (Unspecified).");
					}
					else if (_device.IsLogDebugEnabled)
					{
						_device.LogException(e.Exception, "Device communication error");
					}
					else if (!_device.IsSpeaker && !_device.IsMetadata)
					{
						_device.LogWarning(string.Format(CultureInfo.InvariantCulture, "Device communication error ({0}). Error: {1}",
							e.Exception.GetType().Name, e.Exception.Message));
					}
					break;
			}
			CheckAndSendCombinedStreamState();
		}

		/// <summary>
		/// Not locked; it can be reached from device stream events and from Configure.
		/// </summary>
		private void CheckAndSendCombinedStreamState()
		{
			StreamState combinedState = _mediaStreamDevice.GetCombinedStreamState();
			if (combinedState != currentCombinedStreamState)
			{
				currentCombinedStreamState = combinedState;
				OnCombinedStreamStateEvent(new EventArgs());
			}
		}

		/// <summary>
		/// Swaps the driver device under syncObj, moving the stream state subscription from the old
		/// device to the new one before passing the reference to every pipeline.
		/// </summary>
		IDriverDevice IPrivateDeviceUpdater.InternalIDeviceReference
		{
			set
			{
				lock (syncObj)
				{
					_mediaStreamDevice.StreamStateEvent -= mediaStreamDevice_StreamStateEvent;
					_mediaStreamDevice = (IMediaStreamDevice)value;
					_mediaStreamDevice.StreamStateEvent += mediaStreamDevice_StreamStateEvent;
					foreach (Pipeline p in pipelines.Values)
					{
						((IPrivateDeviceUpdater)p).InternalIDeviceReference = value;
					}
				}
			}
		}

		protected virtual void OnPipelinePluginEvent(object sender, PipelinePluginEventArgs param)
		{
			EventHandler<PipelinePluginEventArgs> handler = PluginEvent;
			if (handler != null)
			{
				handler(this, param);
			}
		}

		protected virtual void OnPluginDisabled(object sender, PipelinePluginEventArgs param)
		{
			EventHandler<PipelinePluginEventArgs> handler = PluginDisabled;
			if (handler != null)
			{
				handler(this, param);
			}
		}
	}
}
