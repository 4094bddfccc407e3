/*
 * Manages the map control's server connection and map loading: it starts and stops the four
 * communication channels and the configuration client, loads maps from a local cache or the
 * server, and saves view settings back. StartUpCommThreads builds the channels as a chain, each
 * one created only if the previous one is running, and ShutdownCommThreads tears them down;
 * RemovedCommThreadsEventHandlers detaches their handlers. LoadMap uses _mapCache when it holds
 * the requested map, and CacheMap fills that cache from the canvas. SaveMapInfo writes zoom, pan
 * and lock values into the map element, updates the cached copy and sends the element to the
 * server. Request ids from _commThread.RequestNumber key the asynchronous requests in
 * _waitingElements and _requestCache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.ConfigurationAPI;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.CameraCommand;
using VideoOS.RemoteClient.Application.Controllers.CameraCommand.DataClasses;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MapCommand;
using VideoOS.RemoteClient.Application.Controllers.MapCommand.DataClasses;
using VideoOS.RemoteClient.Application.Controllers.OverlayButtonCommand;
using VideoOS.RemoteClient.Application.Controllers.OverlayButtonCommand.DataClasses;
using VideoOS.RemoteClient.Application.Controllers.UserServerSettingsCommand;
using VideoOS.RemoteClient.Application.Controllers.UserServerSettingsCommand.DataClasses;
using VideoOS.RemoteClient.Application.Controllers.UserSettings.Search;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.Extensions;
using VideoOS.RemoteClient.Application.Internal.Common.Const;
using VideoOS.RemoteClient.Application.Internal.MessageIds;
using VideoOS.RemoteClient.Application.Internal.ServerUsageCommand;
using VideoOS.RemoteClient.Application.Internal.Settings;
using VideoOS.RemoteClient.Application.RelayCommand;
using VideoOS.RemoteClient.Application.Rule.DataClasses;
using VideoOS.RemoteClient.Application.ViewItem;
using VideoOS.RemoteClient.Application.ViewItem.Interfaces;
using VideoOS.RemoteClient.Application.ViewItem.Internal;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Plugin.IMap;
using VideoOS.RemoteClient.Plugin.IMap.Data;
using VideoOS.RemoteClient.Plugin.IMap.MapElementMaker;
using VideoOS.RemoteClient.Plugin.IMap.MAPElements;
using VideoOS.RemoteClient.Plugin.IMap.WindowsUI;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.ElementInterfaces;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.UI.Common.WPF;
using VideoOS.RemoteClient.UI.Common.WPF.SupportClasses;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using vmsCameraCommands = VideoOS.RemoteClient.Application.Controllers.CameraCommand;
using vmsMapElements = VideoOS.RemoteClient.Plugin.IMap.MAPElements;
using HotZone = VideoOS.RemoteClient.Plugin.IMap.MAPElements.HotZone;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Plugin.Map
{
	/// <summary>
	/// Interaction logic for MapUserControl.xaml
	/// </summary>
	internal partial class MapUserControl : UserControl
	{
		/// <summary>
		/// Starts up all communication threads with the server.
		/// </summary>
		private void StartUpCommThreads(Guid newServerID)
		{
			// Nothing is created without a controller. When newServerID is Guid.Empty, each
			// factory call uses its overload without a server id.
			if (_commController != null)
			{
				if (newServerID != Guid.Empty)
				{
					_commThread = _commController.CreateCommThread("MapUserControlCommThread", newServerID);
				}
				else
				{
					_commThread = _commController.CreateCommThread("MapUserControlCommThread");
				}
				// The plug-in channel flag is reset before any handlers are attached, so a new
				// session starts with the flag at zero.
				_plugInChannelRunning = 0;
				// If the main channel is not running, no handlers are attached and no other
				// channel or client is created. _commThread still keeps the stopped instance, and
				// LoadMap then reports the server as unavailable.
				if (_commThread.Running == true)
				{
					_commThread.CreateObjectEvent += new CommThread.CreateObjectHandler(_commThread_CreateObjectEvent);
					_commThread.CreateObjectsEvent += new CommThread.CreateObjectsHandler(_commThread_CreateObjectsEvent);
					_commThread.GetObjectEvent += new CommThread.GetObjectHandler(_commThread_GetObjectEvent);
					_commThread.GetAllObjectsOnVisualElementEvent += new CommThread.GetAllObjectsOnVisualElementHandler(_commThread_GetAllObjectsOnVisualElementEvent);
					_commThread.GetAllObjectIDsOnVisualElementEvent += new CommThread.GetAllObjectIDsOnVisualElementHandler(_commThread_GetAllObjectIDsOnVisualElementEvent);
					_commThread.UpdateObjectEvent += new CommThread.UpdateObjectHandler(_commThread_UpdateObjectEvent);
					_commThread.UpdateObjectsEvent += new CommThread.UpdateObjectsHandler(_commThread_UpdateObjectsEvent);
					_commThread.UpdateNameEvent += new CommThread.UpdateNameHandler(_commThread_UpdateNameEvent);
					_commThread.DeleteObjectEvent += new CommThread.DeleteObjectHandler(_commThread_DeleteObjectEvent);
					_commThread.DeleteObjectsEvent += new CommThread.DeleteObjectsHandler(_commThread_DeleteObjectsEvent);
					_commThread.DeleteObjectAndAllSubObjectsEvent += new CommThread.DeleteObjectAndAllSubObjectsHandler(_commThread_DeleteObjectAndAllSubObjectsEvent);
					// The main channel and the service channel both route visual element changes
					// to the same handler, so changes are processed the same way whichever channel
					// delivers them.
					_commThread.GetVisualElementChangesEvent += new CommThread.GetVisualElementChangesHandler(_serviceCommThread_GetVisualElementChangesEvent);
					_commThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(_commThread_CommunicationFailureEvent);
					// Access-control support selects which pair of plug-in events is used: the
					// extended events or the plain ones. The handlers have the same names in both
					// cases.
					if (IsAccessControlSupported == true)
					{
						_commThread.GetPluginsExtendedEvent += new CommThread.GetPluginsExtendedHandler(_commThread_GetPlugInsEvent);
						_commThread.GetPlugInItemsExtendedEvent += new CommThread.GetPlugInItemsExtendedHandler(_commThread_GetPlugInItemsEvent);
					}
					else
					{
						_commThread.GetPlugInsEvent += new CommThread.GetPlugInsHandler(_commThread_GetPlugInsEvent);
						_commThread.GetPlugInItemsEvent += new CommThread.GetPlugInItemsHandler(_commThread_GetPlugInItemsEvent);
					}
					_commThread.GetIconDataEvent += new CommThread.GetIconDataHandler(_commThread_GetIconDataEvent);

					// The service channel is created only after all main-channel handlers are
					// attached, and only while the main channel is running.
					if (newServerID != Guid.Empty)
					{
						_serviceCommThread = _commController.CreateCommThread("MapUserControlServiceCommThread", newServerID);
					}
					else
					{
						_serviceCommThread = _commController.CreateCommThread("MapUserControlServiceCommThread");
					}

					if (_serviceCommThread.Running == true)
					{
						_serviceCommThread.GetVisualElementChangesEvent += new CommThread.GetVisualElementChangesHandler(_serviceCommThread_GetVisualElementChangesEvent);
						_serviceCommThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(_serviceCommThread_CommunicationFailureEvent);
						// The error timer has AutoReset set to false, so each Start gives a single
						// Elapsed callback to OnServiceCommErrorTimerEvent. No interval is set
						// here.
						_serviceCommErrorTimer = new System.Timers.Timer();
						_serviceCommErrorTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnServiceCommErrorTimerEvent);
						_serviceCommErrorTimer.AutoReset = false;

						if (newServerID != Guid.Empty)
						{
							// The plug-in channel exists only if the service channel started. A
							// failed service channel therefore also leaves the plug-in and status
							// channels null.
							_plugInCommThread = _commController.CreateCommThread("MapUserControlPlugInCommThread", newServerID);
						}
						else
						{
							_plugInCommThread = _commController.CreateCommThread("MapUserControlPlugInCommThread");
						}
						if (_plugInCommThread.Running == true)
						{
							if (IsAccessControlSupported)
							{
								_plugInCommThread.GetPlugInItemChangesExtendedEvent += new CommThread.GetPlugInItemChangesExtendedHandler(_plugInCommThread_GetPlugInItemChangesEvent);
							}
							else
							{
								_plugInCommThread.GetPlugInItemChangesEvent += new CommThread.GetPlugInItemChangesHandler(_plugInCommThread_GetPlugInItemChangesEvent);
							}
							_plugInCommThread.CommunicationFailureEvent += new CommThread.CommunicationFailureHandler(_plugInCommThread_CommunicationFailureEvent);
							_plugInCommErrorTimer = new System.Timers.Timer();
							_plugInCommErrorTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnPlugInCommErrorTimerEvent);
							_plugInCommErrorTimer.AutoReset = false;
							// The plug-in retry interval goes back to its default for each new
							// session, so a value raised during an earlier session does not carry
							// over.
							_currentPlugInErrorInterval = _defaultPlugInErrorInterval;

							if (newServerID != Guid.Empty)
							{
								// The status channel comes from a separate factory,
								// CreateCommThreadStatus, and uses CommThreadStatus handler types
								// instead of CommThread ones.
								_statusCommThread = _commController.CreateCommThreadStatus("MapUserControlStatusCommThread", newServerID);
							}
							else
							{
								_statusCommThread = _commController.CreateCommThreadStatus("MapUserControlStatusCommThread");
							}

							if (_statusCommThread.Running == true)
							{
								_statusCommThread.GetStatusEvent += new CommThreadStatus.GetStatusHandler(_statusCommThread_GetStatusEvent);
								_statusCommThread.CommunicationFailureEvent += new CommThreadStatus.CommunicationFailureHandler(_statusCommThread_CommunicationFailureEvent);
								// Like the other error timer, the status timer fires once per
								// Start because AutoReset is false.
								_statusCommTimer = new System.Timers.Timer();
								_statusCommTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnStatusCommTimerEvent);

								_statusCommTimer.AutoReset = false;
							}
						}
					}

					// Create configuration client
					if (newServerID != Guid.Empty)
					{
						// With an explicit server id the client comes from the static
						// CommunicationController factory. Without one it comes from the
						// _commController instance. The client is created whenever the main
						// channel runs, even if the later channels failed.
						_evsCommunication = CommunicationController.CreateConfigurationClient(newServerID);
					}
					else
					{
						_evsCommunication = _commController.CreateConfigurationClient();
					}
					// The factory may return null, so the fault handler is attached only when a
					// client exists.
					if (_evsCommunication != null)
					{
						_evsCommunication.FaultExceptionEvent += new ConfigurationClient.FaultExceptionHandler(EvsCommunication_FaultExceptionEvent);
					}
				}
			}
		}

		/// <summary>
		/// Removes event handlers for communication channels.
		/// </summary>
		private void RemovedCommThreadsEventHandlers()
		{
			// Both the extended and the plain plug-in events are detached, so the caller does not
			// need to know which set IsAccessControlSupported chose at startup.
			if (_commThread != null)
			{
				_commThread.CreateObjectEvent -= new CommThread.CreateObjectHandler(_commThread_CreateObjectEvent);
				_commThread.CreateObjectsEvent -= new CommThread.CreateObjectsHandler(_commThread_CreateObjectsEvent);
				_commThread.GetObjectEvent -= new CommThread.GetObjectHandler(_commThread_GetObjectEvent);
				_commThread.GetAllObjectsOnVisualElementEvent -= new CommThread.GetAllObjectsOnVisualElementHandler(_commThread_GetAllObjectsOnVisualElementEvent);
				_commThread.GetAllObjectIDsOnVisualElementEvent -= new CommThread.GetAllObjectIDsOnVisualElementHandler(_commThread_GetAllObjectIDsOnVisualElementEvent);
				_commThread.UpdateObjectEvent -= new CommThread.UpdateObjectHandler(_commThread_UpdateObjectEvent);
				_commThread.UpdateObjectsEvent -= new CommThread.UpdateObjectsHandler(_commThread_UpdateObjectsEvent);
				_commThread.UpdateNameEvent -= new CommThread.UpdateNameHandler(_commThread_UpdateNameEvent);
				_commThread.DeleteObjectEvent -= new CommThread.DeleteObjectHandler(_commThread_DeleteObjectEvent);
				_commThread.DeleteObjectsEvent -= new CommThread.DeleteObjectsHandler(_commThread_DeleteObjectsEvent);
				_commThread.DeleteObjectAndAllSubObjectsEvent -= new CommThread.DeleteObjectAndAllSubObjectsHandler(_commThread_DeleteObjectAndAllSubObjectsEvent);
				_commThread.GetVisualElementChangesEvent -= new CommThread.GetVisualElementChangesHandler(_serviceCommThread_GetVisualElementChangesEvent);
				_commThread.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(_commThread_CommunicationFailureEvent);
				_commThread.GetPluginsExtendedEvent -= new CommThread.GetPluginsExtendedHandler(_commThread_GetPlugInsEvent);
				_commThread.GetPlugInItemsExtendedEvent -= new CommThread.GetPlugInItemsExtendedHandler(_commThread_GetPlugInItemsEvent);
				_commThread.GetPlugInsEvent -= new CommThread.GetPlugInsHandler(_commThread_GetPlugInsEvent);
				_commThread.GetPlugInItemsEvent -= new CommThread.GetPlugInItemsHandler(_commThread_GetPlugInItemsEvent);
				_commThread.GetIconDataEvent -= new CommThread.GetIconDataHandler(_commThread_GetIconDataEvent);
			}

			if (_serviceCommThread != null)
			{
				_serviceCommThread.GetVisualElementChangesEvent -= new CommThread.GetVisualElementChangesHandler(_serviceCommThread_GetVisualElementChangesEvent);
				// Each channel is checked for null separately, because startup can stop partway
				// through its chain and leave only some channels set.
				_serviceCommThread.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(_serviceCommThread_CommunicationFailureEvent);		
			}

			if (_plugInCommThread != null)
			{
				// Both variants are detached, just as on the main channel.
				_plugInCommThread.GetPlugInItemChangesExtendedEvent -= new CommThread.GetPlugInItemChangesExtendedHandler(_plugInCommThread_GetPlugInItemChangesEvent);
				_plugInCommThread.GetPlugInItemChangesEvent -= new CommThread.GetPlugInItemChangesHandler(_plugInCommThread_GetPlugInItemChangesEvent);
				_plugInCommThread.CommunicationFailureEvent -= new CommThread.CommunicationFailureHandler(_plugInCommThread_CommunicationFailureEvent);
			}
			if (_statusCommThread != null)
			{
				_statusCommThread.GetStatusEvent -= new CommThreadStatus.GetStatusHandler(_statusCommThread_GetStatusEvent);
				_statusCommThread.CommunicationFailureEvent -= new CommThreadStatus.CommunicationFailureHandler(_statusCommThread_CommunicationFailureEvent);
			}
			if (_evsCommunication != null)
			{
				// The configuration client is handled here as well, so all subscriptions made by
				// StartUpCommThreads are removed by this one method.
				_evsCommunication.FaultExceptionEvent -= new ConfigurationClient.FaultExceptionHandler(EvsCommunication_FaultExceptionEvent);
			}
		}

		/// <summary>
		/// Shutdowns all communication threads.
		/// </summary>
		private void ShutdownCommThreads()
		{
			// Each channel is shut down and then set to null, so a second call does nothing and
			// the null checks elsewhere show that no channel is available.
			if (_commThread != null)
			{
				_commThread.ShutDown();
				_commThread = null;
			}
			if (_serviceCommThread != null)
			{
				_serviceCommThread.ShutDown();
				_serviceCommThread = null;
				// The service-channel flag is reset with Interlocked.Exchange, which performs an
				// atomic write.
				Interlocked.Exchange(ref _serviceChannelRunning, 0);
			}
			if (_evsCommunication != null)
			{
				_evsCommunication.Close();
				_evsCommunication = null;
			}
			if (_serviceCommErrorTimer != null)
			{
				// Each timer is disabled, its Elapsed handler detached and the timer disposed
				// before the field is set to null, so a stopped timer raises no further callbacks.
				_serviceCommErrorTimer.Enabled = false;
				_serviceCommErrorTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnServiceCommErrorTimerEvent);
				_serviceCommErrorTimer.Dispose();
				_serviceCommErrorTimer = null;
			}
			// The plug-ins-retrieved flag is cleared with the channels, so its value does not
			// carry over to channels created by a later StartUpCommThreads.
			_getPluginsRetrieved = false;
			if (_plugInCommThread != null)
			{
				_plugInCommThread.ShutDown();
				_plugInCommThread = null;
			}
			if (_plugInCommErrorTimer != null)
			{
				_plugInCommErrorTimer.Enabled = false;
				_plugInCommErrorTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnPlugInCommErrorTimerEvent);
				_plugInCommErrorTimer.Dispose();
				_plugInCommErrorTimer = null;
			}
			if (_statusCommThread != null)
			{
				_statusCommThread.ShutDown();
				_statusCommThread = null;
			}
			if (_statusCommTimer != null)
			{
				_statusCommTimer.Enabled = false;
				_statusCommTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnStatusCommTimerEvent);
				_statusCommTimer.Dispose();
				_statusCommTimer = null;
			}
		}

		/// <summary>
		/// Registers a window to be closed with the map user control.
		/// </summary>
		/// <param name="window"></param>
		internal void RegisterWindowToClose(IClosingStatusDetailsWindow window)
		{
			// The window is not added if the list has already been set to null.
			if (_closingStatusDetailsWindows != null)
			{
				_closingStatusDetailsWindows.Add(window);
			}
		}

		/// <summary>
		/// Unregisters the specified window with the map user control.
		/// </summary>
		/// <param name="window"></param>
		internal void UnregisterWindowToClose(IClosingStatusDetailsWindow window)
		{
			// While _shutdownInProgress is set, the list is left as it is, so a window that
			// unregisters itself while closing during shutdown does not change the list.
			if (_shutdownInProgress == false && _closingStatusDetailsWindows != null)
			{
				_closingStatusDetailsWindows.Remove(window);
			}
		}

		/// <summary>
		/// Loads a map.
		/// </summary>
		/// <param name="mapguid"></param>
		/// <param name="serverID"></param>
		internal void LoadMap(Guid mapguid, Guid serverID)
		{
			// The server id wraps only the Guid; its other fields are empty strings and zero. The
			// map id is passed as the object id string of the FQID.
			ServerId serverId = new ServerId("", "", 0, serverID);
			FQID fqid = new FQID(serverId, Guid.Empty, mapguid.ToString(), FolderType.No, Kind.Server);
			Message msg = new Message(Constants.DrarivelObjectSelectedMessage);
			// The message id is added to the environment's MessageIdList once, if it is missing,
			// before the message is posted.
			if (VideoOS.Platform.EnvironmentManager.Instance.MessageIdList.Contains(msg.MessageId) == false)
			{
				VideoOS.Platform.EnvironmentManager.Instance.MessageIdList.Add(msg.MessageId);
			}
			VideoOS.Platform.EnvironmentManager.Instance.PostMessage(msg, fqid, null);

			// The current map and server ids are saved before ClearAllMapData runs, because they
			// are passed to BeginGetObject below along with the new map id.
			var originalMapId = _guidMap;
			var originalServerId = _guidMapServerID;
			ClearAllMapData(null, false);

			if (_mapTitle != null)
			{
				_mapStatusText = "";
				// The failed state is read from the title before the title is replaced with the
				// loading text. A cache hit can then put the server-unavailable title back.
				var mapLoadFailed = _mapTitle.Text.Equals(MapResources.Map_ServerUnavailable) ? true : false;
				_mapTitle.Text = MapResources.Map_Loading;
				//Sets the variable that indicates which map is being loaded. This will be used to check against the map that was specified when getting all objects on 
				//visual element to be certain that map just loaded is the one shown on the screen. When switching to a map and then quickly switching to another one, these two may not match
				_loadMapGuid = mapguid;
				_loadingMap = true;
				if (_commThread != null)
				{
					// The server-changed event is raised only when a specific server is requested
					// and it differs from the one the main channel is connected to.
					if (serverID != Guid.Empty && _commThread.ServerID != serverID)
					{
						_commController.FireMapServerChangedEvent(serverID, this);
					}
					//Checks to see if the requested map has previously been loaded and cached.
					VisualElement[] visualElementsinCache = null;
					if (_mapCache != null && _serviceCommThread != null && _mapCache.TryGetValue(mapguid.ToString(), out visualElementsinCache))
					{
						// Service-channel updates are turned off before the cached elements are
						// drawn; they are not turned back on in this method.
						_serviceCommThread.IsServiceChannelUpdatesAllowed = false;
						//Updates the canvas with the information obtained from the cache.
						HandleUIElement(visualElementsinCache, false, false, true);
						//Updates the cache by recalling the GetAllObjectIDsOnVisualElement method.
						UpdateCache(mapguid.ToString());
						if (mapLoadFailed == true)
						{
							_mapTitle.Text = MapResources.Map_ServerUnavailable;
						}
					}
					else
					{
						//Retrieves the map data from the server and caches the information.
						if (_commThread.Running == true)
						{
							// The request id is stored in _loadMapRequestId, so it can later be
							// compared with the id of the map-load request.
							int requestID = _commThread.RequestNumber;
							_loadMapRequestId = requestID;
							// An empty map guid sends no request. The control is shown as having
							// no map selected.
							if (mapguid != Guid.Empty)
							{
								_commThread.BeginGetObject(requestID, mapguid.ToString(), Constants.objectTypeMap, null, originalMapId, originalServerId);
							}
							else
							{
								MapName = MapResources.Map_NotSelected;
								SetNoLoadedMap();
							}
						}
						else
						{
							// This branch handles a main channel that exists but is not running.
							// It logs a warning, sets the map name and shows an error to the user.
							_clientLogger.LogWarning("Map: map could not be loaded because there was no connection to the server.");
							MapName = MapResources.Map_ServerUnavailable;
							var serverName = "";
							if (_controllerManager != null && _controllerManager.ServerCommandController != null)
							{
								serverName = _controllerManager.ServerCommandController.GetServerName(serverID);
							}
							// If no server name can be found, the unknown-server text is shown
							// instead.
							var serverNameToDisplay = (String.IsNullOrEmpty(serverName) == true ? MapResources.Map_ServerConnectionLostUnknown : serverName);
							// For an unauthorized user the error goes as a message to
							// ClientMessageController. Otherwise a modal message box is shown.
							if (_commThread.UnathorizedUser == true && _controllerManager != null)
							{
								var errorMsg = string.Format(CultureInfo.CurrentCulture, MapResources.Error_Communication_AccessDenied, serverNameToDisplay);
								_controllerManager.ClientMessageController.AddMessage(errorMsg, ClientMessagePriority.Normal, serverID, MessageType.Error);
							}
							else
							{
								WpfMessageBox.Show(this, String.Format(CultureInfo.CurrentCulture, MapResources.Map_ServerConnectionLost, serverNameToDisplay), MapResources.Error_Communication_Title, WpfMessageBoxButton.OK, WpfMessageBoxImage.Error);
							}
							// If a map was loaded, its id is pushed onto the back list before the
							// loaded flag is cleared, so the user can navigate back to it. Then
							// the map that could not be loaded is removed from navigation and the
							// cache.
							if (_isAMapLoaded == true)
							{
								if (!String.IsNullOrEmpty(_guidMap))
								{
									TypeID typeID = new TypeID();
									typeID.ID = _guidMap; 
									typeID.ServerID = _guidMapServerID;
									_navigationsBack.Add(typeID);
								}
								_isAMapLoaded = false;
								RemoveMapFromNavigationListsAndCache(mapguid.ToString());
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Updates the map cache and requests information about the location of an object within a map on the server.
		/// </summary>
		/// <param name="mapID"></param>
		private void UpdateCache(string mapID)
		{
			// The request is sent without storing its id; only the map id travels with it.
			if (_commThread != null)
			{
				int requestID = _commThread.RequestNumber;
				_commThread.BeginGetAllObjectIDsOnVisualElement(requestID, mapID);
			}
		}

		/// <summary>
		/// Caches the current map as long as it has a valid ID.
		/// </summary>
		/// <param name="isAboutToBeSaved">If the map is about to be saved to the server.</param>
		internal void CacheMap(Boolean isAboutToBeSaved)
		{
			// The application-wide EnableMapCache setting can turn caching off completely. The
			// null checks below then skip the whole method.
			bool cachingAllowed = ClientApplicationConfiguration.EnableMapCache;

			//When saving the map the first element in the canvas is the root MapContentControl.
			//If the map is full screen and switches to a new map while an overlay is open, the canvas will be empty.
			//Guard against being called when the canvas is empty.
			if (_canvasMap != null && _canvasMap.Children != null && _canvasMap.Children.Count > 0 && _controlsOnTheMap != null && _mapCache != null && cachingAllowed == true)
			{
				List<VisualElement> mapCacheValues = new List<VisualElement>();
				VisualElement mapElement = null;
				//In case of no overlays open the map is in the MapContentControl of the first child element of the canvas.

				
				if (_canvasMap.Children[0] is MapContentControl)
				{
					MapContentControl mapContentControl = _canvasMap.Children[0] as MapContentControl;
					if (mapContentControl != null)
					{
						mapElement = mapContentControl.Tag as VisualElement;
						//Only cache maps with a valid ID.
						if (mapElement != null && mapElement.ID != null && !String.IsNullOrEmpty(mapElement.ID.ID))
						{
							//Check if a map element with the same ID exists in the cache first and remove it.
							String id = mapElement.ID.ID;
							// An existing entry for this map is removed first. This means
							// re-caching a map replaces it and does not count against the size
							// limit.
							if (_mapCache.ContainsKey(id))
							{
								_mapCache.Remove(id);
							}

							//Only store the specified number of maps as an arbitrary limit to manage memory usage.
							if (_mapCache.Count > 9)
							{
								//Loop through all the maps in the cache and determine which was the last one updated.
								DateTime earliestMapUpdatedInCache = new DateTime(9999, 12, 20);
								String idOfMapToBeRemoved = "";
								foreach (KeyValuePair<String, VisualElement[]> item in _mapCache)
								{
									// Entries with an empty array, or whose first element has no
									// ID, are never chosen. If no entry qualifies, nothing is
									// evicted.
									if (item.Value.Length > 0)
									{
										VisualElement cacheMapElement = item.Value[0];//The first element of the visual element array in the cache item will always be the map.
										if (cacheMapElement != null && cacheMapElement.ID != null && !String.IsNullOrEmpty(cacheMapElement.ID.ID) && cacheMapElement.Timestamp < earliestMapUpdatedInCache)
										{
											earliestMapUpdatedInCache = cacheMapElement.Timestamp;
											idOfMapToBeRemoved = item.Key;
										}
									}
								}
								//If an id was found remove it.
								if (!String.IsNullOrEmpty(idOfMapToBeRemoved))
								{
									_mapCache.Remove(idOfMapToBeRemoved);
								}
							}

							//Add the map to the start of the list in the cache.
							mapCacheValues.Add(mapElement);
							
							//In case overlays are open the map is in the MapContentControl of the first child element of the _controlsOnTheMap dictionary.
							//Add all the MapContentControls to the cache.
							VisualElement cacheMapContentControl = null;
							// The Tag of each control on the map is added without a null check, so
							// a control whose Tag is not a VisualElement adds a null entry.
							foreach (MapContentControl controlOnMap in _controlsOnTheMap.Values)
							{
								cacheMapContentControl = controlOnMap.Tag as VisualElement;
								mapCacheValues.Add(cacheMapContentControl);
							}
							//Also add all the hot zones without maps to the cache.
							if (_hotZonesWithoutMap != null)
							{
								foreach (VisualElement hotZone in _hotZonesWithoutMap.Values)
								{
									// Hot zones that are already in the list are skipped, so no
									// element is cached twice.
									if (!mapCacheValues.Contains(hotZone))
									{
										mapCacheValues.Add(hotZone);
									}
								}
							}

							_mapCache.Add(id, mapCacheValues.ToArray());
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves the zoom, pan and lock settings of the current map to the server.
		/// </summary>
		/// <param name="isShutDownSave">If the save happens during shutdown.</param>
		/// <param name="forceSave">If the save is done regardless of the workspace state.</param>
		internal void SaveMapInfo(Boolean isShutDownSave, Boolean forceSave)
		{
			// forceSave skips the workspace-state check, which allows a save outside the Normal
			// state, for example during shutdown.
			if (forceSave == true || (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal && _canvasMap != null && _canvasMap.Children != null))
			{
				MapContentControl rootMapContentControl = null;
				// An empty canvas leaves rootMapContentControl null, and the save below is then
				// skipped.
				if (_canvasMap.Children.Count > 0)
				{
					rootMapContentControl = _canvasMap.Children[0] as MapContentControl;
				}
				//only certain operations should indicate a change to the map info, such as a pan, zoom, or lock operation.
				if (_isMapInfoChanged == true && rootMapContentControl != null)
				{
					VisualElement mapElement = rootMapContentControl.Tag as VisualElement;
					if (mapElement != null && mapElement.DisplayXML != null && _commThread != null && _mapCache != null)
					{
						// The invariant en-US culture makes every value use a period as the
						// decimal point. For example, ScaleX 1.5 is written as "1.5", never "1,5",
						// whatever the user's culture.
						CultureInfo ci = new CultureInfo("en-US", false);
						List<KeyValuePair<String, String>> valuesToUpdate = new List<KeyValuePair<string, string>>();
						KeyValuePair<String, String> keyValuePair = new KeyValuePair<string, string>(Constants.CanvasZoomScaleXXMLElementName, _zoomScaleTransform.ScaleX.ToString(ci));
						valuesToUpdate.Add(keyValuePair);
						keyValuePair = new KeyValuePair<string, string>(Constants.CanvasZoomScaleYXMLElementName, _zoomScaleTransform.ScaleY.ToString(ci));
						valuesToUpdate.Add(keyValuePair);
						keyValuePair = new KeyValuePair<string, string>(Constants.CanvasZoomCenterXXMLElementName, _zoomScaleTransform.CenterX.ToString(ci));
						valuesToUpdate.Add(keyValuePair);
						keyValuePair = new KeyValuePair<string, string>(Constants.CanvasZoomCenterYXMLElementName, _zoomScaleTransform.CenterY.ToString(ci));
						valuesToUpdate.Add(keyValuePair);
						keyValuePair = new KeyValuePair<string, string>(Constants.CanvasPanXXMLElementName, _panTranslateTransform.X.ToString(ci));
						valuesToUpdate.Add(keyValuePair);
						keyValuePair = new KeyValuePair<string, string>(Constants.CanvasPanYXMLElementName, _panTranslateTransform.Y.ToString(ci));
						valuesToUpdate.Add(keyValuePair);
						keyValuePair = new KeyValuePair<string, string>(Constants.LockedCanvasCornerXMLElementName, _lockedCanvasCorner.ToString(ci));
						valuesToUpdate.Add(keyValuePair);
						keyValuePair = new KeyValuePair<string, string>(Constants.LockedCanvasWidthXMLElementName, _lockedCanvasWidth.ToString(ci));
						valuesToUpdate.Add(keyValuePair);
						keyValuePair = new KeyValuePair<string, string>(Constants.LockedCanvasHeightXMLElementName, _lockedCanvasHeight.ToString(ci));
						valuesToUpdate.Add(keyValuePair);
						// The nine key/value pairs are merged into the existing DisplayXML by
						// GenerateDisplayXML, and the result replaces the element's DisplayXML.
						mapElement.DisplayXML = XMLHandling.GenerateDisplayXML(mapElement.DisplayXML, valuesToUpdate);
						valuesToUpdate.Clear();

						int requestID = _commThread.RequestNumber;
						if (!String.IsNullOrEmpty(_guidMap))
						{
							VisualElement[] visualElementsInCache;
							// The cache is updated only when the current map is already cached. In
							// that case the request id is also recorded in _requestCache against
							// the map id.
							if (_mapCache.TryGetValue(_guidMap, out visualElementsInCache))
							{
								_requestCache.Add(requestID, _guidMap);
								if (visualElementsInCache.Length > 0)
								{
									// Index 0 of the cached array holds the map, so the updated
									// element replaces it. The entry is then removed and re-added
									// under the same key.
									visualElementsInCache[0] = mapElement;
									_mapCache.Remove(_guidMap);
									_mapCache.Add(_guidMap, visualElementsInCache);
								}
							}
						}
						// The flag is cleared right after the update begins, so repeated calls
						// send nothing until the map info changes again.
						_commThread.BeginUpdateObject(requestID, mapElement, isShutDownSave);
						_isMapInfoChanged = false;
					}
				}
			}
		}

		/// <summary>
		/// Creates an object on the server.
		/// </summary>
		/// <param name="elementToCreate"></param>
		private void CreateObjectOnServer(VisualElement elementToCreate)
		{
			// The element is registered under the request id before the asynchronous call starts,
			// so the entry already exists when any response for that id is handled. Dictionary.Add
			// throws if the id is already present.
			int requestID = _commThread.RequestNumber;
			_waitingElements.Add(requestID, new VisualElement[]{elementToCreate});
			_commThread.BeginCreateObject(requestID, elementToCreate);
		}

		/// <summary>
		/// Creates the objects on the server.
		/// </summary>
		/// <param name="elementsToCreate"></param>
		private void CreateObjectsOnServer(VisualElement[] elementsToCreate)
		{
			// A null array is ignored, and a single request id then covers the whole batch.
			if (elementsToCreate != null)
			{
				int requestID = _commThread.RequestNumber;
				_waitingElements.Add(requestID, elementsToCreate);
				_commThread.BeginCreateObjects(requestID, elementsToCreate);
			}
		}

		/// <summary>
		/// Removes the map with the specified id from the navigation lists and the map cache.
		/// </summary>
		/// <param name="id">The id of the map.</param>
		internal void RemoveMapFromNavigationListsAndCache(String id)
		{
			// A null id only logs an error; the lists, the cache and the navigation buttons are
			// left unchanged.
			if (id != null)
			{
				// Matches are first collected in a separate list, because removing items from a
				// List while a foreach runs over it throws InvalidOperationException. The same
				// list is cleared and reused for the forward list.
				List<TypeID> mapsWithIDRemoved = new List<TypeID>();
				if (_navigationsBack != null)
				{
					foreach (TypeID typeID in _navigationsBack)
					{
						if (typeID != null && typeID.ID != null && typeID.ID.Equals(id))
						{
							mapsWithIDRemoved.Add(typeID);
						}
					}
					foreach (TypeID removedTypeID in mapsWithIDRemoved)
					{
						_navigationsBack.Remove(removedTypeID);
					}
					mapsWithIDRemoved.Clear();
				}
				if (_navigationsForward != null)
				{
					foreach (TypeID typeID in _navigationsForward)
					{
						if (typeID != null && typeID.ID != null && typeID.ID.Equals(id))
						{
							mapsWithIDRemoved.Add(typeID);
						}
					}
					foreach (TypeID removedTypeID in mapsWithIDRemoved)
					{
						_navigationsForward.Remove(removedTypeID);
					}
					mapsWithIDRemoved.Clear();
				}
				if (_mapCache != null)
				{
					// Removing an id that is not in the cache does nothing.
					_mapCache.Remove(id);
				}

				// SetNavigationButtonStates runs through the control's Dispatcher, because the
				// back and forward lists may have just changed.
				this.Dispatcher.InvokeOrCall(DispatcherPriority.Normal, new Action(SetNavigationButtonStates));
			}
			else
			{
				_clientLogger?.LogError("Map: It was attempted to remove a map without id from the navigation system.");
			}
		}
	}
}
