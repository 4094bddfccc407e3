/*
 * Connects this plug-in to a service-channel client and passes its traffic on as this class's own
 * events. Connect works out the service-channel base address and login from the server address,
 * the credentials and the server major version, starts message checking and launches a background
 * worker. Client callbacks only push their event arguments onto a synchronized queue and signal an
 * AutoResetEvent; the worker empties the queue and turns each item into an event. The watch and
 * message methods act only after a session has started. Disconnect unhooks the callbacks and stops
 * the worker by clearing the shared running flag.
 */
using System;
using System.Net;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using VideoOS.Platform;
using VideoOS.SCH.Clients.Generic;
using VideoOS.Utilities.Security;
using VideoOS.SCH.Clients.SmartClient;
using Message = VideoOS.SCH.Clients.Generic.Message;
using MessageData = VideoOS.SCH.Clients.Generic.MessageData;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
	[SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	public class ServiceChannelWallClient
	{
		/// <summary>
		/// Client callbacks fill this queue on their own threads and the worker thread empties it,
		/// so it is wrapped with Queue.Synchronized; the items are event-argument objects of five
		/// different types.
		/// </summary>
		private Queue _queue = Queue.Synchronized(new Queue());
		/// <summary>
		/// Wakes the worker when an item is queued. Connect replaces it with a fresh instance
		/// before each start, and the worker disposes the instance it captured when it exits.
		/// </summary>
		private AutoResetEvent _resetEvent = new AutoResetEvent(false);
		/// <summary>
		/// The worker loop and the callbacks read this on other threads, hence volatile; while it
		/// is false, callbacks discard incoming events and the worker stops.
		/// </summary>
		private volatile bool _running;

		/// <summary>
		/// This Event is trigged when the ServiceChannelClient Trigg an Event to here AND the Event is completed
		/// </summary>
		public event ServiceChannelEventHandler ServiceChannelEventRecieved;

		/// <summary>
		/// This Event is trigged when the ServiceChannelClient Trigg an Event to here AND the Event is completed
		/// </summary>
		public event MessageRecievedEventHandler MessageRecieved;

		/// <summary>
		/// This Event is trigged when ServiceChannelClient Triggs an Error.
		/// for instanc ea timeout.
		/// </summary>
		public event ErrorRecievedEventHandler ErrorRecievedEvent;

		/// <summary>
		/// The ServiceChannel Client for subscribing or unsubscribing from events describing change of the configuration.
		/// </summary>
		public ServiceChannelClient ServiceChannelClient { get; private set; }


		/// <summary>
		/// Set true only when StartMessageCheck succeeds in BeginSession; AddWatch, RemoveWatch,
		/// CreateMessage and state-change reporting do nothing while it is false.
		/// </summary>
		private bool _serviceChannelIsConnected;

		/// <summary>
		/// Connect to the server executeing the ServiceChannelClient
		/// </summary>
		/// <param name="credentials"></param>
		/// <param name="serverAddress"></param>
		/// <param name="majorServerVersion">Server version major</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Credentials validation is catch by the global try/catch block")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "ServerUri is validated and log inside try/catch block")]
		public void Connect(ICredentials credentials, string serverAddress, int majorServerVersion)
		{
			try
			{
				// Becomes true only when a base address for the service channel is found;
				// otherwise no handlers are attached and no worker thread starts.
				bool startServiceChannel = false;
				ServiceChannelClient = new ServiceChannelClient();
				Uri serverUri = null;
				try
				{
					// A null or malformed address is only logged; serverUri then stays null, which
					// skips all credential handling below and leaves no base address.
					serverUri = new Uri(serverAddress);
				}
				catch (ArgumentNullException)
				{
					LogMessageError("ServiceChannelCommandService: Connect - error in serverUri: '{0}'", serverAddress);
				}
				catch (UriFormatException)
				{
					LogMessageError("ServiceChannelCommandService: Connect - error in serverUri: '{0}'", serverAddress);
				}
				string serviceChannelBaseUrl = null;
				if (serverUri != null)
				{
					NetworkCredential networkCredential = credentials.GetCredential(serverUri, "Negotiate");
					if (networkCredential != null)
					{
						ServiceChannelClient.GenericClient.IsWindows = true;
						int i = serverAddress.LastIndexOf(@"/", StringComparison.OrdinalIgnoreCase);
						if (i > 0)
						{
							Uri serviceChannelUriBase = new UriBuilder(serverUri.Scheme, serverUri.Host, serverUri.Port, "ManagementServer").Uri;
							serviceChannelBaseUrl = serviceChannelUriBase.AbsoluteUri + "/";
						}
					}
					else
					{
						// Otherwise a Basic credential is looked up; its user name is applied
						// below for any version, but a base address is derived only for major
						// version 6 or later.
						networkCredential = credentials.GetCredential(serverUri, "Basic");
						if (majorServerVersion >= 6)
						{
							ServiceChannelClient.GenericClient.IsWindows = false;
							if (!string.IsNullOrEmpty(serverAddress))
							{
								int i = serverAddress.LastIndexOf(@"/", StringComparison.OrdinalIgnoreCase);
								if (i > 0)
								{
									serviceChannelBaseUrl = serverAddress.Substring(0, i + 1);
								}
							}
						}
					}
					if (networkCredential != null && !string.IsNullOrEmpty(networkCredential.UserName))
					{
						string domain = "";
						if (!string.IsNullOrEmpty(networkCredential.Domain))
							domain = networkCredential.Domain + "\\";
						ServiceChannelClient.CommSettings.ConnectAsUserName = domain + networkCredential.UserName;
						ServiceChannelClient.CommSettings.ConnectAsPassword = SecureStringUtil.EncryptString(networkCredential.Password);
					}
				}
				// The time difference between client and server in minutes.
				string clockSkew = "300";
				// The skew string is parsed as minutes, and an empty or non-numeric value falls
				// back to 300.
				if (!string.IsNullOrEmpty(clockSkew))
				{
					int skew;
					if (int.TryParse(clockSkew, out skew))
						ServiceChannelClient.CommSettings.MaxClockSkewInMinutes = skew;
					else
						ServiceChannelClient.CommSettings.MaxClockSkewInMinutes = 300;
				}
				else
					ServiceChannelClient.CommSettings.MaxClockSkewInMinutes = 300;

				string baseUrl = "";
				//if there is no address to ServiceChannelService, use the address found from the server
				if (string.IsNullOrEmpty(baseUrl))
				{
					// Returning here happens before the text logger is created and leaves
					// _serviceChannelIsConnected unchanged.
					if (majorServerVersion < 3)
						return; //servers before version 3 have no ServiceChannelService
					// Without a derived base address, startServiceChannel stays false and Connect
					// ends with the session marked as not connected.
					if (!string.IsNullOrEmpty(serviceChannelBaseUrl))
					{
						ServiceChannelClient.CommSettings.ServiceChannelBaseUrl = serviceChannelBaseUrl;
						startServiceChannel = true;
					}
				}
				else
				{
					//an address is specified, so use that instead
					ServiceChannelClient.CommSettings.ServiceChannelBaseUrl = baseUrl;
					startServiceChannel = true;
				}
				// The text logger is created whether or not the channel is started.
				ServiceChannelClient.CreateTextLogger("ServiceChannelClient", "");

				if (startServiceChannel)
				{
					// Handlers are attached before BeginSession, but they queue events only while
					// _running is true, so anything raised before _running is set below is
					// dropped.
					ServiceChannelClient.ClientError += _serviceChannelClient_ClientError;
					ServiceChannelClient.MessageReceived += _serviceChannelClient_MessageReceived;
					ServiceChannelClient.ServerError += _serviceChannelClient_ServerError;
					ServiceChannelClient.GenericClient.MessageReceived += _client_MessageReceived;
					ServiceChannelClient.MsgChkStateChanged += _serviceChannelClient_MsgChkStateChanged;

					// BeginSession marks the session connected only if message checking starts; an
					// EndpointNotFoundException leaves it not connected, yet the worker is still
					// started below.
					BeginSession();
					// A fresh event is created for each start; the worker captures this instance,
					// so a worker from an earlier Connect keeps and disposes its own.
					_resetEvent = new AutoResetEvent(false);
					_running = true;
					// A background thread does not keep the process alive, and it takes the
					// caller's UI culture so that culture-dependent text produced on it matches
					// the caller's.
					Thread thread = new Thread(AsyncEventNotification);
					thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
					thread.Name = "Async ServiceChannel thread";
					thread.IsBackground = true;
					thread.Start();
				}
				else
				{
					_serviceChannelIsConnected = false;
				}
			}
			catch (Exception ex)
			{
				// Any other failure, including a null credentials object, is logged and leaves the
				// session not connected; Connect reports failures only through the log.
				_serviceChannelIsConnected = false;
				LogMessageError("ServiceChannelCommandService: Connect failed with exception. Error message: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Disconnect from server executeing ServiceChannelClient
		/// </summary>
		public void Disconnect()
		{
			// Treats the server as available, so message checking is told to stop.
			Disconnect(true);
		}

		/// <summary>
		/// Disconnect from server executeing ServiceChannelClien.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The interface is changed. I don't want to change the code behaviour")]
		public void Disconnect(bool serverIsAvailable)
		{
			try
			{
				// Cleared first so that callbacks still in flight stop queueing and the worker
				// leaves its loop within about a second.
				_running = false;
				if (ServiceChannelClient != null)
				{
					ServiceChannelClient.ClientError -= _serviceChannelClient_ClientError;
					ServiceChannelClient.MessageReceived -= _serviceChannelClient_MessageReceived;
					ServiceChannelClient.ServerError -= _serviceChannelClient_ServerError;
					ServiceChannelClient.GenericClient.MessageReceived -= _client_MessageReceived;
					ServiceChannelClient.MsgChkStateChanged -= _serviceChannelClient_MsgChkStateChanged;

					// The client is stopped and released only when a session was connected;
					// otherwise the reference stays set, with its handlers already removed.
					if (_serviceChannelIsConnected)
					{
						_serviceChannelIsConnected = false;
						// ForceStopMessageCheck is called only when the caller reports the server
						// as available.
						if (serverIsAvailable)
						{
							ServiceChannelClient.ForceStopMessageCheck(true);
						}
						ServiceChannelClient = null;
					}
				}
			}
			catch (Exception ex)
			{
				LogMessageError("ServiceChannelCommandService: Disconnect failed with exception. Error message: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Adding a subscription to a Watch.
		/// </summary>
		/// <param name="messageName"></param>
		public void AddWatch(string messageName)
		{
			try
			{
				// A name that is already watched is ignored, so repeated calls add it once;
				// nothing happens without a connected session.
				if (ServiceChannelClient != null && _serviceChannelIsConnected && !ServiceChannelClient.GenericClient.MessageWatchers.ContainsKey(messageName))
					ServiceChannelClient.GenericClient.MessageWatchers.Add(messageName);
			}
			catch (Exception ex)
			{
				LogMessageError("ServiceChannelCommandService: AddWatch failed with exception. Error message: {0}", ex.Message);
				// The original exception is only logged; callers receive a new Exception that
				// carries the ServiceChannelError resource text.
				throw new Exception(Resources.ServiceChannelError);
			}
		}

		/// <summary>
		/// Remove the subscription to a watch.
		/// </summary>
		/// <param name="messageName"></param>
		public void RemoveWatch(string messageName)
		{
			try
			{
				// Removing a name that is not being watched does nothing.
				if (ServiceChannelClient != null && _serviceChannelIsConnected && ServiceChannelClient.GenericClient.MessageWatchers.ContainsKey(messageName))
					ServiceChannelClient.GenericClient.MessageWatchers.Remove(messageName);
			}
			catch (Exception ex)
			{
				LogMessageError("ServiceChannelCommandService: RemoveWatch failed with exception. Error message: {0}", ex.Message);
				throw new Exception(Resources.ServiceChannelError);
			}
		}

		/// <summary>
		/// Creates a message and sends it through the ServiceChannel
		/// </summary>
		/// <param name="messageName">type of message</param>
		/// <param name="data">data to be part of the messae</param>
		public void CreateMessage(string messageName, Dictionary<string, string> data)
		{
			try
			{
				if (ServiceChannelClient != null && _serviceChannelIsConnected)
				{
					Message message = new Message(messageName);
					// Each dictionary entry becomes one data pair on a single message; a null
					// dictionary throws here and reaches the caller as the ServiceChannelError
					// exception.
					foreach (string key in data.Keys)
					{
						message.Data.Add(key, data[key]);
					}
					List<Message> messageList = new List<Message>();
					messageList.Add(message);
					// The message is sent as a one-element list.
					ServiceChannelClient.GenericClient.CreateMessages(messageList);
				}
			}
			catch (Exception ex)
			{
				LogMessageError("ServiceChannelCommandService: CreateMessage failed with exception. Error message: {0}", ex.Message);
				throw new Exception(Resources.ServiceChannelError);
			}
		}

		/// <summary>
		/// Adding a subscription of specific watch to events of changed configuration.
		/// </summary>
		/// <param name="watch"></param>
		public void AddWatch(Watches watch)
		{
			try
			{
				if (ServiceChannelClient != null && _serviceChannelIsConnected)
				{
					// GetWatch maps the enum value to a watch object whose MessageTypeName is the
					// key in Watchers; an unmapped value gives null and the call does nothing.
					Watch tmpWatch = GetWatch(watch);
					if (tmpWatch != null && !ServiceChannelClient.Watchers.ContainsKey(tmpWatch.MessageTypeName))
						ServiceChannelClient.Watchers.Add(tmpWatch.MessageTypeName);
				}
			}
			catch (Exception ex)
			{
				LogMessageError("ServiceChannelCommandService: AddWatch failed with exception. Error message: {0}", ex.Message);
				throw new Exception(Resources.ServiceChannelError);
			}
		}

		/// <summary>
		/// Removing a subscription of specific watch.
		/// </summary>
		/// <param name="watch"></param>
		public void RemoveWatch(Watches watch)
		{
			try
			{
				if (ServiceChannelClient != null && _serviceChannelIsConnected)
				{
					Watch tmpWatch = GetWatch(watch);
					if (tmpWatch != null && ServiceChannelClient.Watchers.ContainsKey(tmpWatch.MessageTypeName))
						ServiceChannelClient.Watchers.Remove(tmpWatch.MessageTypeName);
				}
			}
			catch (Exception ex)
			{
				LogMessageError("ServiceChannelCommandService: RemoveWatch failed with exception. Error message: {0}", ex.Message);
				throw new Exception(Resources.ServiceChannelError);
			}
		}

		/// <summary>
		/// Only VideoWallChanged, MonitorViewChanged, MonitorChanged and RecordingServerActivated
		/// produce a watch; every other value returns null.
		/// </summary>
		private static Watch GetWatch(Watches watch)
		{
			Watch tmpWatch = null;

			switch (watch)
			{
				case Watches.MonitorViewChanged:
					tmpWatch = new WatchMonitorViewChanged();
					break;
				case Watches.MonitorChanged:
					tmpWatch = new WatchMonitorChanged();
					break;
				case Watches.RecordingServerActivated:
					tmpWatch = new WatchRecordingServerActivated();
					break;
				case Watches.VideoWallChanged:
					tmpWatch = new WatchVideoWallChanged();
					break;
				case Watches.RetrievalTaskChanged:
					break;
				case Watches.RecordingsChanged:
					break;
				default:
					break;
			}
			return tmpWatch;
		}

		/// <summary>
		/// All possible watches, related to configuration change.
		/// </summary>
		public enum Watches
		{
			/// <summary>
			/// Watch for changes to the VideoWall
			/// </summary>
			VideoWallChanged,
			/// <summary>
			/// Watch for changes to the VideoWallPreset (not used)
			/// </summary>
			VideoWallPresetChanged,
			/// <summary>
			/// Watch for changes to the VideoWallMonitor (not used)
			/// </summary>
			VideoWallMonitorChanged,
			/// <summary>
			/// Watch for changes to the ViewLayout (not used)
			/// </summary>
			ViewLayoutChanged,
			/// <summary>
			/// Watch for changes to the ViewLayoutGroup (not used)
			/// </summary>
			ViewLayoutGroupChanged,
			/// <summary>
			/// Watch for changes to the View (not used)
			/// </summary>
			ViewChanged,
			/// <summary>
			/// Watch for changes to the ViewGroup (not used)
			/// </summary>
			ViewGroupChanged,
			/// <summary>
			/// Watch for changes to the ViewItem (not used)
			/// </summary>
			ViewItemChanged,
			/// <summary>
			/// Watch for changes to the MonitorView, events are emitted when view is set or set to nothing.
			/// </summary>
			MonitorViewChanged,
			/// <summary>
			/// Watch for changes to the Monitor
			/// </summary>
			MonitorChanged,
			/// <summary>
			/// Watch for changes to the RetrievalTask (not used)
			/// </summary>
			RetrievalTaskChanged,
			/// <summary>
			/// Watch for changes to the Recordings (not used)
			/// </summary>
			RecordingsChanged,
			/// <summary>
			/// Watch for when RecordingServers begins working
			/// </summary>
			RecordingServerActivated,
			/// <summary>
			/// Watch for EdgeJobUpdated (not used)
			/// </summary>
			EdgeJobUpdated
		};

		/// <summary>
		/// Handler for errors and state changes of the ServiceChannel.
		/// </summary>
		public delegate void ErrorRecievedEventHandler(object sender, ErrorRecievedEventArgs e);

		/// <summary>
		/// Handler for messages received through the ServiceChannel.
		/// </summary>
		public delegate void MessageRecievedEventHandler(object sender, MessageRecievedListEventArgs e);

		/// <summary>
		/// Handler for configuration changes received through the ServiceChannel.
		/// </summary>
		public delegate void ServiceChannelEventHandler(object sender, AllServiceChannelData e);

		/// <summary>
		/// Runs on the worker thread and does nothing when no one has subscribed.
		/// </summary>
		private void FireErrorMessageRecived(ErrorRecievedEventArgs e)
		{
			if (ErrorRecievedEvent != null)
				ErrorRecievedEvent(this, e);
		}

		private void BeginSession()
		{
			if (ServiceChannelClient != null)
			{
				try
				{
					// Exceptions other than EndpointNotFoundException propagate to Connect's
					// catch, which marks the session not connected.
					ServiceChannelClient.StartMessageCheck();
					_serviceChannelIsConnected = true;
				}
				catch (EndpointNotFoundException)
				{
					_serviceChannelIsConnected = false;
				}
			}
		}
		/// <summary>
		/// Both helpers log under the ServiceChannelWallClient source; the first argument to Log is
		/// false for debug entries and true for errors.
		/// </summary>
		private static void LogMessageDebug(string message, params object[] args)
		{
			EnvironmentManager.Instance.Log(false, "ServiceChannelWallClient", message, args);
		}
		private static void LogMessageError(string message, params object[] args)
		{
			EnvironmentManager.Instance.Log(true, "ServiceChannelWallClient", message, args);
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void AsyncEventNotification()
		{
			// Keeps its own reference because Connect may replace _resetEvent; this instance is
			// the one disposed when the loop ends.
			AutoResetEvent resetEvent = _resetEvent;
			while (_running)
			{
				// The one-second timeout lets the loop re-check _running even when nothing is
				// signalled; because the event resets itself, a single wake-up empties every item
				// queued so far.
				if (resetEvent.WaitOne(1000))
				{
					if (!_running)
						break;
					// Queued items are handled in arrival order, each inside its own try block, so
					// one failing item does not stop the rest.
					while (_queue.Count > 0)
					{
						object taskObject = _queue.Dequeue();
						try
						{
							if (taskObject is MessageReceivedEventArgs)
							{
								MessageReceivedEventArgs e = taskObject as MessageReceivedEventArgs;
								// Configuration-change messages are grouped by type into one
								// AllServiceChannelData and raised as a single
								// ServiceChannelEventRecieved; with no subscriber the item is
								// discarded.
								if (e != null && ServiceChannelEventRecieved != null)
								{
									AllServiceChannelData data = new AllServiceChannelData();

									Guid id;
									Guid id2;
									Action action;

									foreach (var msg in e.VideoWallChangedMsgs)
									{
										id = msg.Data.ConfigID.Value;
										// ConvertAction maps the change kind, and any value other
										// than Added, Deleted or Updated becomes Unknown.
										action = ConvertAction(msg.Data.ConfigChange.Value);
										data.VideoWallChanges.Add(new VideoWallChangedData(id, action));
									}

									foreach (var msg in e.MonitorViewChangedMsgs)
									{
										id = msg.Data.ConfigID.Value;
										id2 = msg.Data.VideoWallID.Value;
										action = ConvertAction(msg.Data.ConfigChange.Value);
										data.MonitorViewChanges.Add(new MonitorViewChangedData(id, id2, action));
									}

									foreach (var msg in e.MonitorChangedMsgs)
									{
										id = msg.Data.ConfigID.Value;
										id2 = msg.Data.VideoWallID.Value;
										action = ConvertAction(msg.Data.ConfigChange.Value);
										data.MonitorChanges.Add(new MonitorChangedData(id, id2, action));
									}

									foreach (var msg in e.RecordingServerActivatedMsgs)
									{
										id = msg.Data.ConfigId.Value;
										action = ConvertAction(msg.Data.ConfigChange.Value);
										data.RecorderChanges.Add(new RecorderChangedData(id, action));

										EnvironmentManager.Instance.Log(false, "MelvorixWall", "Recording Server update" + msg.MessageTypeName + " - " + msg.Data.ConfigId.Value);
									}

									ServiceChannelEventRecieved(this, data);
								}
							}
							else if (taskObject is VideoOS.SCH.Clients.Generic.MessageReceivedEventArgs)
							{
								VideoOS.SCH.Clients.Generic.MessageReceivedEventArgs e = taskObject as VideoOS.SCH.Clients.Generic.MessageReceivedEventArgs;
								// Generic messages are copied into ServiceChannelRecievedMessage
								// objects with their type name, creation time and every key/value
								// pair, then raised together as one list.
								if (e != null && MessageRecieved != null)
								{
									List<ServiceChannelRecievedMessage> recievedMessages = new List<ServiceChannelRecievedMessage>();
									foreach (Message tmsg in e.MessagesReceived)
									{
										ServiceChannelRecievedMessage msg = new ServiceChannelRecievedMessage(tmsg.MessageTypeName, tmsg.Created);
										foreach (MessageData tdata in tmsg.Data)
										{
											msg.Data.Add(tdata.Key, tdata.Value);
										}
										recievedMessages.Add(msg);
									}
									MessageRecievedListEventArgs m = new MessageRecievedListEventArgs(recievedMessages);
									MessageRecieved(this, m);
								}
							}
							else if (taskObject is ServerErrorEventArgs)
							{
								// Server errors are only logged at debug level, and none of their
								// details are recorded.
								ServerErrorEventArgs e = taskObject as ServerErrorEventArgs;
								string msg = "ServiceChannelClient: Server error occured.";
								LogMessageDebug(msg);
							}
							else if (taskObject is ClientErrorEventArgs)
							{
								ClientErrorEventArgs e = taskObject as ClientErrorEventArgs;
								// A missing service registration disables the channel: Disconnect
								// clears _running, so the loop ends once the queue is empty, and
								// subscribers receive a Running-type error message.
								if (e.ClientException is NoRegisteredServiceUrlsFoundException)
								{
									Disconnect();
									FireErrorMessageRecived(new ErrorRecievedEventArgs(new ServiceChannelErrorRecievedMessage(Resources.ServiceChannelError, ServiceChannelErrorRecievedMessage.ErrorType.Running)));
									LogMessageDebug("ServiceChannelClient: No registration found. ServiceChannel is disabled");
								}
								else
									LogMessageError("ServiceChannelClient: Client error occured. Message: {0}", e.ClientException.Message);
							}
							else if (taskObject is MsgChkStateChangedEventArgs)
							{
								// State changes are reported only while a session is connected, so
								// after Disconnect they are ignored.
								if (_serviceChannelIsConnected)
								{
									MsgChkStateChangedEventArgs e = taskObject as MsgChkStateChangedEventArgs;
									LogMessageDebug("ServiceChannel is switching state. OldState: {0}, NewState: {1}", e.OldState, e.NewState);
									ErrorRecievedEventArgs args = null;
									// Stopped, RunningError and Running map to the matching error
									// types; any other state is logged but raises nothing.
									if (e.NewState == MsgChkStateEnum.Stopped)
									{
										args = new ErrorRecievedEventArgs(new ServiceChannelErrorRecievedMessage(Resources.ServiceChannelError, ServiceChannelErrorRecievedMessage.ErrorType.Stopped));
									}
									else if (e.NewState == MsgChkStateEnum.RunningError)
									{
										args = new ErrorRecievedEventArgs(new ServiceChannelErrorRecievedMessage(Resources.ServiceChannelError, ServiceChannelErrorRecievedMessage.ErrorType.RunningError));
									}
									else if (e.NewState == MsgChkStateEnum.Running)
									{
										args = new ErrorRecievedEventArgs(new ServiceChannelErrorRecievedMessage(Resources.ServiceChannelError, ServiceChannelErrorRecievedMessage.ErrorType.Running));
									}

									if (args != null)
										FireErrorMessageRecived(args);
								}
							}
						}
						catch (Exception ex)
						{
							// Exceptions from subscriber handlers or from reading message data go
							// to the platform exception handler, and the loop goes on.
							EnvironmentManager.Instance.ExceptionHandler("ServiceChannelWallClient", ex);
						}
					}
				}
			}
			// Runs once the loop has ended, whether through Disconnect or through the
			// missing-registration path.
			resetEvent.Dispose();
		}

		/// <summary>
		/// Every client callback follows the same pattern: it queues its arguments and signals the
		/// worker, so no client thread runs subscriber code.
		/// </summary>
		private void _serviceChannelClient_MessageReceived(object sender, MessageReceivedEventArgs e)
		{
			if (_running)
			{
				_queue.Enqueue(e);
				_resetEvent.Set();
			}
		}
		private void _client_MessageReceived(object sender, VideoOS.SCH.Clients.Generic.MessageReceivedEventArgs e)
		{
			if (_running)
			{
				_queue.Enqueue(e);
				_resetEvent.Set();
			}
		}
		private static Action ConvertAction(ConfigChangeEnum action)
		{
			switch (action)
			{
				case ConfigChangeEnum.Added: return Action.Added;
				case ConfigChangeEnum.Deleted: return Action.Deleted;
				case ConfigChangeEnum.Updated: return Action.Updated;
				default: return Action.Unknown;
			}
		}

		private void _serviceChannelClient_ServerError(object sender, ServerErrorEventArgs e)
		{
			if (_running)
			{
				_queue.Enqueue(e);
				_resetEvent.Set();
			}
		}

		private void _serviceChannelClient_ClientError(object sender, ClientErrorEventArgs e)
		{
			if (_running)
			{
				_queue.Enqueue(e);
				_resetEvent.Set();
			}
		}

		private void _serviceChannelClient_MsgChkStateChanged(object sender, MsgChkStateChangedEventArgs e)
		{
			if (_running)
			{
				_queue.Enqueue(e);
				_resetEvent.Set();
			}
		}
	}
}
