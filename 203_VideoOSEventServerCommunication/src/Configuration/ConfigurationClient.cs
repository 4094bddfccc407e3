using System;
using System.Threading;
using System.Collections.Generic;
using System.Net.Sockets;

using System.ServiceModel;

namespace VideoOS.EventServer.Communication.Configuration
{
	/// <summary>
	/// Client for configuration service
	/// </summary>
	public abstract class ConfigurationClient
	{
		#region Private fields
        /// <summary>
        /// Static, so request ids are unique across all client instances in the process, not per
        /// instance. Interlocked.Increment wraps to int.MinValue after int.MaxValue, so ids can go
        /// negative after about two billion requests.
        /// </summary>
        private static int _requestNumber = 0;        
        private Thread _thread;
        /// <summary>
        /// Written by Open and Close on the caller thread and read by the worker without a lock or
        /// volatile.
        /// </summary>
        private bool _close;
        Queue<RequestObject> _requests = new Queue<RequestObject>();
        private object _threadLock = new object();

        public delegate void GetEventTypesForUserHandler(int requestId, EventType[] eventTypes);
        public event GetEventTypesForUserHandler GetEventTypesForUserEvent;

        public delegate void GetDisableAlarmItemsHandler(int requestId, DisableAlarmItem[] disableAlarmItems);
        public event GetDisableAlarmItemsHandler GetDisableAlarmItemsEvent;

        public delegate void AddDisableAlarmItemsHandler(int requestId);
        public event AddDisableAlarmItemsHandler AddDisableAlarmItemsEvent;

        public delegate void ModifyDisableAlarmItemHandler(int requestId);
        public event ModifyDisableAlarmItemHandler ModifyDisableAlarmItemEvent;

        public delegate void DeleteDisableAlarmItemHandler(int requestId);
        public event DeleteDisableAlarmItemHandler DeleteDisableAlarmItemEvent;

        public delegate void GetSuppressStatusItemsHandler(int requestId, SuppressStatusItem[] suppressStatusItems);
        public event GetSuppressStatusItemsHandler GetSuppressStatusItemsEvent;

        public delegate void AddSuppressStatusItemsHandler(int requestId);
        public event AddSuppressStatusItemsHandler AddSuppressStatusItemsEvent;

        public delegate void ModifySuppressStatusItemHandler(int requestId);
        public event ModifySuppressStatusItemHandler ModifySuppressStatusItemEvent;

        public delegate void DeleteSuppressStatusItemHandler(int requestId);
        public event DeleteSuppressStatusItemHandler DeleteSuppressStatusItemEvent;

        public delegate void FaultExceptionHandler(Exception error);
        public event FaultExceptionHandler FaultExceptionEvent;
		#endregion
		#region Events firing
		/// <summary>
		/// All Fire methods run on the worker thread, not on the caller's thread, so handlers that
		/// touch UI must marshal themselves. A handler that throws is caught by the loop and
		/// reported as a fault for that request.
		/// </summary>
		private void FireGetEventTypesForUser(int requestId, EventType[] eventTypes)
		{
			// The event field is read twice. A handler removed from another thread between the
			// check and the call can leave the second read null.
			if(GetEventTypesForUserEvent != null)
				GetEventTypesForUserEvent(requestId, eventTypes);
		}

		private void FireGetDisableAlarmItems(int requestId, DisableAlarmItem[] disableAlarmItems)
		{
			if(GetDisableAlarmItemsEvent != null)
				GetDisableAlarmItemsEvent(requestId, disableAlarmItems);
		}

		private void FireAddDisableAlarmItems(int requestId)
		{
			if(AddDisableAlarmItemsEvent != null)
				AddDisableAlarmItemsEvent(requestId);
		}

		private void FireModifyDisableAlarmItem(int requestId)
		{
			if(ModifyDisableAlarmItemEvent != null)
				ModifyDisableAlarmItemEvent(requestId);
		}

		private void FireDeleteDisableAlarmItem(int requestId)
		{
			if(DeleteDisableAlarmItemEvent != null)
				DeleteDisableAlarmItemEvent(requestId);
		}

		private void FireGetSuppressStatusItems(int requestId, SuppressStatusItem[] suppressStatusItems)
		{
			if(GetSuppressStatusItemsEvent != null)
				GetSuppressStatusItemsEvent(requestId, suppressStatusItems);
		}

		private void FireAddSuppressStatusItems(int requestId)
		{
			if(AddSuppressStatusItemsEvent != null)
				AddSuppressStatusItemsEvent(requestId);
		}

		private void FireModifySuppressStatusItem(int requestId)
		{
			if(ModifySuppressStatusItemEvent != null)
				ModifySuppressStatusItemEvent(requestId);
		}

		private void FireDeleteSuppressStatusItem(int requestId)
		{
			if(DeleteSuppressStatusItemEvent != null)
				DeleteSuppressStatusItemEvent(requestId);
		}

		private void FireFaultException(Exception error)
		{
			if(FaultExceptionEvent != null)
				FaultExceptionEvent(error);
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Open connection to Configuration Server
		/// </summary>
        public virtual void Open()
        {
	        _close = false;
			// Calling Open twice without Close starts a second worker over the same queue and
			// overwrites the reference to the first, so Close would join only the newer thread.
			_thread = new Thread(ThreadLoop);
			_thread.IsBackground = true;
			_thread.Name = "ConfigurationClientThread";
			_thread.Start();
        }

        /// <summary>
        /// Close connection to Configuration Server
        /// </summary>
        public virtual void Close()
        {
	        // Only a flag. Close waits in Join for the current request to finish and for the 50 ms
	        // sleep to end before the loop sees it, so Close can block as long as the slowest
	        // server call. Requests still in the queue stay there and are neither run nor
	        // reported.
	        _close = true;
	        if (_thread != null)
	        {
		        _thread.Join();
		        _thread = null;
	        }
        }
		#endregion

		#region Internal thread loop and abstract methods

        
        /// <summary>
        /// Worker loop for Open. Takes at most one request per pass and then sleeps 50 ms, so the
        /// queue drains at no more than about 20 requests a second. A caller that queues 100
        /// requests at once waits at least five seconds for the last result. Requests run strictly
        /// in the order they were queued, one at a time, on this thread.
        /// </summary>
        private void ThreadLoop()
		{
			try
			{
				while (!_close)
				{
					try
					{
						RequestObject r = null;
						// The queue is shared with the Begin methods on caller threads. Every
						// Enqueue and Dequeue must happen under this lock because Queue<T> is not
						// thread safe.
						lock (_threadLock)
						{
							if (_requests.Count > 0)
								r = _requests.Dequeue();
						}
						// An empty queue leaves r null, so the pass only sleeps.
						if (r != null)
						{
							// Type checks run in this order, and a request type with no branch is
							// dequeued and dropped with no event and no fault. A new request type
							// needs both a Begin method and a branch here.
							if (r is GetEventTypesForUserRequestObject)
							{
								GetEventTypesForUserRequestObject gg = r as GetEventTypesForUserRequestObject;
								EventType[] eventTypes = GetEventTypesForUser(gg.SourceId, gg.LanguageId);
								FireGetEventTypesForUser(gg.RequestId, eventTypes);
							}
							else if (r is GetDisableAlarmItemsRequestObject)
							{
								GetDisableAlarmItemsRequestObject gg = r as GetDisableAlarmItemsRequestObject;
								// The language comes from the worker thread's UI culture, not from
								// the caller. The request object carries no language, so setting a
								// culture on the calling thread has no effect here.
								DisableAlarmItem[] das = GetDisableAlarmItems(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
								FireGetDisableAlarmItems(gg.RequestId, das);
							}
							else if (r is AddDisableAlarmItemsRequestObject)
							{
								AddDisableAlarmItemsRequestObject gg = r as AddDisableAlarmItemsRequestObject;
								AddDisableAlarmItems(gg.DisableAlarmItems);
								FireAddDisableAlarmItems(gg.RequestId);
							}
							else if (r is ModifyDisableAlarmItemRequestObject)
							{
								ModifyDisableAlarmItemRequestObject gg = r as ModifyDisableAlarmItemRequestObject;
								ModifyDisableAlarmItem(gg.DisableAlarmItem);
								FireModifyDisableAlarmItem(gg.RequestId);
							}
							else if (r is DeleteDisableAlarmItemRequestObject)
							{
								DeleteDisableAlarmItemRequestObject gg = r as DeleteDisableAlarmItemRequestObject;
								DeleteDisableAlarmItem(gg.SourceId, gg.DisableAlarmItemId);
								FireDeleteDisableAlarmItem(gg.RequestId);
							}
							else if (r is GetSuppressStatusItemsRequestObject)
							{
								GetSuppressStatusItemsRequestObject gg = r as GetSuppressStatusItemsRequestObject;
								SuppressStatusItem[] ssis = GetSuppressStatusItems();
								FireGetSuppressStatusItems(gg.RequestId, ssis);
							}
							else if (r is AddSuppressStatusItemsRequestObject)
							{
								AddSuppressStatusItemsRequestObject gg = r as AddSuppressStatusItemsRequestObject;
								AddSuppressStatusItems(gg.SuppressStatusItems);
								FireAddSuppressStatusItems(gg.RequestId);
							}
							else if (r is ModifySuppressStatusItemRequestObject)
							{
								ModifySuppressStatusItemRequestObject gg = r as ModifySuppressStatusItemRequestObject;
								ModifySuppressStatusItem(gg.SuppressStatusItem);
								FireModifySuppressStatusItem(gg.RequestId);
							}
							else if (r is DeleteSuppressStatusItemRequestObject)
							{
								DeleteSuppressStatusItemRequestObject gg = r as DeleteSuppressStatusItemRequestObject;
								DeleteSuppressStatusItem(gg.SourceId, gg.SuppressStatusItemId);
								FireDeleteSuppressStatusItem(gg.RequestId);
							}
							else if (r is ClientSessionHeartbeatRequestObject)
							{
								ClientSessionHeartbeat((r as ClientSessionHeartbeatRequestObject).HeartbeatParams);
							}
						}
					}
					catch (Exception ex)
					{
						// Reports the failure and goes on with the next pass. The request that
						// threw is already dequeued and is not retried, and its completion event
						// never fires. A caller waiting on a request id must also listen to
						// FaultExceptionEvent, whose Exception does not carry the request id.
						FireFaultException(ex);
					}
					Thread.Sleep(50);
				}
			}
			catch (Exception ex)
			{
				// Only reached if something outside the inner try throws, such as the sleep. The
				// loop then ends and queued requests are no longer processed until Open starts a
				// new thread.
				FireFaultException(ex);
			}
		}
		#endregion

        #region Public methods
        /// <summary>
        /// Takes the id of a request that the caller files before it queues the request (with the Begin overloads that
        /// take a request id), so that an answer that comes at once already finds what it answers.
        /// </summary>
        public int NextRequestId()
        {
            return Interlocked.Increment(ref _requestNumber);
        }

        public void BeginGetEventTypesForUser(int requestId, Guid sourceId, string languageId)
        {
            lock (_threadLock)
            {
                _requests.Enqueue(new GetEventTypesForUserRequestObject(requestId, sourceId, languageId));
            }
        }

        public void BeginAddDisableAlarmItems(int requestId, DisableAlarmItem[] disableAlarmItems)
        {
            lock (_threadLock)
            {
                _requests.Enqueue(new AddDisableAlarmItemsRequestObject(requestId, disableAlarmItems));
            }
        }

        public void BeginModifyDisableAlarmItem(int requestId, DisableAlarmItem disableAlarmItem)
        {
            lock (_threadLock)
            {
                _requests.Enqueue(new ModifyDisableAlarmItemRequestObject(requestId, disableAlarmItem));
            }
        }

        public void BeginDeleteDisableAlarmItem(int requestId, Guid sourceId, Guid disableAlarmItemId)
        {
            lock (_threadLock)
            {
                _requests.Enqueue(new DeleteDisableAlarmItemRequestObject(requestId, sourceId, disableAlarmItemId));
            }
        }

        public void BeginAddSuppressStatusItems(int requestId, SuppressStatusItem[] suppressStatusItems)
        {
            lock (_threadLock)
            {
                _requests.Enqueue(new AddSuppressStatusItemsRequestObject(requestId, suppressStatusItems));
            }
        }

        public void BeginModifySuppressStatusItem(int requestId, SuppressStatusItem suppressStatusItem)
        {
            lock (_threadLock)
            {
                _requests.Enqueue(new ModifySuppressStatusItemRequestObject(requestId, suppressStatusItem));
            }
        }

        public void BeginDeleteSuppressStatusItem(int requestId, Guid sourceId, Guid suppressStatusItemId)
        {
            lock (_threadLock)
            {
                _requests.Enqueue(new DeleteSuppressStatusItemRequestObject(requestId, sourceId, suppressStatusItemId));
            }
        }

        public abstract EventType[] GetEventTypesForUser(Guid sourceId, string languageId);
        public int BeginGetEventTypesForUser(Guid sourceId, string languageId)
        {
	        // The id is taken before the request is queued, so ids are increasing in queue order
	        // within one instance only while callers do not race. Two threads can take ids 5 and 6
	        // and queue them as 6 then 5.
	        int requestId = Interlocked.Increment(ref _requestNumber);
	        lock (_threadLock)
	        {
		        // Queuing never waits for the server. The returned id is the only link between
		        // this call and the later GetEventTypesForUserEvent or FaultExceptionEvent.
		        _requests.Enqueue(new GetEventTypesForUserRequestObject(requestId, sourceId, languageId));
	        }
	        return requestId;
        }
        
        public abstract DisableAlarmItem[] GetDisableAlarmItems(string languageId);
        public int BeginGetDisableAlarmItems()
        {
	        int requestId = Interlocked.Increment(ref _requestNumber);
	        lock (_threadLock)
	        {
		        _requests.Enqueue(new GetDisableAlarmItemsRequestObject(requestId));
	        }
	        return requestId;
        }

        public abstract void AddDisableAlarmItems(DisableAlarmItem[] disableAlarmItems);
        public int BeginAddDisableAlarmItems(DisableAlarmItem[] disableAlarmItems)
        {
	        int requestId = Interlocked.Increment(ref _requestNumber);
	        lock (_threadLock)
	        {
		        // The array reference is stored as is and read later on the worker thread. Changes
		        // the caller makes to the array before the request runs are what gets sent.
		        _requests.Enqueue(new AddDisableAlarmItemsRequestObject(requestId, disableAlarmItems));
	        }
	        return requestId;
        }

        public abstract void ModifyDisableAlarmItem(DisableAlarmItem disableAlarmItem);
        public int BeginModifyDisableAlarmItem(DisableAlarmItem disableAlarmItem)
        {
	        int requestId = Interlocked.Increment(ref _requestNumber);
	        lock (_threadLock)
	        {
		        // The item reference is kept, not a copy, so the state at processing time is what
		        // is modified on the server.
		        _requests.Enqueue(new ModifyDisableAlarmItemRequestObject(requestId, disableAlarmItem));
	        }
	        return requestId;
        }

        public abstract void DeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmItemId);
        public int BeginDeleteDisableAlarmItem(Guid sourceId, Guid disableAlarmItemId)
        {
	        int requestId = Interlocked.Increment(ref _requestNumber);
	        lock (_threadLock)
	        {
		        _requests.Enqueue(new DeleteDisableAlarmItemRequestObject(requestId, sourceId, disableAlarmItemId));
	        }
	        return requestId;
        }

        public abstract HeartbeatResp ClientSessionHeartbeat(HeartbeatParams heartbeatParams);
        /// <summary>
        /// Queues a heartbeat of the client session; the caller gives the request id
        /// </summary>
        public void BeginClientSessionHeartbeat(int requestId, HeartbeatParams heartbeatParams)
        {
	        lock (_threadLock)
	        {
		        _requests.Enqueue(new ClientSessionHeartbeatRequestObject(requestId, heartbeatParams));
	        }
        }

        public abstract UpdateEventsExpirationResp UpdateEventsExpiration(UpdateEventsExpirationParams updateEventsExpirationParams);

        /// <summary>
        /// The major version of the event server that the client was made for (from its registration).
        /// </summary>
        public abstract int EventServerVersion { get; }

        public abstract GetEventRetentionResp GetEventRetention(GetEventRetentionParams getEventRetentionParams);

        public abstract GetDefaultEventRetentionResp GetDefaultEventRetention(GetDefaultEventRetentionParams getDefaultEventRetentionParams);

        public abstract SetEventRetentionResp SetEventRetention(SetEventRetentionParams setEventRetentionParams);

        /// <summary>
        /// The alarm priorities, states, categories and close reasons that the event server holds.
        /// </summary>
        public abstract AlarmDataSettings GetAlarmDataSettings();

        public abstract SoundConfigurationItem[] GetSoundConfiguration();
        public abstract SoundDataItem DownloadSound(Guid id);

        public abstract AlarmDefinition GetAlarmDefinition(Guid alarmDefinitionId);
        public abstract AlarmDefinition[] GetAlarmDefinitions();
        public abstract bool CreateAlarmDefinition(AlarmDefinition alarmDefinition);
        public abstract bool UpdateAlarmDefinition(AlarmDefinition alarmDefinition);
        public abstract bool DeleteAlarmDefinition(Guid alarmDefinitionId);
        public abstract TimeProfileDefinition[] GetTimeProfileDefinitions();
        public abstract bool CreateTimeProfileDefinition(TimeProfileDefinition CreateTimeProfileDefinition);
        public abstract bool UpdateTimeProfileDefinition(TimeProfileDefinition UpdateTimeProfileDefinition);
        public abstract bool DeleteTimeProfileDefinition(Guid timeprofileDefinitionId);
        public abstract GeneralSettings GetGeneralSettings();
        // Both clients write the general settings (the management server's (082) Configuration API calls it here).
        public abstract bool SetGeneralSettings(GeneralSettings generalSettings);
        public abstract EventType[] GetEventTypes();
        public abstract EventType[] GetEventTypes(System.Globalization.CultureInfo culture);
        public abstract EventTypeGroup[] GetEventTypeGroups();
        public abstract Tuple<Guid, Guid>[] GetPrioritySoundMappings();

        public abstract SuppressStatusItem[] GetSuppressStatusItems();
        public int BeginGetSuppressStatusItems()
        {
	        int requestId = Interlocked.Increment(ref _requestNumber);
	        lock (_threadLock)
	        {
		        _requests.Enqueue(new GetSuppressStatusItemsRequestObject(requestId));
	        }
	        return requestId;
        }

        public abstract void AddSuppressStatusItems(SuppressStatusItem[] suppressStatusItems);
        public int BeginAddSuppressStatusItems(SuppressStatusItem[] suppressStatusItems)
        {
	        int requestId = Interlocked.Increment(ref _requestNumber);
	        lock (_threadLock)
	        {
		        _requests.Enqueue(new AddSuppressStatusItemsRequestObject(requestId, suppressStatusItems));
	        }
	        return requestId;
        }

        public abstract void ModifySuppressStatusItem(SuppressStatusItem suppressStatusItem);
        public int BeginModifySuppressStatusItem(SuppressStatusItem suppressStatusItem)
        {
	        int requestId = Interlocked.Increment(ref _requestNumber);
	        lock (_threadLock)
	        {
		        _requests.Enqueue(new ModifySuppressStatusItemRequestObject(requestId, suppressStatusItem));
	        }
	        return requestId;
        }

        public abstract void DeleteSuppressStatusItem(Guid sourceId, Guid suppressStatusItemId);
        public int BeginDeleteSuppressStatusItem(Guid sourceId, Guid suppressStatusItemId)
        {
	        int requestId = Interlocked.Increment(ref _requestNumber);
	        lock (_threadLock)
	        {
		        _requests.Enqueue(new DeleteSuppressStatusItemRequestObject(requestId, sourceId, suppressStatusItemId));
	        }
	        return requestId;
        }

        /// <summary>
        /// Provided by the derived client. This class never reads it, and the worker thread runs
        /// whether or not the connection is open.
        /// </summary>
        public abstract System.ServiceModel.CommunicationState State { get; }
        
        #endregion
	}
	#region Request objects and event arguments
	/// <summary>
	/// Base request object
	/// </summary>
	public class RequestObject
	{
		private int _requestId;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="requestId">Request identifier</param>
		public RequestObject(int requestId)
		{
			_requestId = requestId;
		}
		/// <summary>
		/// The request id delivered as arguments
		/// </summary>
		public int RequestId { get { return _requestId; } }
	}

	/// <summary>
	/// Request object for get event types for user
	/// </summary>
	public class GetEventTypesForUserRequestObject : RequestObject
	{
		private Guid _sourceId;
		private string _languageId;

		/// <summary>
		/// The requests for gettings eventTypes for a valid user
		/// </summary>
		/// <param name="requestId">Request identifier</param>
		/// <param name="sourceId">The source being queried</param>
		/// <param name="languageId">The language identifier</param>
		public GetEventTypesForUserRequestObject(int requestId, Guid sourceId, string languageId)
			: base(requestId)
		{
			_sourceId = sourceId;
			_languageId = languageId;
		}

		/// <summary>
		/// Get the language identifier of the request
		/// </summary>
		public string LanguageId { get { return _languageId; } }
		/// <summary>
		/// The source being queried
		/// </summary>
		public Guid SourceId { get { return _sourceId; } }
	}
	
	/// <summary>
	/// Request object for get disable alarm items
	/// </summary>
	public class GetDisableAlarmItemsRequestObject : RequestObject
	{
		/// <summary>
		/// The requests for gettings disable alarm items
		/// </summary>
		/// <param name="requestId">Request identifier</param>
		public GetDisableAlarmItemsRequestObject(int requestId) : base(requestId) {}
	}

	/// <summary>
	/// Request object for add disable alarm items
	/// </summary>
	public class AddDisableAlarmItemsRequestObject : RequestObject
	{
		private DisableAlarmItem[] _disableAlarmItems;
		/// <summary>
		/// The requests for adding items
		/// </summary>
		/// <param name="requestId">Request identifier</param>
		/// <param name="disableAlarmItems">The list DisableAlarmItems to be added</param>
		public AddDisableAlarmItemsRequestObject(int requestId, DisableAlarmItem[] disableAlarmItems) : base(requestId) 
		{
			_disableAlarmItems = disableAlarmItems;
		}

		/// <summary>
		/// Get the items to be added
		/// </summary>
		public DisableAlarmItem[] DisableAlarmItems { get { return _disableAlarmItems; } }
	}

	/// <summary>
	/// Request object for modify disable alarm item
	/// </summary>
	public class ModifyDisableAlarmItemRequestObject : RequestObject
	{
		private DisableAlarmItem _disableAlarmItem;
		/// <summary>
		/// The request to modify a disable alarm item
		/// </summary>
		/// <param name="requestId">Request identifier</param>
		/// <param name="disableAlarmItem">The item to be modified</param>
		public ModifyDisableAlarmItemRequestObject(int requestId, DisableAlarmItem disableAlarmItem) : base(requestId) 
		{
			_disableAlarmItem = disableAlarmItem;
		}

		/// <summary>
		/// Get the item to be modified
		/// </summary>
		public DisableAlarmItem DisableAlarmItem { get { return _disableAlarmItem; } }
	}

	/// <summary>
	/// Request object for delete disable alarm item
	/// </summary>
	public class DeleteDisableAlarmItemRequestObject : RequestObject
	{
		private Guid _sourceId;
		private Guid _disableAlarmItemId;
		/// <summary>
		/// The request to delete a item
		/// </summary>
		/// <param name="requestId">Request identifier</param>
		/// <param name="sourceId">The Id of the item source </param>
		/// <param name="disableAlarmItemId">The Id of the item's self</param>
		public DeleteDisableAlarmItemRequestObject(int requestId, Guid sourceId, Guid disableAlarmItemId) : base(requestId) 
		{
			_sourceId = sourceId;
			_disableAlarmItemId = disableAlarmItemId;
		}

		/// <summary>
		/// Get the Id of the item source
		/// </summary>
		public Guid SourceId { get { return _sourceId; } }
		/// <summary>
		/// Get the Id of the item
		/// </summary>
		public Guid DisableAlarmItemId { get { return _disableAlarmItemId; } }
	}

	/// <summary>
	/// Request object for get suppress status items
	/// </summary>
	public class GetSuppressStatusItemsRequestObject : RequestObject
	{
		/// <summary>
		/// The requests for gettings suppress status items
		/// </summary>
		/// <param name="requestId">Request identifier</param>
		public GetSuppressStatusItemsRequestObject(int requestId) : base(requestId) {}
	}
	
	/// <summary>
	/// Request object for add suppress status items
	/// </summary>
	public class AddSuppressStatusItemsRequestObject : RequestObject
	{
		private SuppressStatusItem[] _suppressStatusItems;
		/// <summary>
		/// The requests for adding items
		/// </summary>
		/// <param name="requestId">Request identifier</param>
		/// <param name="suppressStatusItems">The list SuppressStatusItems to be added</param>
		public AddSuppressStatusItemsRequestObject(int requestId, SuppressStatusItem[] suppressStatusItems) : base(requestId) 
		{
			_suppressStatusItems = suppressStatusItems;
		}

		/// <summary>
		/// Get the items to be added
		/// </summary>
		public SuppressStatusItem[] SuppressStatusItems { get { return _suppressStatusItems; } }
	}

	/// <summary>
	/// Request object for modify suppress status item
	/// </summary>
	public class ModifySuppressStatusItemRequestObject : RequestObject
	{
		private SuppressStatusItem _suppressStatusItem;
		/// <summary>
		/// The request to modify a suppress status item
		/// </summary>
		/// <param name="requestId">Request identifier</param>
		/// <param name="suppressStatusItem">The item to be modified</param>
		public ModifySuppressStatusItemRequestObject(int requestId, SuppressStatusItem suppressStatusItem) : base(requestId) 
		{
			_suppressStatusItem = suppressStatusItem;
		}

		/// <summary>
		/// Get the item to be modified
		/// </summary>
		public SuppressStatusItem SuppressStatusItem { get { return _suppressStatusItem; } }
	}

	/// <summary>
	/// Request object for delete suppress status item
	/// </summary>
	public class DeleteSuppressStatusItemRequestObject : RequestObject
	{
		private Guid _sourceId;
		private Guid _suppressStatusItemId;
		/// <summary>
		/// The request to delete a item
		/// </summary>
		/// <param name="requestId">Request identifier</param>
		/// <param name="sourceId">The Id of the item source</param>
		/// <param name="suppressStatusItemId">The Id of the item itself</param>
		public DeleteSuppressStatusItemRequestObject(int requestId, Guid sourceId, Guid suppressStatusItemId) : base(requestId) 
		{
			_sourceId = sourceId;
			_suppressStatusItemId = suppressStatusItemId;
		}

		/// <summary>
		/// Get the Id of the item source
		/// </summary>
		public Guid SourceId { get { return _sourceId; } }
		/// <summary>
		/// Get the Id of the item
		/// </summary>
		public Guid SuppressStatusItemId { get { return _suppressStatusItemId; } }
	}
	#endregion
}
