using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Linq;

using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.SDK.Export.Resources;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.SDK.Export
{
	/// <summary>
	/// AVI exporter
	/// </summary>
	public class AVIExporter : VideoOS.Platform.Data.IAVIExporter
	{
		private VideoOS.AVIExporterClient.AVIExportClient _avi;
		private bool _aviInUse;
		private bool _initializing;
		private bool _initLateUpdate;
		private bool _sequenceExport;
		private System.Drawing.Bitmap _overlayBitmap;
		private VideoOS.AVIExporterClient.VerticalOverlayPosition _verticalOverlayPosition;
		private VideoOS.AVIExporterClient.HorizontalOverlayPosition _horizontalOverlayPosition;
		private bool _ignoreAspect;
		private List<Item> _cameraList = new List<Item>();
		private List<Item> _audioList = new List<Item>();
		private string _startupError = string.Empty;
		private object _lock = new object();
		private Dictionary<System.Guid, LoginSettings> _tokenEventForRecorders = new Dictionary<System.Guid, LoginSettings>();
		private double _scaleFactor = 1.0;


		/// <summary>
		/// Defaults used when the caller sets nothing: Cinepak at 8 fps, mono 16-bit audio at 8000
		/// Hz, and auto-split at 536870912 bytes (512 MiB).
		/// </summary>
		public AVIExporter()
		{
			Codec = "Cinepak Codec by Radius";
			FrameRate = 8;
			Channels = 1;
			AudioSampleRate = 8000;
			AudioSampleDepth = 16;
			AutoSplitExportFile = true;
			MaxAVIFileSize = 536870912;
		}

		/// <summary>
		/// Initialize AVIExporter
		/// Must be called before any other methods
		/// </summary>
		public override void Init()
		{
			// The native wrapper must be initialized before any AVIExportClient is created,
			// including the one built inside CodecList.
			VideoOS.AVIExporterClient.ManagedWrapper.minitialize();
		}

		/// <summary>
		/// Terminate AVIExporter
		/// Must be called as last method on AVIExporter object
		/// </summary>
		public override void Close()
		{
			// Pairs with Init; any export should already be ended with EndExport, because it
			// disposes the client this shuts down.
			VideoOS.AVIExporterClient.ManagedWrapper.mterminate();
		}

		/// <summary>
		/// CameraList is the list of cameras/microphones that will be included in the AVI. 
		/// Provide a List&lt;Item&gt; object with Item's that have been obtained through BrowseForIdentifiedItems.
		/// </summary>
		public override List<Item> CameraList
		{
			get
			{
				return _cameraList;
			}
			set
			{
				// A null list is replaced by an empty one, so the Count checks in StartExport
				// never meet null.
				_cameraList = value == null ? new List<Item>() : value;
			}
		}

		/// <summary>
		/// AudioList is the list of cameras/microphones that will be included as audio in the AVI. 
		/// Provide a List&lt;Item&gt; object with Item's that have been obtained through PRIBEZO QueryMicrophonesForCameras.
		/// </summary>
		public override List<Item> AudioList
		{
			get
			{
				return _audioList;
			}
			set
			{
				_audioList = value == null ? new List<Item>() : value;
			}
		}

		/// <summary>
		/// Path is the directory that the AVI will be exported to.
		/// Note: Read/write access to the specified path is required for the user that started the Management Server
		/// </summary>
		public override string Path { get; set; }

		/// <summary>
		/// Filename is the filename (with .avi extension) that the AVI file will be given once created.
		/// </summary>
		public override string Filename { get; set; }

		/// <summary>
		/// Timestamp is used for indicating whether an AVI should have its timestamp included or not.
		/// </summary>
		public override bool Timestamp { get; set; }

		/// <summary>
		/// Codec is the string representation of the codec to use when creating the AVI.
		/// Standard codecs are "Cinepak Codec by Radius" or "Microsoft Video 1".
		/// </summary>
		public override string Codec { get; set; }

		/// <summary>
		/// Contains a list of the supported codecs on the machine. 
		/// </summary>
		public override string[] CodecList
		{
			get
			{
				try
				{
					// A short-lived client is used only to enumerate codecs for the current Width
					// and Height. It is disposed only on success; on an exception it is left for
					// finalization.
					var exporter = new VideoOS.AVIExporterClient.AVIExportClient();
					var codecs = exporter.GetPossibleVideoCodecs((uint) (Width), (uint) (Height));

					string[] codecList = new string[codecs.Length];
					for (int i = 0; i < codecs.Length; i++)
					{
						codecList[i] = codecs[i].Description;
					}
					exporter.Dispose();

					return codecList;
				}
				catch (Exception exe)
				{
					EnvironmentManager.Instance.Log(true, "AVIExporter.CodecList", "Exception from Codecs: " + exe.ToString());
					throw new DRARIVELException("CodecList issue, does all codec run in current execution mode (64 bit)?", exe);
				}
			}
		}

		/// <summary>
		/// The target framerate of the resulting AVI. 
		/// </summary>
		public override int FrameRate { get; set; }

		/// <summary>
		/// The Width (in pixels) for the resulting AVI.
		/// Common Aspect Ratios
		/// 4:3   (1024x768), (1280x960), (1440x1080), (1600x1200)
		/// 16:10 (1280x800), (1440x900), (1680x1050), (1920x1200)
		/// 16:9  (1280x720), (1600x900), (1920x1080)
		/// </summary>
		public override int Width { get; set; }

		/// <summary>
		/// The Height (in pixels) for the resulting AVI.
		/// Common Aspect Ratios
		/// 4:3   (1024x768), (1280x960), (1440x1080), (1600x1200)
		/// 16:10 (1280x800), (1440x900), (1680x1050), (1920x1200)
		/// 16:9  (1280x720), (1600x900), (1920x1080)
		/// </summary>
		public override int Height { get; set; }

		/// <summary>
		/// The number of audio channels that will be included in the AVI.
		/// </summary>
		public override int Channels { get; set; }

		/// <summary>
		/// The sampling rate for audio in the AVI
		/// </summary>
		public override int AudioSampleRate { get; set; }

		/// <summary>
		/// Number of bits for each sample
		/// </summary>
		public override int AudioSampleDepth { get; set; }

		/// <summary>
		/// Defines a zoom-rectangle inside the original frame size.
		/// Specify 0 for width and height to disable zoom.
		/// </summary>
		public override Rectangle Window { get; set; }

		/// <summary>
		/// Set AVI to have an overlay image defined by a Bitmap. The logo will be overlayed to the
		/// specified position with the specified scale factor.
		/// The application managing this object is responsible for disposing any Bitmap used as overlayBitmap
		/// </summary>
		/// <param name="verticalOverlayPosition">1 for TOP, 0 for BOTTOM</param>
		/// <param name="horizontalOverlayPosition">1 for LEFT, 0 for RIGHT</param>
		/// <param name="scaleFactor">Resize factor for image (between ]0...1]</param>
		/// <param name="ignoreAspect">If false, source image is preserved when resizing image. If true, source image is stretched to fill the destination area.</param>
		/// <returns>true if overlay was accepted</returns>
		public override bool SetOverlayImage(Bitmap overlayBitmap, int verticalOverlayPosition, int horizontalOverlayPosition, double scaleFactor, bool ignoreAspect)
		{
			// Validation order matters: the bitmap is stored first and cleared again if a position
			// is invalid, so a rejected call leaves no overlay set. The scale factor is not
			// checked here.
			if (overlayBitmap == null)
			{
				SetError(Strings.AVIExporterError_OverlayImageNotSet);
				return false;
			}
			_overlayBitmap = overlayBitmap;
			if (!Enum.IsDefined(typeof(VideoOS.AVIExporterClient.VerticalOverlayPosition), verticalOverlayPosition)
				|| !Enum.IsDefined(typeof(VideoOS.AVIExporterClient.HorizontalOverlayPosition), horizontalOverlayPosition))
			{
				SetError(Strings.AVIExporterError_OverlayImageInvalidPosition);
				_overlayBitmap = null;
				return false;
			}
			_verticalOverlayPosition = (VideoOS.AVIExporterClient.VerticalOverlayPosition)verticalOverlayPosition;
			_horizontalOverlayPosition = (VideoOS.AVIExporterClient.HorizontalOverlayPosition)horizontalOverlayPosition;
			_scaleFactor = scaleFactor;
			_ignoreAspect = ignoreAspect;

			return true;
		}

		/// <summary>
		/// The startup error takes precedence over the client's error in LastErrorString until the
		/// next StartExport clears it.
		/// </summary>
		private void SetError(string errorText)
		{
			_startupError = errorText;
		}

		/// <summary>
		/// Shared start path. It picks a codec, lets openStreamsAction open the streams and return
		/// the trimmed time span, applies the options, then starts writing. Returning null from the
		/// delegate aborts the start. On any false return after _avi is assigned, _avi stays set,
		/// so a new start fails with ExportAlreadyRunning until EndExport is called.
		/// </summary>
		private bool StartExport(Func<Tuple<DateTime, DateTime>> openStreamsAction)
		{
			if (_avi != null)
			{
				SetError(Strings.AVIExporterError_ExportAlreadyRunning);
				return false;
			}
			_startupError = string.Empty;
			if (string.IsNullOrEmpty(Filename))
			{
				SetError(Strings.AVIExporterError_FilenameNotSet);
				return false;
			}

			// While _initializing is true, BuildCameraConfiguration and BuildAudioConfig subscribe
			// to token changes, and token changes are deferred rather than applied.
			_initializing = true;
			_avi = new VideoOS.AVIExporterClient.AVIExportClient();

			// When Width or Height is 0, codecs are queried for 320x240. The stream itself is
			// still opened with the raw Width and Height.
			uint width = (uint) (Width == 0 ? 320 : Width);
			uint height = (uint) (Height == 0 ? 240 : Height);

			var possibleCodecs = _avi.GetPossibleVideoCodecs(width, height);
			if (possibleCodecs.GetLength(0) == 0)
			{
				return false;
			}

			VideoOS.AVIExporterClient.AVICodec aviCodec = null;
			// Codec choice has three levels. First comes a case-insensitive match on Codec; the
			// last match wins. Next comes Cinepak, which stops the search, or else Microsoft Video
			// 1. Last comes the first available codec.
			if (Codec != null && !Codec.Equals(""))
			{
				foreach (var codec in possibleCodecs)
				{
					if (codec.Description.ToLower().Equals(Codec.ToLower()))
					{
						aviCodec = codec;
					}
				}
			}
			if (aviCodec == null)
			{
				foreach (var codec in possibleCodecs)
				{
					String description = codec.Description;
					if (description.Equals("Cinepak Codec by Radius"))
					{
						aviCodec = codec;
						break;
					}
					if (description.Equals("Microsoft Video 1"))
					{
						aviCodec = codec;
					}
				}
			}
			if (aviCodec == null)
			{
				aviCodec = possibleCodecs[0];
			}
			// Codec is rewritten to the chosen description, so a caller can read which codec was
			// actually used.
			Codec = aviCodec.Description;

			var startEndTime = openStreamsAction();
			if (startEndTime == null)
				return false;

			_avi.SetIncludeTimeStamp(Timestamp);
			_avi.SetAutoSplitExportFile(AutoSplitExportFile);
			_avi.SetMaxAVIFileSize(MaxAVIFileSize);

			// Zoom applies only when both sides of Window are positive. The rectangle is given as
			// left, top, right and bottom edges, not as a width and height.
			if (Window.Height > 0 && Window.Width > 0)
			{
				int destinationWidth = Width;
				int destinationHeight = Height;
				_avi.SetDigitalZoomRectangle(
						(uint)destinationWidth,
						(uint)destinationHeight,
						(uint)Window.Left,
						(uint)Window.Top,
						(uint)Window.Right,
						(uint)Window.Bottom);
			}
			if (_overlayBitmap != null)
			{
				if (!_avi.SetOverlayImage(
					_overlayBitmap,
					_verticalOverlayPosition,
					_horizontalOverlayPosition,
					_scaleFactor,
					_ignoreAspect))
				{
					return false;
				}
			}

			// The extension is added before the path is built, so "clip" becomes "clip.avi". A
			// name that already ends in ".AVI" is left unchanged.
			if (!Filename.ToLower().EndsWith(".avi"))
			{
				Filename = Filename + ".avi"; //add file extension
			}

			// _aviInUse tells EndExport to wait for the StartExport call in progress before it
			// disposes _avi.
			_aviInUse = true;
			bool success;
			try
			{
				success = _avi.StartExport(aviCodec, startEndTime.Item1, startEndTime.Item2, System.IO.Path.Combine(Path, Filename));
			}
			finally
			{
				_aviInUse = false;
			}

			// Both the return value and the last error code must indicate success for the start to
			// count.
			VideoOS.AVIExporterClient.ErrorCode error = _avi.GetLastErrorCode();

			if (!success || error != VideoOS.AVIExporterClient.ErrorCode.Success)
			{
				return false;
			}

			// A token change that arrived during startup was only flagged. It is replayed now that
			// _initializing is false, so the new token reaches the running export.
			_initializing = false;
			if (_initLateUpdate)
			{
				_initLateUpdate = false;
				TokenChangedEventHandler(null, null);
			}
			return true;
		}

		/// <summary>
		/// Init and start export of cameras set in the CameraList property and audio from specified microphones.
		/// </summary>
		/// <param name="start">The start of the time period of the AVI in local time.</param>
		/// <param name="end">The end of the time period of the AVI in local time.</param>
		/// <returns></returns>
		public override bool StartExport(DateTime start, DateTime end)
		{
			_startupError = string.Empty;

			// At least one camera or microphone is required. Both lists must pass the
			// authorization check.
			if (_cameraList.Count == 0 && _audioList.Count == 0)
			{
				SetError(Strings.AVIExporterError_NoExportSourcesSet);
				return false;
			}
			if (!DBExporterXpco.CheckExportAuthorization(_cameraList, true) || !DBExporterXpco.CheckExportAuthorization(_audioList, true))
			{
				SetError(Strings.AVIExporterError_NotAuthorized);
				return false;
			}

			_sequenceExport = false;
			return StartExport(() =>
			{
				DateTime startTime = start;
				DateTime endTime = end;

				// Only the first camera is used for trimming and for the video stream. The
				// remaining entries in CameraList are not opened here.
				if (_cameraList != null && _cameraList.Count > 0)
				{
					var dataInformation = MediaDataInspector.TrimStartAndEndTime(_cameraList[0].FQID, start, end);
					if (!dataInformation.RecorderOnline)
					{
						SetError(Strings.AVIExporterError_RecorderOffline);
						return null;
					}
					else if (dataInformation.ContainsData)
					{
						startTime = dataInformation.StartTime;
						endTime = dataInformation.EndTime;
					}
					else
					{
						SetError(Strings.AVIExporterError_NoVideoInSelectedTimePeriod);
						return null;
					}
				}

				if (_cameraList != null && _cameraList.Count > 0)
				{
					if (_cameraList[0].FQID.ServerId.UserContext != null)
					{
						_avi.RemovableMasksLifted = _cameraList[0].FQID.ServerId.UserContext.PrivacyMaskLifted;
					}
					VideoOS.AVIExporterClient.CameraConfiguration config = BuildCameraConfiguration(_cameraList[0], startTime, endTime);
					if (config != null)
					{
						_avi.OpenVideoStream((uint)FrameRate, (uint)Width, (uint)Height, config);
					}
					else
					{
						SetError(Strings.AVIExporterError_FailedToCreateCameraConfigurationXML);
						return null;
					}
				}

				if (_audioList != null && _audioList.Count > 0)
				{
					var audioConfig = BuildAudioConfig();
					// Every audio source gets a gain of 1.0, one entry per built configuration.
					// Sources without a parent or login settings are skipped, so this can be
					// shorter than AudioList.
					double[] audioGain = new double[audioConfig.Count];
					for (int i = 0; i < audioGain.Length; i++)
						audioGain[i] = 1.0;
					_avi.OpenAudioStream(Channels, AudioSampleRate, AudioSampleDepth, audioConfig.ToArray(), audioGain);
				}

				return new Tuple<DateTime, DateTime>(startTime, endTime);
			});
		}

		/// <summary>
		/// Exports a set of cameras over different time periods into one AVI file.
		/// </summary>
		/// <param name="sequences">List of &lt;see cref="Item"/&gt; cameras &lt;see cref="DateTime"/&gt; times</param>
		/// <returns></returns>
		public override bool StartExport(IEnumerable<VideoOS.Platform.Data.SequenceAviExportElement> sequences)
		{
			_startupError = string.Empty;
			if (!sequences.Any())
			{
				SetError(Strings.AVIExporterError_NoSequencesProvided);
				return false;
			}

			// A sequence export replaces CameraList with one camera per sequence, in order, and
			// clears AudioList, so the file has no audio.
			_sequenceExport = true;
			_audioList.Clear();
			_cameraList = sequences.Select(s => s.Camera).ToList();

			if (!DBExporterXpco.CheckExportAuthorization(_cameraList, true))
			{
				SetError(Strings.AVIExporterError_NotAuthorized);
				return false;
			}

			return StartExport(() =>
			{
				List<VideoOS.AVIExporterClient.VideoExportConfiguration> configurationList = new List<VideoOS.AVIExporterClient.VideoExportConfiguration>();
				foreach (var sequence in sequences)
				{
					var dataInformation = MediaDataInspector.TrimStartAndEndTime(sequence.Camera.FQID, sequence.StartTime, sequence.EndTime);
					if (!dataInformation.RecorderOnline)
					{
						SetError(string.Format(CultureInfo.CurrentUICulture, Strings.AVIExporterError_RecorderOfflineForCamera, sequence.Camera.Name));
						return null;
					}
					else if (!dataInformation.ContainsData)
					{
						SetError(string.Format(CultureInfo.CurrentUICulture, Strings.AVIExporterError_NoVideoInSelectedTimePeriodForCamera, sequence.Camera.Name));
						return null;
					}

					// Each sequence is trimmed on its own camera, so the spans written are the
					// recorded spans, not the requested ones.
					VideoOS.AVIExporterClient.CameraConfiguration videoConfiguration = BuildCameraConfiguration(sequence.Camera, dataInformation.StartTime, dataInformation.EndTime);
					configurationList.Add(new VideoOS.AVIExporterClient.VideoExportConfiguration(
						videoConfiguration,
						dataInformation.StartTime,
						dataInformation.EndTime,
						sequence.OverlayText == null ? string.Empty : sequence.OverlayText)); //passing null for an overlay text causes a crash in the uvc
				}

				if (_cameraList.Count > 0)
				{
					if (_cameraList[0].FQID.ServerId.UserContext != null)
					{
						_avi.RemovableMasksLifted = _cameraList[0].FQID.ServerId.UserContext.PrivacyMaskLifted;
					}
				}
				_avi.OpenVideoStreams((uint)FrameRate, (uint)Width, (uint)Height, configurationList.ToArray());
				// The overall span runs from the first sequence's begin time to the last
				// sequence's end time, following the order of the input. It assumes the sequences
				// are ordered in time.
				return new Tuple<DateTime, DateTime>(configurationList.First().BeginTime, configurationList.Last().EndTime);
			});
		}

		/// <summary>
		/// Progress of export. Max 100 %.
		/// </summary>
		public override int Progress
		{
			get
			{
				if (_avi != null)
				{
					return (int)_avi.QueryProgress();
				}
				// -2 means no export exists. LastError and LastDetailedError use -1 for the same
				// state.
				return -2;
			}
		}

		/// <summary>
		/// Cancel an ongoing export. Frame processing and/or time will stop as soon 
		/// as possible and thereby end export as early as possible.
		/// </summary>
		public override void Cancel()
		{
			if (_avi != null)
			{
				_avi.Cancel();
			}
		}

		/// <summary>
		/// Returns error code (0) if success.
		/// </summary>
		public override int LastError
		{
			get
			{
				return (_avi == null) ? -1 : (int)_avi.GetLastErrorCode();
			}
		}

		/// <summary>
		/// Returns detailed error code (0) if success.
		/// </summary>
		public override int LastDetailedError
		{
			get
			{
				return (_avi == null) ? -1 : (int)_avi.GetLastDetailedError();
			}
		}

        /// <summary>
        /// Returns detailed error report with error message we're describing what happened to help user to resolve issue.
        /// </summary>
        public override string LastErrorString
		{
			get
			{
				if (!string.IsNullOrEmpty(_startupError))
					return _startupError;
				if (_avi == null)
					return "";
				return _avi.GetLastErrorDescription() + ": " + _avi.GetLastDetailedError();
			}
		}

		/// <summary>
		/// Stop an ongoing export and clean up!
		/// </summary>
		public override void EndExport()
		{
			// The same lock as TokenChangedEventHandler, so a token update cannot use _avi while
			// it is being disposed.
			lock (_lock)
			{
				ReleaseEventHandlers();

				if (_avi != null)
				{
					_avi.Cancel();

					// _avi.Dispose is sometimes conflicting with _avi functions like StartExport, which seems normal and are done in background threads, 
					// however bad alignment is done, therefore introducng wait to properly wait for the function to be done, before Dispose is done.
					int timeout = 1000; // 1000 * 25 ms = 25 seconds
					// Waits at most 1000 x 25 ms = 25 s for StartExport to return. After that,
					// disposal goes ahead anyway.
					while (timeout-- > 0 && _aviInUse)
					{
						System.Threading.Thread.Sleep(25);
					}

					_avi.CloseAudioStream();
					_avi.CloseVideoStream();
					_avi.Dispose();
				}
				_avi = null;

				_cameraList = new List<Item>();
				_audioList = new List<Item>();
			}
		}

		/// <summary>
		/// Raised by a recorder's login settings when its token changes. It rebuilds the connection
		/// parameters with the fresh token. Times are passed as MinValue because only the
		/// connection data is updated.
		/// </summary>
		private void TokenChangedEventHandler(object sender, EventArgs e)
		{
			lock (_lock)
			{
				if (_avi != null)
				{
					if (!_initializing) // Should not update if we are already initializing
					{
						if (_sequenceExport)
						{
							var cameraConfigurationList = new List<VideoOS.AVIExporterClient.CameraConfiguration>();
							foreach (Item cameraItem in _cameraList)
							{
								VideoOS.AVIExporterClient.CameraConfiguration config = BuildCameraConfiguration(cameraItem, DateTime.MinValue, DateTime.MinValue);
								cameraConfigurationList.Add(config);
							}
							_avi.UpdateVideoConnectionParameters(cameraConfigurationList.ToArray());
						}
						else
						{
							if (_cameraList.Count > 0)
							{
								VideoOS.AVIExporterClient.CameraConfiguration config = BuildCameraConfiguration(_cameraList[0], DateTime.MinValue, DateTime.MinValue);
								_avi.UpdateVideoConnectionParameters(config);
							}
							var audioConfig = BuildAudioConfig();
							if (audioConfig.Count > 0)
                            {
								_avi.UpdateAudioConnectionParameters(audioConfig.ToArray());
							}
						}
					}
					else
					{
						// The change is flagged for StartExport to replay once initialization
						// finishes.
						_initLateUpdate = true;
					}
				}
			}
		}

		/// <summary>
		/// Detaches from every recorder that was subscribed during initialization, so a disposed
		/// exporter no longer receives token events.
		/// </summary>
		private void ReleaseEventHandlers()
		{
			foreach (var ls in _tokenEventForRecorders.Values)
			{
				ls.TokenChangedEvent -= TokenChangedEventHandler;
			}
			_tokenEventForRecorders.Clear();
		}

		/// <summary>
		/// Returns null when the camera has no parent or no login settings for it. StartExport
		/// reports that as a configuration failure.
		/// </summary>
		private VideoOS.AVIExporterClient.CameraConfiguration BuildCameraConfiguration(Item cameraItem, DateTime startTrimmed, DateTime endTrimmed)
		{
			Item parentItem = cameraItem.GetParent();
			if (parentItem != null)
			{
				var ls = cameraItem.FQID.ServerId.UserContext.GetLoginSettings(parentItem.FQID);
				if (ls != null)
				{
					if (_initializing)
					{
						// The subscription is keyed by the recorder's ObjectId, so cameras on the
						// same recorder subscribe only once. Subscription happens only during
						// initialization, never on later rebuilds.
						if (!_tokenEventForRecorders.ContainsKey(parentItem.FQID.ObjectId))
						{
							_tokenEventForRecorders.Add(parentItem.FQID.ObjectId, ls);
							ls.TokenChangedEvent += new EventHandler(TokenChangedEventHandler);
						}
					}

					return new VideoOS.AVIExporterClient.CameraConfiguration(
						cameraItem.FQID.ServerId.Uri,
						cameraItem.FQID.ObjectId,
						null,
						ls.Token,
						BuildDBXml(cameraItem.FQID),
						startTrimmed,
						endTrimmed,
						cameraItem.Name,
						0.0, new VideoOS.AVIExporterClient.CameraUserRights(true, true, false, true, false, true, false),
						null, null, null);
				}
			}

			return null;
		}

		private List<VideoOS.AVIExporterClient.AudioDeviceConfiguration> BuildAudioConfig()
		{
			var configurationList = new List<VideoOS.AVIExporterClient.AudioDeviceConfiguration>();

			foreach (Item cameraItem in _audioList)
			{
				Item parentItem = cameraItem.GetParent();
				if (parentItem != null)
				{
					var ls = cameraItem.FQID.ServerId.UserContext.GetLoginSettings(parentItem.FQID);
					if (ls != null)
					{
						if (_initializing)
						{
							if (!_tokenEventForRecorders.ContainsKey(parentItem.FQID.ObjectId))
							{
								_tokenEventForRecorders.Add(parentItem.FQID.ObjectId, ls);
								ls.TokenChangedEvent += new EventHandler(TokenChangedEventHandler);
							}
						}

						configurationList.Add(new VideoOS.AVIExporterClient.AudioDeviceConfiguration(
							parentItem.FQID.ServerId.Uri,
							cameraItem.FQID.ObjectId,
							ls.Token,
							BuildDBXml(cameraItem.FQID),
							DateTime.MinValue,
							DateTime.MinValue,
							cameraItem.Name,
							new VideoOS.AVIExporterClient.UserRights(true, true)
							));
					}
				}
			}

			return configurationList;
		}

		/// <summary>
		/// Only export-type servers get toolkit XML. Other servers get an empty string.
		/// </summary>
		private static string BuildDBXml(FQID fqid)
		{
			if (fqid.ServerId.IsExportType)
			{
				return ((SDKInternalCommandService)InternalCommandService.Instance).BuildToolkitXml(fqid, 0, 0, "RAW", true, false, true);
			}
			return "";
		}
	}
}
