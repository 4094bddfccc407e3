/*
 * Routes messages between remote client endpoints and the in-process environment. Each matched
 * message goes into a per-endpoint queue that clients fetch by polling. Clients register
 * communication filters, send messages through TransmitMessage, and collect queued messages,
 * filter additions and filter removals through Receive. Server-side messages arrive through
 * PostMessage and go to every endpoint whose filter matches. One lock on the _communicationFilters
 * dictionary guards the filters, the queues, the active endpoint table and the pending filter
 * change lists, while _itemStateCache has its own lock. Endpoints are created on their first
 * activity and removed on a close indication or by FlushInactiveEndPoints.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using VideoOS.EventServer.Messages.Domain.AuthorizationFilters;
using VideoOS.EventServer.Messages.Domain.Index;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;
using VideoOS.Platform.Util.Performance;
using BuiltInEventTypes = VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes;

namespace VideoOS.EventServer.Messages.Domain
{
	/// <summary>
	/// Initialize must be called before the other members, because nearly every path logs or calls
	/// through _environmentManager.
	/// </summary>
	public class MessageBroker : IMessageBroker
	{
		/// <summary>
		/// Per-endpoint, per-filter tallies that only WriteInfoToLog builds, for the dump output.
		/// </summary>
		internal class Counters
		{
			/// <summary>
			/// Number of filters from one endpoint that share the same filter text; it starts at 1
			/// for the first such filter.
			/// </summary>
			internal int MessageIdDuplicates;
			/// <summary>
			/// Sum of NumberOfFilterHits over all filters grouped under the same text.
			/// </summary>
			internal long NumberOfFilterHits;
		}

		/// <summary>
		/// When transmit security is not AllowTransmit, TransmitMessage rejects a client message
		/// whose id ends in "Command" and whose leading namespace is in this set.
		/// </summary>
		private static readonly HashSet<string> DisallowedTransmitCommandMessageNamespaces = new HashSet<string> { "Control", "LPR", "Server", "SmartClient", "System" };
		/// <summary>
		/// Same check for ids ending in "Indication". "Message.AccessControl" is a two-part
		/// namespace because TransmitMessage joins the first two segments when an id starts with
		/// "Message".
		/// </summary>
		private static readonly HashSet<string> DisallowedTransmitIndicationMessageNamespaces = new HashSet<string> { "Control", "LPR", "Server", "System", "Message.AccessControl" };
		/// <summary>
		/// Event ids that ConsiderFilterOffInternal and ConsiderFilterOffInternalList drop from
		/// server event indications while _filterOffMessagesToSC is true.
		/// </summary>
		private static HashSet<Guid> _eventsToBeFilteredOff = new HashSet<Guid>
		{
			BuiltInEventTypes.EventIDs.MotionStarted,
			BuiltInEventTypes.EventIDs.MotionStopped,
			BuiltInEventTypes.EventIDs.RecordingStarted,
			BuiltInEventTypes.EventIDs.RecordingStopped,
			BuiltInEventTypes.EventIDs.MotionStartedDriver,
			BuiltInEventTypes.EventIDs.MotionStoppedDriver
		};

		/// <summary>
		/// Used in both directions: TransmitMessage refuses senders that are not authorized, and
		/// Receive passes each queued message through it and returns the message it hands back.
		/// </summary>
		private readonly AuthorizationFilters.IMessageAuthorizationFilter _messageAuthorizationFilter;
		/// <summary>
		/// Raised for every message that enters TransmitMessage or PostMessage, before any
		/// filtering or authorization.
		/// </summary>
		public event EventHandler<object> NewMessage;

		/// <summary>
		/// IsMessageProhibited looks these up with the exact runtime type of the data, so a derived
		/// type does not match.
		/// </summary>
		private readonly HashSet<Type> _prohibitedClasses = new HashSet<Type> // list of classes that should not leave MessageCenter
		{
			typeof(VideoOS.Platform.Login.LoginSettings)
		};

		/// <summary>
		/// FlushInactiveEndPoints removes an endpoint whose last activity is older than this.
		/// </summary>
		private readonly TimeSpan _checkpointLifetime = TimeSpan.FromSeconds(60);

		/// <summary>
		/// All registered filters, keyed by filter id. The dictionary is also the lock object for
		/// almost all mutable state in this class.
		/// </summary>
		private readonly Dictionary<Guid, CommunicationFilter> _communicationFilters = new Dictionary<Guid, CommunicationFilter>();

		/// <summary>
		/// Holds only the filters accepted as MessageCommunication or Any with no endpoint or this
		/// broker's endpoint. Every removal path calls TryRemoveFilter next to the dictionary
		/// removal, which keeps the index in step with _communicationFilters.
		/// </summary>
		private readonly IFilterIndex _filterIndex = FilterIndexFactory.Create();

		/// <summary>
		/// One outgoing queue per endpoint ObjectId. Its key set is also the list of known clients
		/// when messages and filter changes are sent out.
		/// </summary>
		private readonly Dictionary<Guid, Collection<ExternalMessage>> _messageQueueToClients = new Dictionary<Guid, Collection<ExternalMessage>>();
		/// <summary>
		/// Identity and last-activity time per endpoint, refreshed by ActiveEndPointActivity and
		/// read by the flush, dump and who-is-online paths.
		/// </summary>
		private readonly Dictionary<Guid, ActiveEndPointData> _activeEndPoints = new Dictionary<Guid, ActiveEndPointData>();

		/// <summary>
		/// Filters waiting to be delivered to each endpoint on its next Receive, keyed by endpoint
		/// and then by filter id.
		/// </summary>
		private readonly Dictionary<Guid, Dictionary<Guid, CommunicationFilter>> _clientRegisteredFiltersToAdd = new Dictionary<Guid, Dictionary<Guid, CommunicationFilter>>();
		/// <summary>
		/// Filter ids waiting to be reported as removed on each endpoint's next Receive.
		/// </summary>
		private readonly Dictionary<Guid, Collection<Guid>> _clientRegisteredFiltersToDelete = new Dictionary<Guid, Collection<Guid>>();
		/// <summary>
		/// Filters already handed to each endpoint; Receive uses it so the same filter is not sent
		/// twice.
		/// </summary>
		private readonly Dictionary<Guid, Dictionary<Guid, CommunicationFilter>> _clientRegisteredFilters = new Dictionary<Guid, Dictionary<Guid, CommunicationFilter>>();

		/// <summary>
		/// Last known state per device or server, filled from event indications and read when a
		/// client asks for current state.
		/// </summary>
		private readonly Dictionary<Guid, ItemState> _itemStateCache = new Dictionary<Guid, ItemState>();

		private EnvironmentManager _environmentManager;
		/// <summary>
		/// Defaults to true; Initialize overrides it from the FilterOffMessagesToSC application
		/// setting.
		/// </summary>
		private bool _filterOffMessagesToSC = true;    // note if events are generated in both drivers and PS code, the server might generate the same events again

		// Flag if using data in indication from the server, used to filter off other events to the clients
		private bool _usingNewEventsIndication;

		public MessageBroker(AuthorizationFilters.IMessageAuthorizationFilter messageAuthorizationFilter)
		{
			_messageAuthorizationFilter = messageAuthorizationFilter ?? throw new ArgumentNullException("messageAuthorizationFilter");
		}

		/// <summary>
		/// A missing, empty or unparsable FilterOffMessagesToSC value keeps the default of true;
		/// "false" turns the event filtering off.
		/// </summary>
		public void Initialize(EnvironmentManager environmentManager)
		{
			this._environmentManager = environmentManager;
			string sFlag = ConfigurationManager.AppSettings["FilterOffMessagesToSC"];
			if (!string.IsNullOrEmpty(sFlag) && bool.TryParse(sFlag, out bool bFlag))
			{
				_filterOffMessagesToSC = bFlag;
			}
		}

		/// <summary>
		/// A new filter of type Any or MessageCommunication with no endpoint, or with this broker's
		/// endpoint, is stored and indexed for server-side delivery. Client filters are queued for
		/// their one endpoint, and Any filters for every known endpoint. An id that is already
		/// registered changes nothing, but the two special message checks below still run.
		/// </summary>
		public void RegisterCommunicationFilter(CommunicationFilter communicationFilter)
		{
			if (communicationFilter == null)
				throw new ArgumentNullException("communicationFilter");

			try
			{
				LogTrace("RegisterCommunicationFilter: ---- " + communicationFilter.CommunicationIdFilter.MessageId);
				lock (_communicationFilters)
				{
					if (!_communicationFilters.ContainsKey(communicationFilter.Id))
					{
						// For generic DRARIVEL 3.0 compliant filter:
						if (communicationFilter.EndPointType == EndPointType.Any ||
							communicationFilter.EndPointType == EndPointType.MessageCommunication)
						{
							// Add any communication filter that don't specify an EndPoint
							if ((communicationFilter.EndPoint == null) ||
							    (communicationFilter.EndPoint.EqualGuids(MessageCommunicationManager.EndPointFQID)))
							{
								// Only logs; the repeated registration still goes ahead.
								if (IsMessageIdRegisteredFromEndPoint(communicationFilter, out string info))
								{
									_environmentManager.Log(true, "MessageBroker",
										"Same messageId being registered multiple times: " + info);
								}

								this._communicationFilters.Add(communicationFilter.Id, communicationFilter);
								this._filterIndex.TryAddFilter(communicationFilter);
								// Registering counts as activity of the requester, which creates
								// its queue on first use.
								ActiveEndPointActivity(communicationFilter.RequesterEndPoint);
							}
						}

						TryAddClientCommunicationFilter(communicationFilter);

						// Register any communication filter for new clients
						// Note that messageCommunication-messages are filtered earlier to avoid getting all other messages to a client
						TryAddAnyCommunicationFilter(communicationFilter);
					}

					// These checks sit outside the test for an existing id, so registering the
					// same filter again repeats their side effects.
					if (communicationFilter.CommunicationIdFilter.MessageId == "Control.VideoWallIndication" && _environmentManager.EnvironmentType == EnvironmentType.SmartWall)
					{
						_environmentManager.SendMessage(new Message("Internal.SmartWallStart"));
					}

					if (communicationFilter.CommunicationIdFilter.MessageId == "MessageCommunication.DumpElapseTimersResult")
					{
						// this sets the initial state for background measures so we turn it on and wait for an answer instead of turning on (potentially runs until system restart)
						_environmentManager.MeasureSendPostHandlers = true;
					}
				}
			}
			catch (Exception e)
			{
				_environmentManager.ExceptionHandler("RegisterCommunicationFilter", e);
				// Rethrows after reporting, so the caller still sees the failure.
				throw;
			}
		}

		private void TryAddClientCommunicationFilter(CommunicationFilter communicationFilter)
		{
			// For communication filters on a specific client (specific SC Instance):
			if ((communicationFilter.EndPointType == EndPointType.Client) &&
			    (communicationFilter.EndPoint != null))
			{
				// The filter is delivered later, when that endpoint next calls Receive.
				AddCommunicationFilter(communicationFilter, communicationFilter.EndPoint.ObjectId);
			}
		}

		/// <summary>
		/// Called on registration and whenever a new endpoint queue is created, so every endpoint
		/// receives every Any filter that is not a MessageCommunication filter in its pending list.
		/// </summary>
		private void TryAddAnyCommunicationFilter(CommunicationFilter communicationFilter)
		{
			// Add any communication filter that apply for everyone (all clients that are waiting for messages):
			if (communicationFilter.EndPointType == EndPointType.Any)
			{
				// Ignore MessageCommunication-filters because they are handled in other place. This improve speed for the communication
				if (!communicationFilter.CommunicationIdFilter.MessageId.StartsWith("MessageCommunication.", StringComparison.Ordinal))
				{
					foreach (var objectId in _messageQueueToClients.Keys)
					{
						AddCommunicationFilter(communicationFilter, objectId);
					}
				}
			}
		}

		/// <summary>
		/// Pending additions are keyed by filter id, so a filter queued twice for the same endpoint
		/// is delivered once.
		/// </summary>
		private void AddCommunicationFilter(CommunicationFilter communicationFilter, Guid objectId)
		{
			Dictionary<Guid, CommunicationFilter> filtersToAdd;
			if (!_clientRegisteredFiltersToAdd.TryGetValue(objectId, out filtersToAdd))
			{
				filtersToAdd = new Dictionary<Guid, CommunicationFilter>();
				_clientRegisteredFiltersToAdd.Add(objectId, filtersToAdd);
			}
			if (!filtersToAdd.ContainsKey(communicationFilter.Id))
			{
				filtersToAdd.Add(communicationFilter.Id, communicationFilter);
			}
		}

		/// <summary>
		/// Removes the filter from the registry and the index, then queues its id as a removal
		/// notice: to its own endpoint for Client filters, or to every known endpoint for Any
		/// filters. An unknown id does nothing.
		/// </summary>
		public void UnRegisterCommunicationFilter(FQID clientEndPoint, Guid id)
		{
			try
			{
				string traceMessage = null;

				lock (_communicationFilters)
				{
					if (_communicationFilters.TryGetValue(id, out CommunicationFilter communicationFilter))
					{

						traceMessage = communicationFilter.CommunicationIdFilter.MessageId;

						_communicationFilters.Remove(id);
						_filterIndex.TryRemoveFilter(id);

						// Handle unregistration of client communication

						if (communicationFilter.EndPointType == EndPointType.Client)
						{
							if (communicationFilter.EndPoint != null)
							{
								AddToClientRegistreredFiltersToDelete(communicationFilter.EndPoint.ObjectId, communicationFilter.Id);
							}
						}

						if (communicationFilter.EndPointType == EndPointType.Any)
						{
							foreach (var publicEndPoint in _messageQueueToClients.Keys)
							{
								AddToClientRegistreredFiltersToDelete(publicEndPoint, communicationFilter.Id);
							}
						}

					}
				}

				// Tracing happens after the lock is released, and only when a filter was found.
				if (traceMessage != null)
				{
					LogTrace("UnRegisterCommunicationFilter: ---- " + traceMessage);
				}

			}
			catch (Exception e)
			{
				_environmentManager.ExceptionHandler("UnRegisterCommunicationFilter", e);
				throw;
			}
		}

		/// <summary>
		/// Creates the endpoint's removal list on first use; ids are appended in order.
		/// </summary>
		private void AddToClientRegistreredFiltersToDelete(Guid endPointId, Guid filterId)
		{
			Collection<Guid> clientsFilterToDelete;
			if (!_clientRegisteredFiltersToDelete.TryGetValue(endPointId, out clientsFilterToDelete))
			{
				clientsFilterToDelete = new Collection<Guid>();
				_clientRegisteredFiltersToDelete.Add(endPointId, clientsFilterToDelete);
			}
			clientsFilterToDelete.Add(filterId);
		}

		/// <summary>
		/// Accepts a message from a client and either answers it in-process or copies it into the
		/// queue of every matching endpoint. Three checks come first: the namespace rule, the data
		/// class rule and user authorization. Each failing check logs and throws
		/// TransmitMessageException.
		/// </summary>
		public void TransmitMessage(FQID destinationEndPoint, ExternalMessage message,
			string clientIp, VideoOS.Common.UserAuthentication.IUser user)
		{
			if (message == null)
				throw new ArgumentNullException("message");

			NewMessage?.Invoke(this, message);  // before any checks, we want to know who is trying to send even if they don't get authorized to send

            // If sending messages are restricted
            if (MessageCommunicationManager.Security != MessageCommunicationManager.SecurityLevel.AllowTransmit)
			{
				// Examples: "Control.StartCommand" gives namespace "Control" and ends with
				// "Command", so it is rejected. "Message.AccessControl.DoorIndication" gives
				// "Message.AccessControl". "Message.Foo" has only two parts and stays "Message".
				// Ids without a dot are never rejected here.
				var arr = message.MessageId.Split('.');
				if (arr.Length > 1)
				{
					string nameSpace = arr.First();
					if (nameSpace == "Message")  // Message.AccessControl
					{
						if (arr.Length > 2)
							nameSpace = nameSpace + "." + arr[1];
					}
					if ((message.MessageId.EndsWith("Command", StringComparison.InvariantCulture) && DisallowedTransmitCommandMessageNamespaces.Contains(nameSpace)) ||
						(message.MessageId.EndsWith("Indication", StringComparison.InvariantCulture) && DisallowedTransmitIndicationMessageNamespaces.Contains(nameSpace)))
					{
						string info = "Discarding message '" + message.MessageId + "' as sending Indication and Command messages are not allowed. Called from: "
						              + clientIp + ", Stack: " + new StackTrace().ToString();
						this._environmentManager.Log(true, "CommunicationService.TransmitMessage", info);
						throw new TransmitMessageException(info);
					}
				}
			}

            // similar as above but if DataClass is not one of the allowed, ignore it
            if (!DataClassVerifier.IsDataClassAllowed(message.MessageId, message.DataClass))
            {
                var info = "Message '" + message.MessageId + "' with prohibited data class type '" + message.DataClass + "' discarded.";
                this._environmentManager.Log(true, "CommunicationService.TransmitMessage", info + " For further info check KB article.");

                throw new TransmitMessageException(info);
            }

			// finally, we don't want clients that don't have rights to send to either
			if (!_messageAuthorizationFilter.IsAuthorized(message, user, out _))
			{
				var info =
					$"Discarding message '{message.MessageId}' as user lacks authorization.";
				this._environmentManager.Log(true, "CommunicationService.TransmitMessage", info);
				throw new TransmitMessageException("User not authorized");
			}

			LogTrace("TransmitMessage called Begin - " + message.MessageId);

			try
			{
				// Marks the sender as active. This also creates the sender's queue, which
				// HandleWithinService then indexes directly when it answers.
				ActiveEndPointActivity(message.SourceEndPoint);
				// Every MessageCommunication message and these fixed ids are handled by this
				// service rather than forwarded to clients.
				if (message.MessageId.StartsWith("MessageCommunication", StringComparison.Ordinal)
				    || message.MessageId == "Server.GetIPAddresRequest"
				    || message.MessageId == "Server.GetMapRequest"
				    || message.MessageId == "Analytics.GetAnalyticsMessagesRequest"
				    || message.MessageId == "TRACEFUNCTIONCALLS"
					|| message.MessageId == "MESSAGECOMTRACE"
					|| message.MessageId == "TRACESENDDETAILS")
				{
					HandleWithinService(message, clientIp);
				}
				else
				{
					LogTrace("TransmitMessage called Before lock - " + message.MessageId);
					lock (_communicationFilters)
					{
						LogTrace("TransmitMessage called Inside lock - " + message.MessageId);
						// Records which endpoints already received this message in this call.
						Dictionary<Guid, bool> destInList = new Dictionary<Guid, bool>();
						// The sender's own queue is included, so a sender that matches a filter
						// gets its own message back.
						foreach (Guid objectId in _messageQueueToClients.Keys)
						{
							if (!destInList.ContainsKey(objectId) && IsMatch(destinationEndPoint, message, objectId))
							{
								// All queues that receive the message share this one instance.
								_messageQueueToClients[objectId].Add(message);
								destInList.Add(objectId, true);
								this.LogMessage("TransmitMessage add to queue", message);
								LogTrace("TransmitMessage add message to " + objectId + ", Count now=" +
											_messageQueueToClients[objectId].Count.ToString((IFormatProvider)CultureInfo.InvariantCulture));
							}
							else
							{
								LogTrace("TransmitMessage NOT add message to " + objectId + " ,destInList.Count " + destInList.Count.ToString((IFormatProvider)CultureInfo.InvariantCulture));
							}
						}
					}
					LogTrace("TransmitMessage called after lock - " + message.MessageId);
				}
			}
			catch (Exception e)
			{
				this._environmentManager.ExceptionHandler("TransmitMessage", e);
				throw;
			}
			LogTrace("TransmitMessage called End - " + message.MessageId);
		}

		/// <summary>
		/// With no destination, an index hit alone decides, and it applies to every endpoint in the
		/// loop. A destination equal to the endpoint, empty or broadcast also accepts. Otherwise
		/// every filter is scanned.
		/// </summary>
		private bool IsMatch(FQID destinationEndPoint, ExternalMessage message, Guid endPointObjectId)
		{
			// early exit to optimize speed, just checking for a matching message. Destination end points are a corner scenario
			if (destinationEndPoint == null && _filterIndex.IsMatch(message))
			{
				return true;
			}

			// optimize speed even more for direct addressed mssgs
			if (IsMatchByDestinationEndPoint(destinationEndPoint, endPointObjectId))
			{
				return true;
			}

			return IsMatchByAnyFilter(destinationEndPoint, message, endPointObjectId);
		}

		/// <summary>
		/// A filter accepts when its id filter matches and there is no destination, or the filter
		/// has no endpoint, or the filter belongs to this endpoint. The first filter that accepts
		/// has its hit count raised and ends the scan.
		/// </summary>
		private bool IsMatchByAnyFilter(FQID destinationEndPoint, ExternalMessage message, Guid endPointObjectId)
		{
			foreach (var filter in _communicationFilters.Values)
			{
				if (filter.CommunicationIdFilter.Match(message, destinationEndPoint, EndPointType.Client))
				{
					if (destinationEndPoint == null ||
						filter.EndPoint == null ||
						filter.EndPoint.ObjectId == endPointObjectId)
					{
						filter.NumberOfFilterHits++;

						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Example: a destination ObjectId of Guid.Empty matches every endpoint, and so does the
		/// broadcast endpoint id. A null destination never matches here.
		/// </summary>
		private static bool IsMatchByDestinationEndPoint(FQID destinationEndPoint, Guid endPointObjectId)
		{
			return destinationEndPoint != null && (destinationEndPoint.ObjectId == endPointObjectId ||
												   destinationEndPoint.ObjectId == Guid.Empty ||
												   destinationEndPoint.ObjectId == MessageCommunication.BroadcastEndPointFQID.ObjectId);
		}

		/// <summary>
		/// Long-polls for one endpoint. Every 10 ms it collects the queued messages, pending filter
		/// additions and pending removal ids into one collection, and returns as soon as anything
		/// is found. If the timeout passes first it returns an empty collection. The result mixes
		/// message objects, CommunicationFilter objects and Guid filter ids, so callers must branch
		/// on type. A zero or negative timeout returns an empty collection without looking at the
		/// queue.
		/// </summary>
		public Collection<object> Receive(FQID clientEndPoint, int timeoutMilliSeconds, VideoOS.Common.UserAuthentication.IUser user)
		{
			if (clientEndPoint == null)
				throw new ArgumentNullException("clientEndPoint");

			try
			{
				if (_environmentManager.TraceMessageCommunication)
				{
					Collection<ExternalMessage> q = null;
					if (this._messageQueueToClients.TryGetValue(clientEndPoint.ObjectId, out q))
						this.LogTrace("Web . Receive", "EndPoint=" + clientEndPoint.ObjectId.ToString() + "  Queue:" + q.Count.ToString((IFormatProvider)CultureInfo.InvariantCulture));
					else
						this.LogTrace("Web . Receive", "EndPoint=" + clientEndPoint.ObjectId.ToString() + "  Unknown");
				}

				// Polling counts as activity, which keeps the endpoint alive against
				// FlushInactiveEndPoints and creates its queue on the first call.
				ActiveEndPointActivity(clientEndPoint);

				var result = new Collection<object>();
				var timout = DateTime.Now + TimeSpan.FromMilliseconds(timeoutMilliSeconds);
				while (timout > DateTime.Now)
				{
					lock (_communicationFilters)
					{
						Collection<ExternalMessage> receiverQueue = null;
						if (this._messageQueueToClients.TryGetValue(clientEndPoint.ObjectId, out receiverQueue)
							&& receiverQueue.Count != 0)
						{
							foreach (var registerdCommunicationFilter in receiverQueue)
							{
								// A message that fails authorization for this user is dropped,
								// because the queue is cleared afterwards either way.
								if (_messageAuthorizationFilter.IsAuthorized(registerdCommunicationFilter, user, out var filteredMessage))
								{
									result.Add(filteredMessage);
									LogMessage("Web . Receive", registerdCommunicationFilter);
								}
							}
							receiverQueue.Clear();
						}

						// A filter already in the delivered set is not sent again; the pending
						// list is cleared either way.
						Dictionary<Guid, CommunicationFilter> filtersToAdd = null;
						if (_clientRegisteredFiltersToAdd.TryGetValue(clientEndPoint.ObjectId, out filtersToAdd))
						{
							Dictionary<Guid, CommunicationFilter> registeredFilterList;
							if (!_clientRegisteredFilters.TryGetValue(clientEndPoint.ObjectId, out registeredFilterList))
							{
								registeredFilterList = new Dictionary<Guid, CommunicationFilter>();
								_clientRegisteredFilters.Add(clientEndPoint.ObjectId, registeredFilterList);
							}

							if (filtersToAdd.Count != 0)
							{
								foreach (var guid in filtersToAdd.Keys)
								{
									var cf = filtersToAdd[guid];
									if (!registeredFilterList.ContainsKey(cf.Id))
									{
										result.Add(cf);
										registeredFilterList.Add(cf.Id, cf);
									}
								}

								filtersToAdd.Clear();
							}
						}

						Collection<Guid> filtersToRemove = null;
						if (_clientRegisteredFiltersToDelete.TryGetValue(clientEndPoint.ObjectId, out filtersToRemove)
							&& filtersToRemove.Count > 0)
						{
							// Removal ids are returned even for a filter that was never delivered
							// to this endpoint.
							_clientRegisteredFilters.TryGetValue(clientEndPoint.ObjectId, out var registeredFilters);
							foreach (var guid in filtersToRemove)
							{
								result.Add(guid);
								registeredFilters?.Remove(guid);
							}
							filtersToRemove.Clear();
						}

						if (result.Count > 0)
						{
							if (_environmentManager.TraceMessageCommunication)
							{
								LogTrace("Web . Receive", "EndPoint=" + clientEndPoint.ObjectId.ToString() + "  Result:" + result.Count.ToString((IFormatProvider)CultureInfo.InvariantCulture));
							}
							return result;
						}
					}
					// The lock is released during the sleep so that senders can fill the queue
					// meanwhile.
					Thread.Sleep(10);
				}
				return result;
			}
			catch (Exception e)
			{
				_environmentManager.ExceptionHandler("CommunicationService.RegisterCommunicationFilter", e);
				throw;
			}
		}

		/// <summary>
		/// The cache key is the item's ObjectId, or its server id when ObjectId is empty. A later
		/// state for the same key overwrites the earlier one but keeps the FQID stored first.
		/// </summary>
		private void UpdateCachedStatus(FQID fqid, string newState)
		{
			Guid id = fqid.ObjectId != Guid.Empty ? fqid.ObjectId : fqid.ServerId.Id;  // always use the server id for servers
			lock (_itemStateCache)
			{
				if (_itemStateCache.TryGetValue(id, out ItemState itemState))
				{
					itemState.State = newState;
				}
				else
				{
					_itemStateCache.Add(id, new ItemState()
					{
						FQID = fqid,
						State = newState
					});
				}
			}
		}

		/// <summary>
		/// Seeds the cache for one item; a null item throws ArgumentNullException.
		/// </summary>
		public void InitializeCachedStatus(Item item, string newState)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			UpdateCachedStatus(item.FQID, newState);
		}

		/// <summary>
		/// Takes the cache lock, so it cannot interleave with an update or a state request.
		/// </summary>
		public void ClearAllCachedStatus()
		{
			lock (_itemStateCache)
			{
				_itemStateCache.Clear();
			}
		}

		/// <summary>
		/// Removes every endpoint whose last activity plus _checkpointLifetime lies before the
		/// current UTC time, together with its filters, queue and pending lists. The foreach breaks
		/// after each removal because changing the dictionary while enumerating it would throw. The
		/// outer loop then rescans from the start until a pass removes nothing; for example, three
		/// stale endpoints take four passes.
		/// </summary>
		public void FlushInactiveEndPoints()
		{
			bool loopAfterInactiveRemoval = true;
			bool anyRemovalDone = false;
			while (loopAfterInactiveRemoval)
			{
				loopAfterInactiveRemoval = false;
				//user synchronize to protect memory
				LogTrace("FlushInactiveEndPoints - Loop Start, Count=" +
				         _activeEndPoints.Count.ToString((IFormatProvider)CultureInfo.InvariantCulture));

				lock (_communicationFilters)
				{
					foreach (var guid in _activeEndPoints.Keys)
					{
						if (_activeEndPoints[guid].LastDate + _checkpointLifetime < DateTime.UtcNow)
						{
							LogTrace("FlushInactiveEndPoints - One is inactive" + guid);
							CleanEndPointMessageFilters(_communicationFilters, guid);
							_messageQueueToClients.Remove(guid);
							_activeEndPoints.Remove(guid);

							_clientRegisteredFilters.Remove(guid);
							_clientRegisteredFiltersToAdd.Remove(guid);
							_clientRegisteredFiltersToDelete.Remove(guid);

							LogTrace("FlushInactiveEndPoints - ");
							anyRemovalDone = true;
							loopAfterInactiveRemoval = true;
							break;
						}
					}
				}
				// The change notice is posted outside the lock.
				if (anyRemovalDone)
				{
					EndPointTableChanged();
				}
			}

		}
		//--- Internal methods

		//Utility functions

		private bool IsMessageIdRegisteredFromEndPoint(CommunicationFilter newFilter, out string info)
		{
			// Looks for an existing filter from the same requester, where two null requesters
			// count as the same, whose id filter matches the new filter's message id. On a hit,
			// info holds that id and the requester's identity name, or an empty name if the
			// requester is not active.
			foreach (CommunicationFilter filter in _communicationFilters.Values)
			{
				if (((filter.RequesterEndPoint != null) &&
					 (filter.RequesterEndPoint.EqualGuids(newFilter.RequesterEndPoint))) ||
					((filter.RequesterEndPoint == null) &&
					 (newFilter.RequesterEndPoint == null)))
				{
					if (filter.CommunicationIdFilter.MatchId(newFilter.CommunicationIdFilter.MessageId))
					{
						var nameIdentity = string.Empty;
						if (filter.RequesterEndPoint != null && _activeEndPoints.TryGetValue(filter.RequesterEndPoint.ObjectId, out var endPoint))
						{
							nameIdentity = endPoint.IdentityData.IdentityName;
						}
						info = newFilter.CommunicationIdFilter.MessageId + "  " + nameIdentity;
						return true;
					}
				}
			}
			info = string.Empty;
			return false;
		}


		//The following functions are not part of the exposed interfaces

		public void PostMessage(Message message, FQID dest, FQID source)
		{
			// Delivers a server-side message to every endpoint that has a matching filter, at most
			// once per endpoint. The message is wrapped as an ExternalMessage sent from this
			// broker's endpoint.
			NewMessage?.Invoke(this, message);

			LogTrace("MessageHandler begin - " + message.MessageId);

			// Once any Server.NewEventsIndication has arrived, single Server.NewEventIndication
			// messages are ignored for the rest of this instance's life. Before that, they update
			// the state cache and pass through the event filter.
			if (message.MessageId == "Server.NewEventIndication")
			{
				if (_usingNewEventsIndication)
				{
					return;
				}
				StoreItemStatus(message);
				if (!ConsiderFilterOffInternal(message))
				{
					return; // Filtering on internal messages received (from drivers, server or internal checks) to filter off known events when SC asks for more types??
				}
			}

			if (message.MessageId == "Server.NewEventsIndication")
			{
				_usingNewEventsIndication = true;
				StoreItemStatusList(message);
				// Example: a list of three events, two of them MotionStarted, becomes a new
				// message holding one event. If all three were filtered off, the message is
				// dropped.
				if (!ConsiderFilterOffInternalList(message, out Message filteredMessageList))
				{
					return; // Filtering on internal messages received (from drivers, server or internal checks) to filter off known events when SC asks for more types??
				}
				message = filteredMessageList;
			}

			LogTrace("MessageHandler before lock - " + message.MessageId);

			// The wrapper is built before the prohibited check because Match needs it. One
			// instance is shared by every matching queue.
			var vFilter = new VideoOS.Platform.Messaging.ExternalMessage(message.MessageId);
			vFilter.SourceEndPointType = EndPointType.MessageCommunication;
			vFilter.SourceEndPoint = MessageCommunicationManager.EndPointFQID;
			vFilter.Source = source;
			vFilter.Destination = dest;
			vFilter.Reason = message.Reason;
			vFilter.RelatedFQID = message.RelatedFQID;
			bool vFilterDataDone = false;
			// Prohibited data types stop delivery entirely, after the event state has already been
			// cached.
			if (IsMessageProhibited(message))
			{
				LogTrace("MessageHandler xxx exit - " + message.MessageId);
				return;
			}

			if (message.MessageId == "Server.NewEventsIndication")
			{
				vFilter.Data = message.Data;
				vFilterDataDone = true;
			}

			HashSet<Guid> destInList = new HashSet<Guid>();
			lock (_communicationFilters)
			{
				foreach (CommunicationFilter currentFilter in _communicationFilters.Values)
				{
					// Filters are grouped by requester endpoint: an endpoint that owns several
					// matching filters still gets one copy.
					Guid objectId = currentFilter.RequesterEndPoint.ObjectId;
					LogTrace("MessageHandler foreach : " + currentFilter.CommunicationIdFilter.MessageId);
					try
					{
						// A client registered for the single-event indication gets a list
						// indication split into one Server.NewEventIndication per event, so it
						// never sees the list form.
						if (currentFilter.CommunicationIdFilter.MatchId("Server.NewEventIndication") &&
						    message.MessageId == "Server.NewEventsIndication")
						{
							if (this._messageQueueToClients.TryGetValue(currentFilter.RequesterEndPoint.ObjectId, out Collection<ExternalMessage> messageQueue))
							{
								if (destInList.Contains(objectId))
								{
									continue;
								}
								destInList.Add(objectId);
								if (message.Data is IEnumerable<BaseEvent> events)
								{
									foreach (BaseEvent baseEvent in events)
									{
										ExternalMessage vIndi = new ExternalMessage("Server.NewEventIndication");
										vIndi.SourceEndPointType = EndPointType.MessageCommunication;
										vIndi.SourceEndPoint = MessageCommunicationManager.EndPointFQID;
										vIndi.Source = source;
										vIndi.Destination = dest;
										vIndi.Reason = message.Reason;
										vIndi.RelatedFQID = message.RelatedFQID;
										vIndi.Data = baseEvent;

										messageQueue.Add(vIndi);
										currentFilter.NumberOfFilterHits++;
										LogMessage("MessageHandler.Add To Queue", vIndi);
									}
								}
							}
							else
							{
								LogTrace("MessageHandler foreach no queue created ??? " +
											currentFilter.CommunicationIdFilter.MessageId);
							}
						}
						else
						{
							// Other filters are matched against the wrapper. The Contains check
							// compares with what is already queued, so the same instance is not
							// queued twice for one endpoint.
							if ((currentFilter.CommunicationIdFilter.Match(vFilter,
								     MessageCommunicationManager.EndPointFQID, EndPointType.MessageCommunication)) &&
							    (this._messageQueueToClients.TryGetValue(currentFilter.RequesterEndPoint.ObjectId, out Collection<ExternalMessage> messageQueue)) &&
							    (!messageQueue.Contains(vFilter)))
							{
								if (destInList.Contains(objectId))
								{
									continue;
								}

								destInList.Add(objectId);

								// Data is copied onto the wrapper once, at the first match, unless
								// the list indication already set it.
								if (!vFilterDataDone)
								{
									vFilter.Data = message.Data;
									vFilterDataDone = true;
								}

								messageQueue.Add(vFilter);
								currentFilter.NumberOfFilterHits++;
								LogMessage("MessageHandler.Add To Queue", vFilter);
							}
						}
					}
					catch (Exception e)
					{
						// A failure on one filter is reported, and the loop carries on with the
						// next filter.
						this._environmentManager.ExceptionHandler("CommunicationService.MessageHandler", e);
					}
				}
			}

			LogTrace("MessageHandler after lock and end - " + message.MessageId);
		}

		/// <summary>
		/// Exact type comparison: null data is never prohibited.
		/// </summary>
		private bool IsMessageProhibited(Message message)
		{
			return (message.Data != null) && _prohibitedClasses.Contains(message.Data.GetType());
		}

		private void StoreItemStatus(Message message)
		{
			if (message.Data is BaseEvent evt)
			{
				StoreStateForBaseEvent(evt);
			}
		}

		/// <summary>
		/// Data that is not an enumerable of BaseEvent is ignored.
		/// </summary>
		private void StoreItemStatusList(Message message)
		{
			if (!(message.Data is IEnumerable<BaseEvent> evtList))
				return;

			foreach (var baseEvent in evtList)
			{
				StoreStateForBaseEvent(baseEvent);
			}
		}

		/// <summary>
		/// Caches a state only for the listed status messages and for messages that start with
		/// "Input" or "Output", other than the two "Changed" ones. Example: "Input Activated" is
		/// stored as the state, while "Input Changed" and "Motion Started" are not. Events missing
		/// their header, source or FQID are skipped.
		/// </summary>
		private void StoreStateForBaseEvent(BaseEvent baseEvent)
		{
			if ((baseEvent == null) || (baseEvent.EventHeader == null) ||
				(baseEvent.EventHeader.Source == null) ||
				(baseEvent.EventHeader.Source.FQID == null))
			{
				return; // Not enough info in event
			}

			try
			{
				bool b = false;
				string status = "Unknown";
				switch (baseEvent.EventHeader.Message)
				{
					case "Enabled":
					case "Disabled":
					case "Responding":
					case "Server Responding":
					case "Not Responding":
					case "Server Not Responding":
					case "Communication Stopped":
					case "NoLicense":
						status = baseEvent.EventHeader.Message;
						b = true;
						break;
					default:
						if (((baseEvent.EventHeader.Message.StartsWith("Input", StringComparison.Ordinal)) &&
							 (baseEvent.EventHeader.Message != "Input Changed")) ||
							((baseEvent.EventHeader.Message.StartsWith("Output", StringComparison.Ordinal)) &&
							 (baseEvent.EventHeader.Message != "Output Changed")))
						{
							status = baseEvent.EventHeader.Message;
							b = true;
						}
						break;
				}
				if (b)
				{
					UpdateCachedStatus(baseEvent.EventHeader.Source.FQID, status);
				}
			}
			catch (Exception e)
			{
				_environmentManager.ExceptionHandler("StoreStateForBaseEvent", e);
			}
		}

		//
		// Should be called within the lock of _communicationFilters
		//
		private void ActiveEndPointActivity(FQID endPoint)
		{
			if (endPoint == null)
				return;

			// Monitor locks are re-entrant, so this may be called while the caller already holds
			// the same lock.
			lock (_communicationFilters)
			{
				if (!_activeEndPoints.TryGetValue(endPoint.ObjectId, out var data))
				{
					_activeEndPoints[endPoint.ObjectId] = new ActiveEndPointData("", endPoint);
				}
				else
				{
					data.UpdateLastDate();
				}

				// A new endpoint gets an empty queue, and every existing Any filter is offered to
				// all endpoints again. AddCommunicationFilter skips ids already pending, and
				// Receive skips filters already delivered.
				if (!_messageQueueToClients.ContainsKey(endPoint.ObjectId))
				{
					_messageQueueToClients[endPoint.ObjectId] = new Collection<ExternalMessage>();
					foreach (var currentFilter in _communicationFilters.Values)
					{
						TryAddAnyCommunicationFilter(currentFilter);
					}
				}
			}
		}

		private void HandleWithinService(ExternalMessage message, string clientIp)
		{
			// Answers service-level requests. Each reply is addressed to the sender and put
			// straight into its queue. Ids that no case handles fall through silently.
			LogTrace("HandleWithinService - " + message.MessageId);

			switch (message.MessageId)
			{
				case "MessageCommunication.WhoAreOnlineRequest":
					{
						lock (_communicationFilters)
						{
							Collection<EndPointIdentityData> endPoints = new Collection<EndPointIdentityData>();
							foreach (ActiveEndPointData data in _activeEndPoints.Values)
							{
								endPoints.Add(data.IdentityData);
							}
							ExternalMessage vIndi = new ExternalMessage("MessageCommunication.WhoAreOnlineResponse");
							vIndi.SourceEndPointType = EndPointType.MessageCommunication;
							vIndi.SourceEndPoint = MessageCommunicationManager.EndPointFQID;
							vIndi.Source = MessageCommunicationManager.EndPointFQID;
							vIndi.Destination = message.SourceEndPoint;
							vIndi.Reason = message.Reason;
							vIndi.Data = endPoints;
							// The indexer relies on the sender's queue, which TransmitMessage
							// created just before calling here.
							this._messageQueueToClients[message.SourceEndPoint.ObjectId].Add(vIndi);
						}
					}
					break;

				case "MessageCommunication.NewEndPointIndication":
					// Replaces the sender's activity entry with the announced identity, with the
					// client IP appended to its name. The announcement is then forwarded to every
					// queue, the sender's included.
					if (message.Data is EndPointIdentityData && message.SourceEndPoint != null)
					{
						lock (_communicationFilters)    // Synchronized to avoid data errors
						{
							if (message.Data is EndPointIdentityData eadEndPoint) // add client ip to ead to indicate where client is located
							{
								eadEndPoint.IdentityName += "  (" + clientIp + ")";
								_activeEndPoints[message.SourceEndPoint.ObjectId] = new ActiveEndPointData(eadEndPoint); //overwrite epd with server side ip info included
							}
							foreach (Collection<ExternalMessage> messageQueue in _messageQueueToClients.Values)
							{
								messageQueue.Add(message);
							}
						}

						EndPointTableChanged();
					}
					break;

				case "MessageCommunication.EndPointCloseIndication":
					if (message.Data is EndPointIdentityData && message.SourceEndPoint != null)
					{
						lock (_communicationFilters)    // Synchronized to avoid data errors
						{
							try
							{
								Guid endPointId = message.SourceEndPoint.ObjectId;
								// Only a known endpoint is cleaned up and announced to the others.
								// The table change notice below is posted even when the endpoint
								// was unknown.
								if (_activeEndPoints.Remove(endPointId))
								{
									_messageQueueToClients.Remove(endPointId);
									CleanEndPointMessageFilters(_communicationFilters, endPointId);

									//remove from clientRegistered
									_clientRegisteredFilters.Remove(endPointId);
									_clientRegisteredFiltersToAdd.Remove(endPointId);
									_clientRegisteredFiltersToDelete.Remove(endPointId);

									//Send message to all clients to let them know someone closed down
									foreach (Collection<ExternalMessage> messageQueue in _messageQueueToClients.Values)
									{
										messageQueue.Add(message);
									}

									//Remove communication filters originated by the lost client:
									List<Guid> filtersToRemove = new List<Guid>();
									foreach (CommunicationFilter filter in _communicationFilters.Values)
									{
										if ((filter.EndPoint != null) && (filter.EndPoint.ObjectId == endPointId))
										{
											filtersToRemove.Add(filter.Id);
										}
									}
									foreach (Guid idRem in filtersToRemove)
									{
										_communicationFilters.Remove(idRem);
										_filterIndex.TryRemoveFilter(idRem);
									}
								}
							}
							catch (Exception exc)
							{
								_environmentManager.Log(true, "CommService", exc.Message + exc.StackTrace);
							}
						}
						EndPointTableChanged();
					}
					break;

				case "MessageCommunication.ProvideCurrentStateRequest":
					{
						lock (_communicationFilters)
						{
							Collection<ItemState> foundItemStates = new Collection<ItemState>();

							// The lock covers the whole switch. The string[] case is chosen
							// whenever the data is a string array; any other data, including null,
							// returns every cached state.
							lock (_itemStateCache)
							switch (message.Data)
							{
								default:  // Provide all states
									{
										foreach (ItemState state in _itemStateCache.Values)
										{
											foundItemStates.Add(state);
										}
									}
									break;
								case string[] messageData:
									{
										foreach (string id in messageData)
										{
											// Each entry must be a GUID in text form; new Guid
											// throws FormatException otherwise, and
											// TransmitMessage reports and rethrows it.
											Guid objectId = new Guid(id);
											if (_itemStateCache.TryGetValue(objectId, out ItemState state))
											{
												foundItemStates.Add(state);
											}
										}
									}
									break;
							}

							ExternalMessage vResult =
								new ExternalMessage("MessageCommunication.ProvideCurrentStateResponse");
							vResult.SourceEndPointType = EndPointType.MessageCommunication;
							vResult.SourceEndPoint = MessageCommunicationManager.EndPointFQID;
							vResult.Source = MessageCommunicationManager.EndPointFQID;
							vResult.Destination = message.SourceEndPoint;
							vResult.Reason = message.Reason;
							vResult.Data = foundItemStates;
							this._messageQueueToClients[message.SourceEndPoint.ObjectId].Add(vResult);
						}
						break;
					}

				case "MessageCommunication.DumpRequest":
					{
						lock (_communicationFilters)
						{
							var endpoints = new StringBuilder();
							endpoints.AppendLine("Dump request from EndPoint.Id=" + message.SourceEndPoint.ObjectId);
							WriteInfoToLog(endpoints);

							endpoints.AppendLine(string.Empty);
							endpoints.AppendLine("Active EndPoints:");
							foreach (var g in _activeEndPoints.Keys)
							{
								endpoints.AppendLine("EndPoint.ObjectId=" + g);
							}

							endpoints.AppendLine(string.Empty);
							endpoints.AppendLine("Waiting to add:");
							foreach (var g in _clientRegisteredFiltersToAdd.Keys)
							{
								var q = _clientRegisteredFiltersToAdd[g];
								endpoints.AppendLine("For Endpoint: " + g + ", Count=" +
													 q.Count.ToString(CultureInfo.InvariantCulture));
							}

							endpoints.AppendLine(string.Empty);
							endpoints.AppendLine("Waiting to delete:");
							foreach (var g in _clientRegisteredFiltersToDelete.Keys)
							{
								var q = _clientRegisteredFiltersToDelete[g];
								endpoints.AppendLine("For Endpoint: " + g + ", Count=" +
													 q.Count.ToString(CultureInfo.InvariantCulture));
							}

							ExternalMessage vResult = new ExternalMessage("MessageCommunication.DumpResult");
							vResult.SourceEndPointType = EndPointType.MessageCommunication;
							vResult.SourceEndPoint = MessageCommunicationManager.EndPointFQID;
							vResult.Source = MessageCommunicationManager.EndPointFQID;
							vResult.Destination = message.SourceEndPoint;
							vResult.Reason = message.Reason;
							vResult.Data = endpoints.ToString();
							this._messageQueueToClients[message.SourceEndPoint.ObjectId].Add(vResult);
						}
						break;
					}

				case "Server.GetIPAddresRequest":
					{
						// The reply carries the first answer as a string. With no answer it
						// carries an empty string, and with a first answer that is not a string it
						// carries null.
						var vAnswer = this._environmentManager.SendMessage(new Message(message.MessageId, message.RelatedFQID));

						string ip = "";
						if (vAnswer != null && vAnswer.Count > 0)
						{
							ip = vAnswer[0] as string;
						}

						var vResult = new ExternalMessage("Server.GetIPAddresResponse");
						vResult.SourceEndPointType = EndPointType.MessageCommunication;
						vResult.SourceEndPoint = MessageCommunicationManager.EndPointFQID;
						vResult.Source = MessageCommunicationManager.EndPointFQID;
						vResult.Destination = message.SourceEndPoint;
						vResult.Reason = message.Reason;
						vResult.Data = ip;
						vResult.RelatedFQID = message.RelatedFQID;
						lock (_communicationFilters)
						{
							this._messageQueueToClients[message.SourceEndPoint.ObjectId].Add(vResult);
						}
					}
					break;

				case "Server.GetMapRequest":
					{
						var vAnswer = this._environmentManager.SendMessage(new Message(message.MessageId, message.Data));
						// A reply is queued only when exactly one answer arrives and it is
						// MapResponseData. One answer of another type ends the case without a
						// reply or a log entry; any other count logs and sends no reply.
						if (vAnswer != null && vAnswer.Count == 1)
						{
							if (!(vAnswer[0] is MapResponseData data))
							{
								break;
							}

							var vResult = new ExternalMessage("Server.GetMapResponse");
							vResult.SourceEndPointType = EndPointType.MessageCommunication;
							vResult.SourceEndPoint = MessageCommunicationManager.EndPointFQID;
							vResult.Source = MessageCommunicationManager.EndPointFQID;
							vResult.Destination = message.SourceEndPoint;
							vResult.Reason = message.Reason;
							vResult.Data = data;
							vResult.RelatedFQID = message.RelatedFQID;
							lock (_communicationFilters)
							{
								this._messageQueueToClients[message.SourceEndPoint.ObjectId].Add(vResult);
							}
							break;
						}

						_environmentManager.Log(true, "CommunicationService", "GetMapRequest not handled correct by EventServer core code");

						break;
					}

				case "Analytics.GetAnalyticsMessagesRequest":
					{
						var answer = _environmentManager.SendMessage(new Message(message.MessageId,
							message.RelatedFQID));
						List<AnalyticsMessageData> data = new List<AnalyticsMessageData>();
						if (answer != null && answer.Count > 0)
						{
							 // The as-cast yields null when the first answer is not a list of
							 // AnalyticsMessageData, and that null is sent as the data.
							 data = answer[0] as List<AnalyticsMessageData>;
						}

						ExternalMessage result = new ExternalMessage("Analytics.GetAnalyticsMessagesResponse");
						result.SourceEndPointType = EndPointType.MessageCommunication;
						result.SourceEndPoint = MessageCommunicationManager.EndPointFQID;
						result.Source = MessageCommunicationManager.EndPointFQID;
						result.Destination = message.SourceEndPoint;
						result.Reason = message.Reason;
						result.Data = data;
						result.RelatedFQID = message.RelatedFQID;
						lock (_communicationFilters)
						{
							_messageQueueToClients[message.SourceEndPoint.ObjectId].Add(result);
						}
						break;
					}

				case "MessageCommunication.PingRequest":
					{
						ExternalMessage vResult = new ExternalMessage("MessageCommunication.PingResult");
						vResult.SourceEndPointType = EndPointType.MessageCommunication;
						vResult.SourceEndPoint = MessageCommunicationManager.EndPointFQID;
						vResult.Source = MessageCommunicationManager.EndPointFQID;
						vResult.Destination = message.SourceEndPoint;
						vResult.Reason = message.Reason;
						// Carries the server's local time at the moment of answering.
						vResult.Data = DateTime.Now;
						vResult.RelatedFQID = message.RelatedFQID;
						lock (_communicationFilters)
						{
							this._messageQueueToClients[message.SourceEndPoint.ObjectId].Add(vResult);
						}
					}
					break;

				case "MessageCommunication.DumpElapseTimersRequest":
					{
						StringBuilder builder = new StringBuilder();
						foreach (ElapseTimeTracker etTracker in PerformanceInformation.ElapseTimeTrackers)
						{
							etTracker.ToStringBuilder(builder);
						}
						ExternalMessage vResult = new ExternalMessage("MessageCommunication.DumpElapseTimersResult");
						vResult.SourceEndPointType = EndPointType.MessageCommunication;
						vResult.SourceEndPoint = MessageCommunicationManager.EndPointFQID;
						vResult.Source = MessageCommunicationManager.EndPointFQID;
						vResult.Destination = message.SourceEndPoint;
						vResult.Reason = message.Reason;
						vResult.Data = builder.ToString();
						vResult.RelatedFQID = message.RelatedFQID;
						lock (_communicationFilters)
						{
							this._messageQueueToClients[message.SourceEndPoint.ObjectId].Add(vResult);
						}
					}
					break;

				case "MESSAGECOMTRACE":
					// Only the exact string "YES" turns tracing on; any other data, null included,
					// turns it off.
					this._environmentManager.TraceMessageCommunication = "YES".Equals(message.Data);
					break;

				case "TRACESENDDETAILS":
					this._environmentManager.TraceSendDetails = "YES".Equals(message.Data);
					break;

				case "TRACEFUNCTIONCALLS":
					this._environmentManager.TraceFunctionCalls = "YES".Equals(message.Data);
					break;
			}
		}

		/// <summary>
		/// The matching ids are copied to an array first, because removing entries while
		/// enumerating the dictionary would throw.
		/// </summary>
		private void CleanEndPointMessageFilters(Dictionary<Guid, CommunicationFilter> filterList, Guid endPointId)
		{
			// find all related filters
			foreach (Guid toBeRemovedFilterId in filterList.Values.Where(f => f.RequesterEndPoint.ObjectId == endPointId)
				.Select(f => f.Id).ToArray())
			{
				filterList.Remove(toBeRemovedFilterId);
				_filterIndex.TryRemoveFilter(toBeRemovedFilterId);
			}
		}

		/// <summary>
		/// Goes back through the environment rather than straight into client queues.
		/// </summary>
		private void EndPointTableChanged()
		{
			_environmentManager.PostMessage(new Message("MessageCommunication.EndPointTableChangedIndication"));
		}

		void WriteInfoToLog(StringBuilder sb)
		{
			// Groups filters by requester endpoint and then by the text of their id filter,
			// counting duplicates and summing hits.
			Dictionary<Guid, Dictionary<string, Counters>> dict = new Dictionary<Guid, Dictionary<string, Counters>>();
			foreach (CommunicationFilter filter in _communicationFilters.Values)
			{
				Guid epGuid = filter.RequesterEndPoint.ObjectId;
				Dictionary<string, Counters> messageFilters = new Dictionary<string, Counters>();
				if (!dict.TryGetValue(epGuid, out Dictionary<string, Counters> localDict))
				{
					dict.Add(epGuid, messageFilters);
				}
				else
				{
					messageFilters = localDict;
				}

				// Filters are grouped by the id filter's text, so two filters that print the same
				// text count as duplicates.
				string messageId = filter.CommunicationIdFilter.ToString();
				if (messageFilters.TryGetValue(messageId, out Counters c))
				{
					c.MessageIdDuplicates++;
				}
				else
				{
					messageFilters[messageId] = new Counters { MessageIdDuplicates = 1 };
				}

				messageFilters[messageId].NumberOfFilterHits += filter.NumberOfFilterHits;
			}

			foreach (Guid endPoint in dict.Keys)
			{
				string nameIdentity = string.Empty;
				if (_activeEndPoints.TryGetValue(endPoint, out var endPointData))
				{
					nameIdentity = endPointData.IdentityData.IdentityName;
				}
				Write(sb, string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Dump: Message Registration Filters from: {0}, id:{1}",  nameIdentity, endPoint));
				foreach (string messageId in dict[endPoint].Keys)
				{
					Counters c = dict[endPoint][messageId];
					Write(sb, string.Format((IFormatProvider)CultureInfo.InvariantCulture, "Dump:     Duplicates={0} - Hits:{1:d6}  - Id:{2}", c.MessageIdDuplicates, c.NumberOfFilterHits, messageId));
					// Example: three filters with the same text from one endpoint give
					// Duplicates=3 and a warning line; six give the error line.
					if (c.MessageIdDuplicates > 5)
					{
						Write(sb, "------- ERROR: Should never have 5 receivers of same message from same application");
					}
					else if (c.MessageIdDuplicates > 1)
					{
						Write(sb, "------- WARNING: It is suspect to have more than 1 receiver of same message from same application");
					}
				}
			}
		}

		/// <summary>
		/// Returns true to keep the message. It returns false only while filtering is on and the
		/// data is a BaseEvent whose id is in the filtered-off set.
		/// </summary>
		private bool ConsiderFilterOffInternal(Message message)
		{
			if (_filterOffMessagesToSC)
			{
				if ((message.Data is BaseEvent evt) && _eventsToBeFilteredOff.Contains(evt.EventHeader.MessageId))
				{
					return false;
				}
			}
			return true;
		}

		private bool ConsiderFilterOffInternalList(Message message, out Message filterOffMessage)
		{
			// With filtering off, the original message passes through unchanged, whatever its
			// data.
			if (!_filterOffMessagesToSC)
			{
				filterOffMessage = message;
				return true;
			}

			filterOffMessage = null;

			// With filtering on, data that is not a List<BaseEvent> drops the message, even though
			// state caching accepts any enumerable.
			if (!(message.Data is List<BaseEvent> events))
			{
				return false;
			}

			filterOffMessage = new Message(message.MessageId);
			filterOffMessage.RelatedFQID = message.RelatedFQID;
			filterOffMessage.Reason = message.Reason;
			List<BaseEvent> resultEvents = new List<BaseEvent>();
			foreach (BaseEvent be in events)
			{
				if (!_eventsToBeFilteredOff.Contains(be.EventHeader.MessageId))
				{
					resultEvents.Add(be);
				}
			}
			filterOffMessage.Data = resultEvents;
			// False when every event was filtered off; the caller then drops the message.
			return (resultEvents.Count > 0);
		}

		/// <summary>
		/// Appends the line to the dump text and also writes it to the log as a non-error entry.
		/// </summary>
		private void Write(StringBuilder sb, string tx)
		{
			sb.AppendLine(tx);
			_environmentManager.Log(false, "CommunicationService", tx);
		}

		private void LogTrace(string where, string text)
		{
			// Writes nothing unless message communication tracing is on.
			if (this._environmentManager.TraceMessageCommunication)
			{
				this._environmentManager.Log(false, where, text);
			}
		}

		private void LogTrace(string text)
		{
			LogTrace("MessageBroker", text);
		}

		private void LogMessage(string where, ExternalMessage message)
		{
			if (_environmentManager.TraceMessageCommunication)
			{
				// Falls back to DataClassContent when the message has no data object.
				string vData = message.Data == null ? message.DataClassContent : message.Data.ToString();
				this.LogTrace(where, message.MessageId + " - " + vData);
			}
		}
	}
}
