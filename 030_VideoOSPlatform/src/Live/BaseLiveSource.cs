using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.AdaptiveStreaming;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Provides functionality for displaying live images or metadata in a User Interface control
	/// </summary>
	/// <typeparam name="TLiveContent"></typeparam>
	/// <typeparam name="TLiveContentEventArgs"></typeparam>
	public abstract class BaseLiveSource<TLiveContent, TLiveContentEventArgs> : LiveSource
		where TLiveContent: class
		where TLiveContentEventArgs : BaseLiveContentEventArgs, new()	
	{
		#region Public properties
		/// <summary>
		/// Length of time until the attempt of connection will be timed out, -1 for no timeout
		/// </summary>
		public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromMilliseconds(-1);
		/// <summary>
		/// Allows to set up whether the initial image should be send
		/// </summary>
		public bool SendInitialImage { get; set; } = true;

		#endregion
		#region Public methods
		/// <summary>
		/// This object is a source of media for a set of viewitems.  This method setups the media environment.
		/// <para>Obsolate: No longer needed. -> Used to release the supplied object, so it would be possible to auto-stretch video-image to display properly black border.</para>
		/// </summary>
		[Obsolete("Deprecated. May be deleted in the future. Avoid using it")]
		public void ReleaseObject(IDisposable usedObject)
		{
		}
		#endregion

		#region Protected methods
		
		/// <summary>
		/// This is called before live is connected.
		/// Override this function to set requested stream format.
		/// </summary>
		/// <returns></returns>
		protected abstract void OnUpdateLiveStart();

		/// <summary>
		/// This is called in the poll thread.  This is a good place to modify any resources used by this object.
		/// </summary>
		/// <returns></returns>
		protected abstract void OnUpdateSettings();

		/// <summary>
		/// Overridden method should handle live content and send it to the output
		/// </summary>
		/// <param name="data">live data content</param>
		protected abstract void HandleLiveDataContent(TLiveContent data);
		/// <summary>
		/// Overridden method shoudl connect to the source (for example video source by calling InternalMediaService method.
		/// </summary>
		/// <param name="media"></param>
		/// <returns></returns>
		protected abstract object ConnectLiveSource(string media);
		#endregion

		#region Private fields

		private readonly TimeSpan _timeoutSpan = TimeSpan.FromSeconds(3);
		private LiveStatus _liveStatus = new LiveStatus(StatusFlags.ClientLiveStopped);

		#endregion
		#region Protected fields		
		/// <summary>
		/// Indicates whether the source should create some raw content or not
		/// </summary>
		public bool IsRawSource { get; set; }

		/// <summary>
		/// If this camera supports multiple streams, this id will be used to select the destired stream
		/// </summary>
		public Guid StreamId { get; set; }

		/// <summary>
		/// SessionId used for communication with SecurityDesktop and RecordingServer
		/// </summary>
		public object SessionId { get { return _sessionId; } }

		/// <summary>
		/// Indicator that Multicast is enabled
		/// </summary>
		public bool MulticastEnabled { get { return _multicastEnabled; } protected set { _multicastEnabled = value; } }
		private readonly StreamSelectionParams _streamSelectionParams = new StreamSelectionParams();
		/// <summary>
		/// Parameters supporting selecting video stream to be live displayed. May be null.
		/// </summary>
		public virtual IStreamSelectionParams StreamSelectionParams { get { return _streamSelectionParams; } }

		#endregion

		#region Private fields
		private bool _running;
		private bool _applicationWishLiveStart;
		private bool _errorRecovery;
		private bool _closeRequest;
		private Thread _thread;	
		private object _sessionId;

		private LoginSettings _loginSettings;
		private bool _changeToken;
		private string _currentToken;

		private string _media;
		private bool _multicastEnabled;
		/// <summary>
		/// If Supported types are empty, nothing can be put as Viewitem
		/// </summary>
		private IEnumerable<Guid> _supportedItemTypes;
		#endregion

		/// <summary>
		/// BaseLiveSource with necessary parameters.
		/// </summary>
		/// <param name="item">Item for which live content should be taken. Could be metadata to.</param>
		/// <param name="supportedTypes">Supported types, which could be set as item (result will be saved in SupportedItemTypes property)</param>
		/// <param name="isRawSource"></param>
		protected BaseLiveSource(Item item, IEnumerable<Guid> supportedTypes, bool isRawSource) : base(item)
		{
			// Set before SetItemInternal, which checks the item kind against this list; the setter
			// rejects a null or empty list.
			SupportedItemTypes = supportedTypes;
			SetItemInternal(item);
			
			IsRawSource = isRawSource;
		}

		/// <summary>
		/// Specify Init to start encoding
		/// </summary>
		public override void Init()
		{
			if (Item == null)
				throw new DRARIVELException("Item has not been initialized");
			if (Item.FQID.Kind != Kind.Camera &&
				Item.FQID.Kind != Kind.Microphone &&
				Item.FQID.Kind != Kind.Speaker &&
				Item.FQID.Kind != Kind.Metadata)
				throw new DRARIVELException("Invalid Item Kind - only Camera, Microphone or Speaker");

			// Computed before the early return below, so a repeated Init still refreshes the media
			// string from the current item kind.
			_media = Util.ToolkitXmlProviders.ToMediaConverter.ToMedia(Item.FQID.Kind);

			// Only one polling thread is allowed: a second Init while recovery is pending or a
			// thread exists does nothing more.
			if (_errorRecovery || _thread != null)
				return;

			base.Init();

			// Starting in recovery mode makes the poll thread open the first connection itself,
			// through the same path used to reconnect.
			_errorRecovery = true;
			_running = false;

			StartPollingThread();
			
			// Without login settings the source still runs, but a refreshed token is never passed
			// to the open session.
			SetupTokenRefresh();
		}

		/// <summary>
		/// Setup handler token refreshing
		/// </summary>
		private void SetupTokenRefresh()
		{
			_loginSettings = LoginSettingsCache.GetLoginSettings(Item.FQID);
			if (_loginSettings == null)
			{
				EnvironmentManager.Instance.Log(true, "BaseLiveSource",
				                                "Unable to setup Token refresh - LoginSettings not found", null);
				return;
			}

			_loginSettings.TokenChangedEvent += TokenChangedEvent;
		}

		/// <summary>
		/// Supported Item gets
		/// </summary>
		public override Item Item
		{
			get { return base.Item; }
			set { SetItemInternal(value); }
		}

		private void SetItemInternal(Item item)
		{
			// Throws NullReferenceException on a null item, because this runs before any other
			// check.
			Guid kind = item.FQID.Kind;

			//if not supported by this class
			if(!SupportedItemTypes.Contains(kind))
				throw new DRARIVELException("Not supported Item Kind. Initilize corectly supportedTypes or the item.");

			// This checks the current Item, not the new one, so in the constructor it tests the
			// item that the base constructor already stored.
			if (Item.FQID.Kind != Kind.Camera &&
				Item.FQID.Kind != Kind.Microphone &&
				Item.FQID.Kind != Kind.Metadata &&
				Item.FQID.Kind != Kind.Speaker)
				throw new DRARIVELException("Can only accept Camera, Microphone, Metadata or Speaker kind of Item");

			base.Item = item;
		}

		/// <summary>
		/// Supported type of each item child must be specified here.		
		/// </summary>
		public IEnumerable<Guid> SupportedItemTypes
		{
			get { return _supportedItemTypes;}
			set
			{
				if(value == null || !value.Any())
					throw new DRARIVELException("List of supported item types is empty");
				_supportedItemTypes = value;
			}
		}

		/// <summary>
		/// Multicast configuration done
		/// </summary>
		private bool _multicastConfigDone;

		/// <summary>
		/// Close
		/// </summary>
		public override void Close()
		{
			// Set first so the poll thread and the event raisers stop, even when the flags below
			// were already false.
			this._closeRequest = true;

			base.Close();

			// The poll thread is never joined here. It notices the cleared flags or the close
			// request, then disconnects and unregisters by itself.
			if (_running || _errorRecovery)
			{
				_running = false;
				_errorRecovery = false;
				
				//uninstall the token changed event
				if (_loginSettings != null)
					_loginSettings.TokenChangedEvent -= TokenChangedEvent;

				if (_thread != null && _thread.IsAlive)
				{
					_running = false;
					_errorRecovery = false;
				}
			}
		}

		/// <summary>
		/// Start/stop live mode
		/// </summary>
		public override bool LiveModeStart
		{
			get { return base.LiveModeStart; }
			set
			{
				// The wish is stored at once. The poll thread applies it later through
				// UpdateLiveStart while the session is alive.
				_applicationWishLiveStart = value;
				if (_applicationWishLiveStart)
					StatusFlagManager.Register(this, Item.FQID.ObjectId);

				// Activate logic to handle LiveModeStart flag changed in BaseLiveSource.PollThread
				// If SessionId == null, ErrorRecovery in PollThread will handle with the correct LiveModeStart flag
				if (_errorRecovery && _sessionId != null && !_running && _thread == null)
				{
					// Restarts polling only when a session exists but the thread has ended; with
					// no session, error recovery already picks up the stored wish.
					_running = true;
					StartPollingThread();
				}
			}
		}

		private bool _clientSetCameraConnectionLostFlag;
		private bool _informAboutAllFlags;

		#region Protected applications
		/// <summary>
		/// Callback function for returning the received raw camera or audio settings and/or livedata to the client.
		/// </summary>
		/// <returns>handled message</returns>
		public override event EventHandler LiveContentEvent;

		/// <summary>
		/// Callback function for returning the status for the live video and audio stream.
		/// </summary>
		public override event EventHandler LiveStatusEvent;

		#endregion

		#region Public properties
		/// <summary>
		/// Returns current flag containing current status of recorder/camera
		/// <para>Possible flags: <see cref="VideoOS.Platform.Live.StatusFlags"/></para>
		/// </summary>
		public StatusFlags CurrentStatusFlags { get { return _liveStatus.CurrentStatus; } }
		#endregion

		/// <summary>
		/// Event token changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TokenChangedEvent(object sender, EventArgs e)
		{
			// Runs on the thread that raised the event. The poll thread reads _changeToken and
			// sends the new token on its next pass.
			_currentToken = ((LoginSettings) sender).Token;
			_changeToken = true;
		}

		#region Private methods

		/// <summary>
		/// Updates live mode start
		/// </summary>
		/// <param name="timeoutCounter"></param>
		/// <returns>new value for the timeout counter</returns>
		private int UpdateLiveStart(int timeoutCounter)
		{
			try
			{
				if (_sessionId != null)
				{
					// The subclass sets its requested format before the start or stop call goes to
					// the server.
					OnUpdateLiveStart();
					StartStopLiveStream(_applicationWishLiveStart);
					base.LiveModeStart = _applicationWishLiveStart;
					// A successful start or stop resets the timeout count, so a stale count cannot
					// trigger a reconnect right after the change.
					timeoutCounter = 0;
					// no status from a failing MediaServiceProvider implementing camera. 
					StatusFlags liveStatusBeforeStatusValues = StatusFlagManager.GetInitialFlags(this, Item.FQID.ObjectId);
					// Create a new _liveStatus with validated/filtered StatusFlags ready to use
					_liveStatus = new LiveStatus(liveStatusBeforeStatusValues);
					OnLiveStatusEvent(new LiveStatusEventArgs
					{ChangedStatusFlags = _liveStatus.CurrentStatus, CurrentStatusFlags = _liveStatus.CurrentStatus});
				}
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.Log(true, "BaseLiveSource:PollThreadPaused", ex.Message, ex);
				HandleLiveContentException(ex);

				// Same handling as a failed LiveGet: report the lost connection, then let the
				// error recovery branch reconnect after about 3 seconds.
				_running = false;
				base.LiveModeStart = false;
				_errorRecovery = true;

				WaitForRetry();
			}
			return timeoutCounter;
		}

		private void PollThread()
		{
			// True means the next connect failure is still reported. After one report, further
			// connect failures during recovery stay silent.
			bool errorPrinted = true;
			int retries = 0;
			StatusFlagManager.Register(this, Item.FQID.ObjectId);
			// Exits on Close. Clearing both flags also ends the loop, so cleanup below always runs
			// on this thread.
			while ((_running || _errorRecovery) && !_closeRequest)
			{

				if (!_errorRecovery)
				{
					if (LiveModeStart != _applicationWishLiveStart)
					{
						retries = UpdateLiveStart(retries);
					}

					try
					{
						//check for token changed
						if (_sessionId != null)
						{
							if (_changeToken)
							{
								_changeToken = false;

								InternalMediaService.Instance.SetNewToken(_sessionId, _currentToken);
							}

							if (LiveModeStart)
							{
								OnUpdateSettings();
								OnStreamSelectionChange();
							}
						}
					}
					// Catching Exception is ok as this thread will catch everything from connections
					// (Not connected, no source etc.)
					catch (Exception ex)
					{
						Trace.WriteLine("VideoLiveSource - ignoring exception:" + ex.Message);
					}

					if (!LiveModeStart)
					{
						// While live is stopped the thread idles at 25 ms per pass and still
						// applies token changes.
						Thread.Sleep(25);
					}
					else if (!ProcessNextFrame())
					{
						Thread.Sleep(1);
					}
					else
					{
						try
						{
							// Each call waits at most _timeoutSpan (3 s). A LiveSourceTimeout
							// result means that time passed with no data.
							var data = InternalMediaService.Instance.LiveGet(_sessionId, _timeoutSpan, IsRawSource);

							//lets check if we should do a retry because we for some reason didn't get any data.
							if (data is LiveSourceTimeout)
							{
								retries++;
								// The sixth timeout in a row (about 18 s) raises the exception.
								// Any content or status resets the count to 0.
								if (retries > 5) //5 * 3s = 15s. 
									throw new CommunicationDRARIVELException("No video received within 15 seconds");
							}
							else if (data is TLiveContent)
							{
								retries = 0;

								// Counted before the handler runs. Disposing the content later
								// decrements the count through FinishedProcessingFrame.
								ProcessingNewFrame();

								HandleLiveDataContent(data as TLiveContent);
							}
							else if (data is LiveSourceStatus)
							{
								retries = 0;
								HandleLiveStatusContent(data as LiveSourceStatus);
							}
							else if (data != null)
							{
								Trace.WriteLine("VideoLiveSource: Unhandled content:" + data.GetType());
							}
						}
						catch (Exception ex)
						{
							EnvironmentManager.Instance.Log(true, "BaseLiveSource:PollThread", ex.Message, ex);
							HandleLiveContentException(ex);

							_running = false;
							base.LiveModeStart = false;
							_errorRecovery = true;

							WaitForRetry();
						}
					}
				}
				// Also runs in the same pass when the branch above has just switched into
				// recovery.
				if (_errorRecovery)
				{
					if (_sessionId != null)
					{
						try
						{
							// The old session is dropped so the reconnect below does not reuse it.
							// A failing disconnect is ignored and _sessionId keeps its old value.
							InternalMediaService.Instance.MarkSessionForNoReuse(_sessionId);
							InternalMediaService.Instance.LiveDisconnect(_sessionId);
							_sessionId = null;
						}
						catch
						{
						}
					}

					if (MulticastEnabled)
					{
						_multicastConfigDone = false;

						// Subscribed before SetupMulticast so a completion event raised during
						// setup is not missed.
						InternalMediaService.Instance.MulticastConfigDoneEvent += Instance_MulticastConfigDoneEvent;
						if (
							InternalMediaService.Instance.SetupMulticast(Item.FQID))
						{
							// Waits up to 30 × 100 ms = 3 s and stops early on Close. On a timeout
							// the source falls back to non-multicast for good.
							for (int i = 0; i < 30; i++)
							{
								if (_closeRequest)
									break;
								if (_multicastConfigDone)
									break;
								Thread.Sleep(100);
							}
							if (!_closeRequest && !_multicastConfigDone)
							{
								MulticastEnabled = false;
								Trace.WriteLine("Timed out waiting for multicast to complete");
							}
						}
						else
						{
							MulticastEnabled = false;
							Trace.WriteLine("Multicast setup failed");
						}

						InternalMediaService.Instance.MulticastConfigDoneEvent -= Instance_MulticastConfigDoneEvent;
					}

					try
					{
						// Informs media servers to return an "all" status, thus enabling correct status fill in
						// by DRARIVEL client. allways inform about all flags after new context.
						_informAboutAllFlags = true;
						_sessionId = ConnectLiveSource(_media);
						StatusFlagManager.Register(this, Item.FQID.ObjectId);
						// A null session keeps recovery active and the loop tries again at once,
						// with no wait.
						if (_sessionId != null)
						{
							StartStopLiveStream(LiveModeStart);
							_running = true;
							_errorRecovery = false;
							retries = 0;
						}
					}
					catch (Exception ex)
					{
						if (errorPrinted)
						{
							errorPrinted = false;
							HandleLiveContentException(ex);
						}
						// This wait also keeps the loop from spinning while the server is down.
						WaitForRetry();
					}
				}
			}

			// Reached after Close or after both flags are cleared; a session that is still open is
			// stopped and released here.
			if (_sessionId != null)
			{
				try
				{
					StopAndDisconnectLiveSource();
					_sessionId = null;
				}
				catch
				{
				}
			}
			StatusFlagManager.UnRegister(this);
			// Cleared so that LiveModeStart or Init can start a new thread later.
			_thread = null;
		}

		/// <summary>
		/// If the MulticastConfigDone event is received for the relevant device set the flag to true,
		/// to enable the thread to continue when the multicast setup has fineshed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Instance_MulticastConfigDoneEvent(object sender, InternalMediaService.MulticastConfigDoneEventArgs e)
		{
			// The event fires for any device, so only the completion for this item's device ends
			// the wait.
			if (e.DeviceId == Item.FQID.ObjectId)
				_multicastConfigDone = true;
		}

		/// <summary>
		/// Starts or stops live stream
		/// </summary>
		/// <param name="start"></param>
		private void StartStopLiveStream(bool start)
		{
			if (StreamSelectionParams == null)
				InternalMediaService.Instance.SetLiveModeStart(_sessionId, start);
			else
			{
				// Cleared before sending, since the full parameters go with the start call and
				// OnStreamSelectionChange would otherwise send them a second time.
				_streamSelectionParams.Changed = false;
				InternalMediaService.Instance.SetLiveModeStart(_sessionId, start, StreamSelectionParams);
			}
		}

		/// <summary>
		/// StreaSelectionParams is changed - applies changes to live source
		/// </summary>
		private void OnStreamSelectionChange()
		{
			if (StreamSelectionParams == null)
				return;
			if (!_streamSelectionParams.Changed)
				return;
			_streamSelectionParams.Changed = false;
			InternalMediaService.Instance.SetStreamSelectionParams(_sessionId, _streamSelectionParams);
		}

		/// <summary>
		/// Used to connect to a live source an start streaming
		/// </summary>
		protected void ConnectAndStartLiveSource()
		{
			_sessionId = ConnectLiveSource(_media);
			StartStopLiveStream(_applicationWishLiveStart);
		}

		protected void StopAndDisconnectLiveSource()
		{
			StartStopLiveStream(false);
			InternalMediaService.Instance.LiveDisconnect(_sessionId);
		}

		private void WaitForRetry()
		{
			for (int i = 0; i < 30; i++)
			{
				if (_closeRequest)
					break;
				Thread.Sleep(100);
			}
		}

		private void HandleLiveStatusContent(LiveSourceStatus lss)
		{
			// initialFlags now come from the DRARIVEL client filtered in a concrete MediaServiceProvider implementation.
			// E.g. if camera is not connected it will use the initialFlags when the UI was opened, because
			// this will be the status that the camera last reported.
			// Other valid status values to be updated via the PRIBEZO will not be affected.
			StatusFlags initialFlags = StatusFlagManager.GetInitialFlags(this, Item.FQID.ObjectId);
			// UpdateStatus ORs initialFlags into both the current and the changed flags.
			StatusFlags changedFlags = _liveStatus.UpdateStatus(lss, initialFlags);

			// After an exception the client set CameraConnectionLost by itself. The first status
			// afterwards reports it as changed and clears it, unless the server keeps sending it.
			if (_clientSetCameraConnectionLostFlag)
			{
				_clientSetCameraConnectionLostFlag = false;
				changedFlags |= StatusFlags.CameraConnectionLost;
				// Remove even if it did not exist earlier
				// But do not use the initialFlags, because a error just occured - handled in Exception code
				// This will prevent the initialFlags for CameraConnectionLost to make a loop that will always be true
				// Use _liveStatus.CurrentStatus, to ensure all flags are still correct and reset the camera connection flag
				_liveStatus.CurrentStatus = _liveStatus.CurrentStatus & ~StatusFlags.CameraConnectionLost;
			}

			// After a reconnect or a missed status event, listeners get every flag as changed once
			// so they can rebuild their state.
			if (_informAboutAllFlags)
			{
				changedFlags = StatusFlags.All;
				_informAboutAllFlags = false;
			}

			StatusFlagManager.StoreFlags(this, Item.FQID.ObjectId, _liveStatus.CurrentStatus);

			OnLiveStatusEvent(new LiveStatusEventArgs {ChangedStatusFlags = changedFlags, CurrentStatusFlags = _liveStatus.CurrentStatus});
		}

		private void HandleLiveContentException(Exception ex)
		{
			// No status or exception events while closing down.
			if (_closeRequest)
				return;

			StatusFlags flags = StatusFlags.CameraConnectionLost
				| StatusFlags.ClientLiveStopped;

			_clientSetCameraConnectionLostFlag = true;
			// Stored so sources sharing this device through StatusFlagManager see the lost
			// connection.
			StatusFlagManager.StoreFlags(this, Item.FQID.ObjectId, flags);

			OnLiveStatusEvent(new LiveStatusEventArgs { ChangedStatusFlags = StatusFlags.All, CurrentStatusFlags = flags });

			OnLiveContentEvent(CreateExceptionEventArgs(ex));
		}

		internal virtual EventArgs CreateExceptionEventArgs(Exception ex)
		{
			// Subclass event args may hide Exception with "new", so this sets only the base field.
			return new TLiveContentEventArgs { Exception = ex }; // Must be new instance
		}

		/// <summary>
		/// Raises a live status event if the client is not closing down
		/// </summary>
		/// <param name="eventArgs">Status eventdata</param>
		protected void OnLiveStatusEvent(EventArgs eventArgs)
		{
			EventHandler liveStatusEvent = LiveStatusEvent;
			if (liveStatusEvent != null && !_closeRequest)
				liveStatusEvent(this, eventArgs);
			else
			{
				// No listener is attached or the source is closing: the next status sends all
				// flags so a late subscriber gets the full state.
				_informAboutAllFlags = true;
			}
		}

		/// <summary>
		/// Raises a live content event if the client is not closing down
		/// </summary>
		/// <param name="eventArgs">Content eventdata</param>
		/// <returns>
		/// A boolean value indicating whether the live content event was processed
		/// </returns>
		protected bool OnLiveContentEvent(EventArgs eventArgs)
		{
			bool processedEvent = false;
			EventHandler liveContentEvent = LiveContentEvent;
			if (liveContentEvent != null && !_closeRequest)
			{
				liveContentEvent(this, eventArgs);
				processedEvent = true;
			}

			return processedEvent;
		}

		private void StartPollingThread()
		{
			_thread = new Thread(PollThread);
			// Every subclass uses this thread name.
			_thread.Name = "RawLiveSource.PollThread";
			_thread.IsBackground = true;
			_thread.Start();
		}
		#endregion
	}
}
