	/*
	 * These handlers react to replies and failures from the map's communication threads and hand
	 * all UI work to the WPF dispatcher. Every BeginInvoke callback first returns if _workroom is
	 * disposed. A reply listing a map's element IDs prunes controls the server no longer lists,
	 * then requests changes newer than the latest known timestamp. The service thread's change
	 * replies create, replace or remove controls, then clear _serviceChannelRunning and poll
	 * again. Plug-in and icon replies fill _plugInTypeDict, _plugInItems and the icon cache and
	 * refresh the affected controls. Failure events are sorted by fault type into dialogs, client
	 * messages, a map reset or a doubling retry timer.
	 */
	using Microsoft.Extensions.Logging;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.ServiceModel;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Threading;
	using VideoOS.RemoteClient.Application.Controllers;
	using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
	using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
	using VideoOS.RemoteClient.Application.Controllers.Workroom;
	using VideoOS.RemoteClient.Plugin.Map.Communication;
	using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
	using VideoOS.RemoteClient.Plugin.Map.Util;
	using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
	using GetObject = VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects.GetObject;
	using ILogger = Microsoft.Extensions.Logging.ILogger;
	using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;

	namespace VideoOS.RemoteClient.Plugin.Map
	{
		// ReSharper disable once RedundantExtendsListEntry
		internal partial class MapUserControl : UserControl
		{
			/// <summary>
			/// Acts only when id matches the loaded map in _guidMap and result is non-null. Replies
			/// for any other map, or with an empty id, are dropped.
			/// </summary>
			private void _commThread_GetAllObjectIDsOnVisualElementEvent(MapCommandToken.TypeID[] result, string id,
				int requestID)
			{
				// Read on the calling thread and captured by the closure below. The delta request
				// sends this value even if _commThread changes before the dispatched block runs.
				// It stays Guid.Empty when _commThread is null.
				Guid serverID = Guid.Empty;
				if(_commThread != null)
				{
					serverID = _commThread.ServerID;
				}
				if (!string.IsNullOrEmpty(_guidMap) && !string.IsNullOrEmpty(id) && result != null &&
					_guidMap.Equals(id))
				{
					// Flattens the TypeID array to plain ID strings so they can be matched against
					// _controlsOnTheMap keys. ids.Contains is a linear scan, so pruning costs
					// controls times IDs.
					string[] ids = new string[result.Length];
					for (int i = 0; i < ids.Length; i++)
					{
						ids[i] = result[i].ID;
					}

					this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
						new System.Threading.ThreadStart(() =>
						{
							if (_workroom.IsDisposed)
							{
								return;
							}
							// The since-point starts at the timestamp of the map background, which
							// is child 0 of _canvasMap with a VisualElement in its Tag. It is then
							// raised to the newest timestamp among surviving controls. Example:
							// background at T2, kept controls at T5 and T1, gives T5.
							DateTime requestLatestTimestamp = DateTime.MinValue;
							MapContentControl mapContentControl = null;
							if (_canvasMap != null && _canvasMap.Children != null && _canvasMap.Children.Count > 0)
							{
								mapContentControl = _canvasMap.Children[0] as MapContentControl;
								if (mapContentControl != null)
								{
									MapCommandToken.VisualElement visualElement = mapContentControl.Tag as MapCommandToken.VisualElement;
									if (visualElement != null)
									{
										requestLatestTimestamp = visualElement.Timestamp;
									}
								}
							}
							// Keys are gathered first and removed after the loop, because a
							// Dictionary throws if it is changed while being enumerated.
							List<string> removeElementKeys = new List<string>();

							if (_controlsOnTheMap != null)
							{
								foreach (KeyValuePair<string, MapContentControl> kvp in _controlsOnTheMap)
								{
									// A control the server no longer lists is marked for removal.
									// Its timestamp is not counted towards the since-point. Only
									// listed controls can raise it.
									if (!ids.Contains(kvp.Key))
									{
										removeElementKeys.Add(kvp.Key);
									}
									else
									{
										if (kvp.Value != null)
										{
											MapCommandToken.VisualElement visualElement = kvp.Value.Tag as MapCommandToken.VisualElement;
											if (visualElement != null && visualElement.Timestamp > requestLatestTimestamp)
											{
												requestLatestTimestamp = visualElement.Timestamp;
											}
										}
									}
								}
							}

							foreach (string key in removeElementKeys)
							{
								RemoveMapObject(key);
							}

							if (_commThread != null)
							{
								// Pauses the regular service channel and flags a cache update.
								// _serviceCommThread_GetVisualElementChangesEvent clears this flag
								// and re-enables both channels when it next runs with the flag
								// set.
								ServiceChannelEnabled = false;
								_serviceChannelMapCacheUpdating = true;
								// Start update of _mapCache - Latest 
								int iRequestId = _commThread.RequestNumber;
								// Requests changes to map id newer than requestLatestTimestamp. It
								// uses a fresh request number and the server ID captured before
								// dispatching.
								_commThread.BeginGetVisualElementChanges(iRequestId, true, true, id, requestLatestTimestamp, 0, serverID);
							}
						}));
				}
				return;
			}

			/// <summary>
			/// Indexes each plug-in under every type ID it declares. A type ID that appears in two
			/// plug-ins ends up pointing to the later one in the array. Each type whose default
			/// icon is not cached triggers an icon request, which is answered in
			/// _commThread_GetIconDataEvent.
			/// </summary>
			private void _commThread_GetPlugInsEvent(MapCommandToken.MapPlugIn[] plugIns, int requestID)
			{
				this.Dispatcher.BeginInvoke(DispatcherPriority.Background,
					new System.Action(() =>
					{
						if (_workroom.IsDisposed)
						{
							return;
						}
						if (plugIns != null)
						{
							foreach (MapCommandToken.MapPlugIn plugIn in plugIns)
							{
								if (plugIn.MapPlugInTypes != null)
								{
									foreach (MapCommandToken.MapPlugInType mapPlugInType in plugIn.MapPlugInTypes)
									{
										if (this._plugInTypeDict.ContainsKey(mapPlugInType.ID))
										{
											this._plugInTypeDict[mapPlugInType.ID] = plugIn;
										}
										else
										{
											this._plugInTypeDict.Add(mapPlugInType.ID, plugIn);
										}

										// The cache is looked up by the DefaultIcon GUID string.
										// On a miss, BeginGetIconData sends both the type ID and
										// the icon ID.
										if (!Constants.ContainsCachedIcon(mapPlugInType.DefaultIcon.ToString(), "MAP: MapUserControl retrieve plugin icon from cache failure - "))
										{
											if (_commThread != null)
											{
												_commThread.BeginGetIconData(_commThread.RequestNumber, mapPlugInType.ID, mapPlugInType.DefaultIcon);
											}
										}
									}
								}
							}
						}
					}));
			}

			/// <summary>
			/// A null reply is ignored entirely. Otherwise the timestamp and _getPluginsRetrieved
			/// are set on the calling thread before dispatching, so they are updated even if the
			/// dispatched block later exits on a disposed workroom.
			/// </summary>
			private void _commThread_GetPlugInItemsEvent(MapCommandToken.MapPlugInItems plugInItems, int requestID)
			{
				if(plugInItems == null)
				{
					return;
				}
				_latestPlugInItemTimestamp = plugInItems.Timestamp;
				_getPluginsRetrieved = true;
				this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
				{
					if (_workroom.IsDisposed)
					{
						return;
					}
					// When _plugInItems is null, nothing is merged and PlugInChannelEnabled is
					// left as it was.
					if (this._plugInItems != null)
					{
						// The same lock guards the enumeration in _commThread_GetIconDataEvent, so
						// a merge and an icon refresh never touch the dictionary at the same time.
						lock (this._plugInItems)
						{
							foreach (MapCommandToken.MapPlugInItem mapPlugInItem in plugInItems.Items)
							{
								// The indexer upserts: a known ID is replaced and a new ID is
								// added. Items missing from this reply stay in the dictionary.
								this._plugInItems[mapPlugInItem.ID] = mapPlugInItem;
							}
						}

						foreach (MapCommandToken.MapPlugInItem mapPlugInItem in plugInItems.Items)
						{
							// Each item is redrawn after the lock is released, so
							// UpdatePluginItemOnMap runs without holding _plugInItems.
							UpdatePluginItemOnMap(mapPlugInItem);
						}
						// Plug-in polling is re-enabled only after the whole reply has been stored
						// and drawn.
						PlugInChannelEnabled = true;
					}
				}));
			}

			/// <summary>
			/// Caches the icon under iconID when data arrived. It then redraws every plug-in item
			/// that uses this icon and has a control in _controlsOnTheMap under the item's ID. With
			/// null data, the refresh still runs from whatever the cache already holds.
			/// </summary>
			private void _commThread_GetIconDataEvent(byte[] iconData, Guid itemType, Guid iconID, int requestID)
			{
				this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
				{
					if (_workroom.IsDisposed)
					{
						return;
					}
					if (iconData != null)
					{
						Constants.CacheIcon(iconData, iconID.ToString(), false, "MAP: Map User Control cache of icon failure.");
					}

					if (_plugInItems != null)
					{
						lock (this._plugInItems)
						{
							foreach (KeyValuePair<string, MapCommandToken.MapPlugInItem> kvp in this._plugInItems)
							{
								Guid plugInItemIcon = kvp.Value.Icon;
								if (plugInItemIcon.Equals(iconID) && this._controlsOnTheMap.TryGetValue(kvp.Value.ID, out MapContentControl tmpControl))
								{
									MapCommandToken.VisualElement plugInVisualElement = tmpControl.Tag as MapCommandToken.VisualElement;
									// Size index 0 is used when the control's Tag is not a
									// VisualElement. Otherwise the index comes from the element's
									// display XML.
									int iconSizeIndex = 0;
									if (plugInVisualElement != null)
									{
										iconSizeIndex = DisplayXmlUtil.GetIconSizeIndexFromDisplayXml(plugInVisualElement);
									}
									Image image = new Image();
									image.Source = Constants.GetCachedIcon(iconSizeIndex, kvp.Value.Icon.ToString(), "MAP: Getting the proper icon from icon cache failed.", true);
									image.Stretch = Stretch.Fill;
									// Content is replaced only when the cache returned an image,
									// so a failed lookup keeps the previous content.
									if (image.Source != null)
									{
										tmpControl.Content = image;
									}
								}
							}
						}
					}
				}));
			}

			/// <summary>
			/// Runs on the comm thread. It first drops the failed request ID from _waitingElements
			/// and _hotzonesToUpdate, then handles the UI on the dispatcher. If _waitingElements is
			/// null, nothing happens at all. Branches are tried in order, and the first match wins:
			/// ReferenceExists, InvalidID on create, unreachable endpoint for a GetObject carrying
			/// an OldMapId, any other unreachable endpoint except plug-in items,
			/// InvalidAuthentication, then the generic handling.
			/// </summary>
			private void _commThread_CommunicationFailureEvent(CommThread sender, MapCommandToken.FaultType faultType, string typeOfOperation, RequestObject reqObj)
			{
				if (_waitingElements != null)
				{
					if (reqObj != null)
					{
						_waitingElements.Remove(reqObj.RequestID);
						_hotzonesToUpdate.Remove(reqObj.RequestID);
					}

					this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
					{
						if (_workroom.IsDisposed)
						{
							return;
						}
						if (faultType == MapCommandToken.FaultType.ReferenceExists)
						{
							VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this,
							VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_MapWithMultipleParentsRemove,
							VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.MapOverview_Title,
							VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxButton.OK);
						}
						else if (faultType == MapCommandToken.FaultType.InvalidID && typeOfOperation == Constants.ServerOperationCreated)
						{
							VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this,
							VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_InsertElementFailed,
							VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.MapOverview_Title,
							VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxButton.OK);
						}
						else if (faultType == MapCommandToken.FaultType.EndpointNotFound && reqObj is GetObject && !string.IsNullOrEmpty((reqObj as GetObject).OldMapId))
						{
							// A GetObject with an OldMapId offers a fallback. Yes reloads that map
							// on OldServerId through LoadMap. No sets MapName to the
							// server-unavailable text. Nothing is shown when the controller
							// manager or its ServerCommandController is null.
							if (_controllerManager != null && _controllerManager.ServerCommandController != null)
							{
								GetObject oldObj = reqObj as GetObject;
								string serverName = _controllerManager.ServerCommandController.GetServerName(_commThread.ServerID);
								VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxResult result2 =
								    VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, String.Format(CultureInfo.CurrentCulture,
								            VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_LoadFailedServerUnavailable, serverName),
										VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_Communication_Title,
										VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxButton.YesNo,
										VideoOS.Common.Definition.WpfMessageBoxImage.Warning);
								if (result2 == VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxResult.Yes)
								{
									Guid tmpId = Constants.ConvertStringToGuid(oldObj.OldMapId);
									LoadMap(tmpId, oldObj.OldServerId);
								}
								else
								{
									MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_ServerUnavailable;
								}
							}
						}
						else if (faultType == MapCommandToken.FaultType.EndpointNotFound && !(reqObj is GetPlugInItems))
						{
							// GetPlugInItems requests skip this dialog and fall through to the
							// generic branch. There, a failed read can arm the retry timer instead
							// of showing a message.
							ShowEndPointNotfoundErrorMessage();
						}
						else if (faultType == MapCommandToken.FaultType.InvalidAuthentication)
						{
							// Acts only while a map is loaded. It clears the map, marks it
							// unavailable, disables the home button when the failed map is home,
							// and removes it from navigation and cache. It then posts an
							// access-denied message naming the server. Resetting _isAMapLoaded at
							// the end makes later authentication failures skip this block until a
							// map is loaded again.
							if (_controllerManager != null && _controllerManager.ServerCommandController != null &&
								_controllerManager.ClientMessageController != null && _commThread != null && _isAMapLoaded)
							{
								VideoOS.UI.Common.WPF.Utils.Threading.DispatcherExtension.InvokeOrCall(Dispatcher, DispatcherPriority.Normal, (Action)delegate()
								{
									ClearAllMapData(null, false);
									MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_ServerUnavailable;
									if (_guidMap != null && _guidMap.Equals(_navigationHome.ToString()))
									{
										SetButtonHomeEnabled(false);
									}
									RemoveMapFromNavigationListsAndCache(_guidMap);

									string serverName = _controllerManager.ServerCommandController.GetServerName(_commThread.ServerID);
									string message = string.Format(CultureInfo.CurrentCulture, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_Communication_AccessDenied, serverName);
									_controllerManager.ClientMessageController.AddMessage(message,
									ClientMessagePriority.Normal, _commThread.ServerID, MessageType.Warning);

									_isAMapLoaded = false;
								});
							}
						}
						else
						{
							// The message starts with the current local time. name is empty when
							// MapName is empty, otherwise it is the label followed by MapName and
							// ". ".
							string message = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_Communication_Time + " " + DateTime.Now.ToString(CultureInfo.CurrentCulture);
							string name = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_Communication_MapName + " ";

							if (string.IsNullOrEmpty(MapName))
							{
								name = "";
							}
							else
							{
								name = name + MapName + ". ";
							}

							if (!string.IsNullOrEmpty(typeOfOperation) && typeOfOperation.Equals(Constants.ServerOperationRead))
							{
								// A failed read of the map load request itself: an ID equal to the
								// Guid.Empty string means no map was chosen, and any other ID
								// means the map is gone. Both paths end in SetNoLoadedMap.
								if (reqObj != null && _loadMapRequestId == reqObj.RequestID)
								{
									if (reqObj is GetObject)
									{
										GetObject obj = reqObj as GetObject;
										if (!string.IsNullOrEmpty(obj.ID) && obj.ID.Equals(Guid.Empty.ToString()))
										{
											MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_NotSelected;
										}
										else
										{
											MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_Deleted;
										}
									}
									else
									{
										MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_Deleted;
									}
									SetNoLoadedMap();

								}
								else if (reqObj is GetPlugInItems && _getPluginItemsFailed)
								{
									// This error occurs if ONVIF related plugin does not exist
									// Retry after a while, using 2^n for every attempt SC-4365
									if (_plugInCommErrorTimer != null)
									{
										// Back-off: each failure that arrives while the timer is
										// idle doubles the interval, up to
										// Constants.MaxCommErrorInterval. For example, 1000
										// becomes 2000, then 4000, until the cap. Failures while
										// the timer is already running change nothing.
										if (!_plugInCommErrorTimer.Enabled)
										{
											_currentPlugInErrorInterval *= 2;
											if (_currentPlugInErrorInterval > Constants.MaxCommErrorInterval)
											{
												_currentPlugInErrorInterval = Constants.MaxCommErrorInterval;
											}
											_plugInCommErrorTimer.Interval = _currentPlugInErrorInterval;
											_plugInCommErrorTimer.Enabled = true;
										}
									}
								}
								else
								{
									VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, message + " " + name + VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_Communication_ObjectLoadFailed,
									VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_Communication_Title, VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxButton.OK, VideoOS.Common.Definition.WpfMessageBoxImage.Error);
								}
							}
							else
							{
								// Any failure that is not a read shows the unresponsive-map dialog
								// with the product name, without touching the loaded-map state.
								VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, message + " " + name + String.Format(CultureInfo.CurrentCulture, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_Communication_MapUnresponsive, VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.ProductNameString),
								VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_Communication_Title, VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBoxButton.OK, VideoOS.Common.Definition.WpfMessageBoxImage.Error);
							}
						}
					}));
				}
			}

			/// <summary>
			/// Marks no map as loaded and refreshes the navigation buttons. It then moves the
			/// pending _loadMapGuid into _guidMap before resetting it to Guid.Empty; swapping the
			/// last two steps would store the empty GUID.
			/// </summary>
			private void SetNoLoadedMap()
			{
				_isAMapLoaded = false;
				SetNavigationButtonStates();
				_guidMap = _loadMapGuid.ToString();
				_loadMapGuid = Guid.Empty;
			}

			/// <summary>
			/// The client message and the log entry are independent. The message needs the
			/// controller manager and ClientMessageController. The log needs a non-null error. The
			/// message always uses the fixed _evsCommunicationFailedId.
			/// </summary>
			private void EvsCommunication_FaultExceptionEvent(Exception error)
			{
				if (_controllerManager != null && _controllerManager.ClientMessageController != null)
				{
					string name = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Error_Communication_MapName + " ";

					if (string.IsNullOrEmpty(MapName))
					{
						name = "";
					}
					else
					{
						name = name + MapName + ". ";
					}

					string message = name + VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_EVSCommFailed;

					_controllerManager.ClientMessageController.AddMessage(message,
					ClientMessagePriority.Normal, _evsCommunicationFailedId, MessageType.Warning);
				}

				if (error != null)
				{
					_clientLogger?.LogError("MAP: The communication through EVSCommunication failed. This was the error message: {ExceptionMessage}", error.Message);
				}
			}

			/// <summary>
			/// Receives each service-channel poll. Any reply resets the back-off interval. If the
			/// server-down message was shown, it is removed, plug-in items are refetched and the
			/// flags are cleared. When the channel is off and no cache update is pending, only the
			/// running flag is reset and polling stops. Otherwise the changes are applied, a new
			/// poll is issued, and a pending cache update is finished.
			/// </summary>
			private void _serviceCommThread_GetVisualElementChangesEvent(MapCommandToken.VisualElementChange[] visualElementChanges, int requestID)
			{
				_currentServiceCommInterval = _defaultServiceCommInterval;
				if (_hasServerDownMessageBeenShown)
				{
					_controllerManager.ClientMessageController.RemoveMessage(_eventServerUnResponsiveId);
					GetPlugInItems();
					_eventServerUnResponsiveId = Guid.Empty;
					_hasServerDownMessageBeenShown = false;
				}

				if (!ServiceChannelEnabled && !_serviceChannelMapCacheUpdating)
				{
					// Interlocked resets the running flag atomically. No further poll is requested
					// on this path.
					System.Threading.Interlocked.Exchange(ref _serviceChannelRunning, 0);
					return;
				}

				// The Dispatcher can be null when the map auto closes
				if (visualElementChanges != null && visualElementChanges.Length > 0 && this.Dispatcher != null)
				{
					this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.ThreadStart(() =>
					{
						if (_workroom.IsDisposed)
						{
							return;
						}
						MapContentControl tempControl;
						bool checkCompositeMaps = false;
						// Creations are keyed by element ID so each element is built at most once
						// per batch, and all of them are passed to HandleUIElement in one call.
						Dictionary<string, MapCommandToken.VisualElement> createNewElements = new Dictionary<string, MapCommandToken.VisualElement>();
						if (visualElementChanges != null)
						{
							foreach (MapCommandToken.VisualElementChange elementChange in visualElementChanges)
							{
								//If the change is to an image on the Map that is already in the _controlsOnTheMap
								if (_controlsOnTheMap != null && elementChange != null && elementChange.VisualElement != null && elementChange.VisualElement.ID != null
									&& !string.IsNullOrEmpty(elementChange.VisualElement.ID.ID) && _controlsOnTheMap.TryGetValue(elementChange.VisualElement.ID.ID, out tempControl))
								{
									// For an element already on the map, only a change newer than
									// the control's Tag timestamp is applied. The old control is
									// removed and rebuilt from the change. A deletion instead just
									// advances the timestamps. Equal or older changes are ignored.
									if(tempControl != null && tempControl.Tag is MapCommandToken.VisualElement)
									{
										if (elementChange.VisualElement.Timestamp.CompareTo((tempControl.Tag as MapCommandToken.VisualElement).Timestamp) > 0)
										{
											RemoveMapObject(elementChange.VisualElement.ID.ID);
											if (!elementChange.Deleted)
											{
												createNewElements.Add(elementChange.VisualElement.ID.ID, elementChange.VisualElement);
											}
											else
											{
												UpdateMapAndGeneralToLatestTimeStamp(elementChange.VisualElement);
											}
										}
									}
								}
								//If the change is to the active Map, the title must be updated or if it is deleted then everything should be unloaded
								else if (elementChange != null && elementChange.VisualElement != null && elementChange.VisualElement.ID != null
									&& elementChange.VisualElement.ID.ID != null && _guidMap != null && elementChange.VisualElement.ID.ID.Equals(_guidMap))
								{
									// The active map was deleted. All map data is cleared, the
									// title shows the deleted text, the home button is disabled if
									// this was home, the map leaves _mapCache, and _isAMapLoaded
									// is reset.
									if (elementChange.Deleted)
									{
										ClearAllMapData(null, false);
										if (_mapTitle != null)
										{
											_mapTitle.Text = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_Deleted;
										}
										if (elementChange.VisualElement.ID.ID.Equals(_navigationHome.ToString()))
										{
											// A nested BeginInvoke, so the home button is updated
											// in a later dispatcher pass, after this batch.
											this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Threading.ThreadStart(() =>
											{
												if (_workroom.IsDisposed)
												{
													return;
												}
												SetButtonHomeEnabled(false);
											}));
										}
										if (_mapCache != null && _mapCache.ContainsKey(elementChange.VisualElement.ID.ID))
										{
											_mapCache.Remove(elementChange.VisualElement.ID.ID);
										}
										_isAMapLoaded = false;
									}
									else
									{
										// The active map was changed. Its new name is copied onto
										// the background's VisualElement. If the map image in the
										// display XML differs, the map is queued for rebuilding
										// and checkCompositeMaps is set so both channels are
										// re-enabled below. The home name follows when this map is
										// home.
										if (elementChange.VisualElement != null)
										{
											if (elementChange.VisualElement.ID.ID.Equals(_guidMap))
											{
												if (_canvasMap != null && _canvasMap.Children != null && _canvasMap.Children.Count > 0)
												{
													MapContentControl mapContentControl = _canvasMap.Children[0] as MapContentControl;
													if (mapContentControl != null)
													{
														MapCommandToken.VisualElement visualElement = mapContentControl.Tag as MapCommandToken.VisualElement;
														if (visualElement != null)
														{
															visualElement.Name = elementChange.VisualElement.Name;

                                                            string newImage = XMLHandling.ReadSingleXMLElement(elementChange.VisualElement.DisplayXML, Constants.MapImageXMLElementName);
                                                            string currentImage = XMLHandling.ReadSingleXMLElement(visualElement.DisplayXML, Constants.MapImageXMLElementName);
                                                            if (!newImage.Equals(currentImage))
                                                            {
                                                                createNewElements.Add(elementChange.VisualElement.ID.ID, elementChange.VisualElement);
                                                                checkCompositeMaps = true;
                                                            }
														}
													}
												}
												MapName = elementChange.VisualElement.Name;
											}
											if (NavigationHome.ToString().Equals(elementChange.VisualElement.ID.ID))
											{
												NavigationHomeName = elementChange.VisualElement.Name;
											}
										}
										UpdateMapAndGeneralToLatestTimeStamp(elementChange.VisualElement);
									}
								}
								else if (elementChange != null && !elementChange.Deleted)
								{
										// A new element is queued only when it is owned by the
										// active map. The indexer means a later change in the same
										// batch replaces an earlier one. Elements of other maps
										// are ignored.
										if (elementChange.VisualElement != null && _guidMap != null && elementChange.VisualElement.VisualOwnerID != null
										    && elementChange.VisualElement.VisualOwnerID.ID == _guidMap && elementChange.VisualElement.ID != null && elementChange.VisualElement.ID.ID != null)
									{
										createNewElements[elementChange.VisualElement.ID.ID] = elementChange.VisualElement;
									}
								}
								else if (elementChange != null)
								{
									// Any remaining change, such as a deletion of an element not
									// on this map, only advances the timestamps.
									UpdateMapAndGeneralToLatestTimeStamp(elementChange.VisualElement);
								}
							}
							if (createNewElements.Count > 0)
							{
								foreach (MapCommandToken.VisualElement ve in createNewElements.Values)
								{
									// Only a value that parses as true causes the rewrite. A
									// missing or unparsable value leaves DisplayXML untouched.
									string relocateValue = XMLHandling.ReadSingleXMLElement(ve.DisplayXML, Constants.ControlRelocateXMLElementName);
									if (bool.TryParse(relocateValue, out bool relocate))
									{
										if (relocate)
										{
											// Must reset relocate to false
											List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
											pairs.Add(new KeyValuePair<string, string>(Constants.ControlRelocateXMLElementName, "false"));
											ve.DisplayXML = XMLHandling.GenerateDisplayXML(ve.DisplayXML, pairs);
										}
									}
								}
								HandleUIElement(createNewElements.Values.ToArray(), false, false, false);

								// With status shown and the workspace not in Setup, each newly
								// built control gets its entry from _latestState, matched by ID
								// against createNewElements. States for other elements are left
								// alone.
								if (_mapViewItem != null && _mapViewItem.ShowStatus && _workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
								{
									// Update from cache if new element is onscreen
									if (_latestState != null)
									{
										foreach (VideoOS.EventServer.Communication.Status.Client.MapObjectState state in _latestState)
										{
											if (createNewElements.ContainsKey(state.ID))
											{
												if (_controlsOnTheMap != null && _controlsOnTheMap.TryGetValue(state.ID, out tempControl) && tempControl != null)
												{
													tempControl.SetStatus(state);
												}
											}
										}
									}
								}
							}
						}

						// Re-enables both channels after a map image change, unless a cache update
						// is pending; in that case the block below re-enables them.
						if (checkCompositeMaps && !_serviceChannelMapCacheUpdating)
						{
							ServiceChannelEnabled = true;
							PlugInChannelEnabled = true; // if map is changed, refetch plugin items
						}

						// Resets the running flag first, then requests the next batch, so each
						// processed reply keeps the polling loop going.
						System.Threading.Interlocked.Exchange(ref _serviceChannelRunning, 0);
						GetMapVisualElementChanges();

						// Finishes the cache update started by
						// _commThread_GetAllObjectIDsOnVisualElementEvent. It clears the flag,
						// allows service-channel updates again and re-enables both channels.
						if (_serviceChannelMapCacheUpdating && _serviceCommThread != null)
						{
							_serviceChannelMapCacheUpdating = false;
							_serviceCommThread.IsServiceChannelUpdatesAllowed = true;
							ServiceChannelEnabled = true;
							PlugInChannelEnabled = true;
						}
					}));
				}
				else
				{
					// An empty or null batch, or a null Dispatcher, takes the same closing steps
					// directly on the calling thread, without any UI work.
					System.Threading.Interlocked.Exchange(ref _serviceChannelRunning, 0);
					GetMapVisualElementChanges();

					if (_serviceChannelMapCacheUpdating && _serviceCommThread != null)
					{
                        _serviceChannelMapCacheUpdating = false;
                        _serviceCommThread.IsServiceChannelUpdatesAllowed = true;
						ServiceChannelEnabled = true;
						PlugInChannelEnabled = true;
					}
				}
			}

			/// <summary>
			/// Moves _latestVisualElementTimestamp and the map background's timestamp forward only,
			/// never back. Example: latest is T5; an element at T7 sets T7, and one at T3 changes
			/// nothing. The background timestamp is the starting since-point in
			/// _commThread_GetAllObjectIDsOnVisualElementEvent.
			/// </summary>
			private void UpdateMapAndGeneralToLatestTimeStamp(MapCommandToken.VisualElement visualElement)
			{
				if (visualElement.Timestamp.CompareTo(_latestVisualElementTimestamp) > 0)
				{
					_latestVisualElementTimestamp = visualElement.Timestamp;
				}
				if (_canvasMap != null && _canvasMap.Children != null && _canvasMap.Children.Count > 0)
				{
					MapContentControl mapContentControl = _canvasMap.Children[0] as MapContentControl;
					if (mapContentControl != null)
					{
						MapCommandToken.VisualElement mapVisualElement = mapContentControl.Tag as MapCommandToken.VisualElement;
						if (mapVisualElement != null)
						{
							if (visualElement.Timestamp.CompareTo(mapVisualElement.Timestamp) > 0)
							{
								mapVisualElement.Timestamp = visualElement.Timestamp;
							}
						}
					}
				}
			}
		}
	}
