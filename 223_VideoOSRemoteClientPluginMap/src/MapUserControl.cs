/*
 * Handles the results and failures of three background channels (service, plug-in items and
 * status), turns status results into the map's title text and border stroke, rejects dropped view
 * items on the navigation border, and runs Home/Back/Forward navigation over two history lists.
 * Callbacks change UI state only through Dispatcher.BeginInvoke or InvokeOrCall, and most queued
 * delegates first return if the workroom is disposed. Each channel has its own retry interval: a
 * success resets it to its default, and a failure doubles it up to Constants.MaxCommErrorInterval
 * and then arms that channel's timer. Navigation moves the current map onto one list and takes the
 * target from the end of the other. Before LoadMap, a loaded map is cached and its info saved, and
 * a map that is not loaded is removed with RemoveMapFromNavigationListsAndCache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.Map.ClientMessages;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Communication.CommObjects;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.PTZ;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.State;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.UI.Common.WPF.Attributes;
using VideoOS.RemoteClient.UI.Common.WPF.ExtensionMethods;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.Notification;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;
using StatusCommandToken = VideoOS.EventServer.Communication.Status.Client;

namespace VideoOS.RemoteClient.Plugin.Map
{
    #region Class MapUserControl

    internal partial class MapUserControl : UserControl
    {
        /// <summary>
        /// Reacts to a failed service call by fault type. It first clears the channel's running
        /// flag and any shown server-down message. ReloadRequired reloads the current map and
        /// returns before logging and backoff. EndpointNotFound shows its own message.
        /// InvalidAuthentication, while a map is loaded, clears the map and posts an access-denied
        /// message. Every fault except ReloadRequired is then logged and can start the backoff
        /// timer.
        /// </summary>
        private void _serviceCommThread_CommunicationFailureEvent(
            CommThread sender,
            MapCommandToken.FaultType faultType,
            string typeOfOperation,
            RequestObject reqObj)
        {
            // The running flag is an int cleared with Interlocked.Exchange, so no lock is needed
            // here. The previous value that the call returns is discarded.
            _ = Interlocked.Exchange(ref _serviceChannelRunning, 0);

            // Only remove the message when the error is not EndpointNotFound. Otherwise the message will be removed
            // first, and then added again.
            if (_hasServerDownMessageBeenShown && faultType != MapCommandToken.FaultType.EndpointNotFound)
            {
                // The message id and the shown flag are used as a pair. Both are reset below, so a
                // later failure does not try to remove the same message again.
                _controllerManager.ClientMessageController.RemoveMessage(_eventServerUnResponsiveId);

                // With no map id, no map is on screen to keep its name. The title then shows the
                // could-not-load text, queued at Background priority.
                if (string.IsNullOrEmpty(_guidMap))
                {
                    Dispatcher.BeginInvoke(
                        DispatcherPriority.Background,
                        (Action)delegate
                        {
                            if (_workroom.IsDisposed)
                            {
                                return;
                            }

                            MapName = MapResources.Map_TitleBarMapCouldNotLoadServerDown;
                        });
                }

                // Reset together with the flag below. This keeps the pair consistent for the next
                // failure that shows or removes the server-down message.
                _eventServerUnResponsiveId = Guid.Empty;
                _hasServerDownMessageBeenShown = false;
            }

            // ReloadRequired reloads the same map from the same server (_commThread.ServerID). The
            // reload is skipped if the workroom is disposed or if _commThread or _guidMap is null.
            // The map id must hold GUID text, because new Guid parses it.
            if (faultType == MapCommandToken.FaultType.ReloadRequired)
            {
                _ = Dispatcher.BeginInvoke(
                    DispatcherPriority.Background,
                    (ThreadStart)delegate
                    {
                        if (!_workroom.IsDisposed && _commThread != null && _guidMap != null)
                        {
                            LoadMap(new Guid(_guidMap), _commThread.ServerID);
                        }
                    });
                // Returning here skips the error log and the backoff timer, so a reload request
                // never lengthens the retry interval.
                return;
            }

            // This is the one fault for which the earlier block keeps the server-down message
            // instead of removing it and adding it again.
            if (faultType == MapCommandToken.FaultType.EndpointNotFound)
            {
                ShowEndPointNotfoundErrorMessage();
            }
            else if (faultType == MapCommandToken.FaultType.InvalidAuthentication && _controllerManager != null &&
                     _controllerManager.ServerCommandController != null && _serviceCommThread != null &&
                     _controllerManager.ClientMessageController != null && _isAMapLoaded)
            {
                // Access denied is handled only while a map is loaded and every controller and
                // thread used below is non-null. The delegate clears the map, shows the
                // server-unavailable title and drops the map from history and cache, so Back and
                // Forward cannot return to it.
                DispatcherExtension.InvokeOrCall(
                    Dispatcher,
                    DispatcherPriority.Normal,
                    (Action)delegate
                    {
                        ClearAllMapData(null, false);

                        MapName = MapResources.Map_ServerUnavailable;

                        // Home is disabled only when the failed map is the home map, because Home
                        // would load that same map again.
                        if (_guidMap != null && _guidMap.Equals(_navigationHome.ToString()))
                        {
                            SetButtonHomeEnabled(false);
                        }

                        RemoveMapFromNavigationListsAndCache(_guidMap);

                        // The server name is looked up from the service channel's server id and
                        // inserted into the access-denied text using the current culture.
                        string serverName =
                            _controllerManager.ServerCommandController.GetServerName(_serviceCommThread.ServerID);

                        string message = string.Format(CultureInfo.CurrentCulture, MapResources.Error_Communication_AccessDenied, serverName);

                        _controllerManager.ClientMessageController.AddMessage(
                            message,
                            VideoOS.RemoteClient.Application.Controllers.ClientMessagePriority.High,
                            _serviceCommThread.ServerID,
                            VideoOS.RemoteClient.Application.Controllers.MessageType.Error);
                        // This is set inside the delegate, after the cleanup. Later Home, Back or
                        // Forward clicks then treat the map as not loaded and take their
                        // remove-from-history branch instead of caching it.
                        _isAMapLoaded = false;
                    });
            }

            _clientLogger?.LogError(
                "MAP: Service communication failure - {FaultType} -  for call {TypeOfOperation}",
                faultType,
                typeOfOperation);
            // Backoff happens only when the timer is not already running, so several failures
            // during one wait double the interval once. For example, starting from 5000,
            // successive rounds give 10000, 20000 and so on until the value reaches
            // MaxCommErrorInterval and stays there.
            if (_serviceCommErrorTimer != null && !_serviceCommErrorTimer.Enabled)
            {
                _currentServiceCommInterval = _currentServiceCommInterval * 2;
                if (_currentServiceCommInterval > Constants.MaxCommErrorInterval)
                {
                    _currentServiceCommInterval = Constants.MaxCommErrorInterval;
                }

                _serviceCommErrorTimer.Interval = _currentServiceCommInterval;
                _serviceCommErrorTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Receives a batch of changed plug-in items and keeps polling. If the channel is disabled,
        /// it clears the running flag and asks for nothing more. Otherwise it resets the error
        /// interval and the failed flag. A non-null batch is applied on the UI thread and the next
        /// request is made there, while a null batch triggers the next request at once. Both paths
        /// clear the running flag just before calling GetPlugInItemChanges.
        /// </summary>
        private void _plugInCommThread_GetPlugInItemChangesEvent(
            MapPlugInItems changedItems,
            int requestID)
        {
            if (!PlugInChannelEnabled)
            {
                _ = Interlocked.Exchange(ref _plugInChannelRunning, 0);
                return;
            }

            // A successful reply restores the default interval. The next failure therefore doubles
            // from the default, not from the last backed-off value.
            _currentPlugInErrorInterval = _defaultPlugInErrorInterval;
            _getPluginItemsFailed = false;

            if (changedItems != null)
            {
                // Applying the batch and asking for the next one happen in the same queued
                // delegate. The next request is therefore made only after this batch has been
                // applied.
                _ = Dispatcher.BeginInvoke(
                    DispatcherPriority.Background,
                    (ThreadStart)delegate
                    {
                        // A disposed workroom returns before the flag is cleared and before the
                        // next request, which ends the polling loop.
                        if (_workroom.IsDisposed)
                        {
                            return;
                        }

                        // Only batches newer than the last one applied are used. An older batch,
                        // or one with the same timestamp, is ignored, but the next request is
                        // still made below.
                        if (changedItems.Timestamp.CompareTo(_latestPlugInItemTimestamp) > 0)
                        {
                            foreach (MapPlugInItem item in changedItems.Items)
                            {
                                if (_plugInItems != null)
                                {
                                    lock (_plugInItems)
                                    {
                                        // Items are stored by ID, so an item that appears again
                                        // replaces its earlier entry. Each item is also redrawn on
                                        // the map even if the dictionary is null.
                                        _plugInItems[item.ID] = item;
                                    }
                                }

                                UpdatePluginItemOnMap(item);
                            }

                            // The timestamp is saved after every item is applied, so the next
                            // batch is compared against this one.
                            _latestPlugInItemTimestamp = changedItems.Timestamp;
                        }

                        _ = Interlocked.Exchange(ref _plugInChannelRunning, 0);
                        GetPlugInItemChanges();
                    });
            }
            else
            {
                _ = Interlocked.Exchange(ref _plugInChannelRunning, 0);
                GetPlugInItemChanges();
            }
        }

        /// <summary>
        /// Handles a failed plug-in call the same way service failures are backed off.
        /// _getPluginItemsFailed is set only when this call arms the timer, and a later successful
        /// batch clears it.
        /// </summary>
        private void _plugInCommThread_CommunicationFailureEvent(
            CommThread sender,
            MapCommandToken.FaultType faultType,
            string typeOfCall,
            RequestObject reqObj)
        {
            // Cleared before the backoff check, matching the service and success paths. The
            // channel flag never stays set after a reply, whether it succeeded or failed.
            _ = Interlocked.Exchange(ref _plugInChannelRunning, 0);

            _clientLogger?.LogError(
                "MAP: PlugIn communication failure - {FaultType} -  for call {TypeOfCall}",
                faultType,
                typeOfCall);
            if (_plugInCommErrorTimer != null && !_plugInCommErrorTimer.Enabled)
            {
                _currentPlugInErrorInterval = _currentPlugInErrorInterval * 2;
                if (_currentPlugInErrorInterval > Constants.MaxCommErrorInterval)
                {
                    _currentPlugInErrorInterval = Constants.MaxCommErrorInterval;
                }

                _plugInCommErrorTimer.Interval = _currentPlugInErrorInterval;
                _plugInCommErrorTimer.Enabled = true;
                _getPluginItemsFailed = true;
            }
        }

        /// <summary>
        /// Applies a status snapshot, but only when the workspace is not slave-initializing and the
        /// view item shows status. In that case it routes each state to the map itself, to a
        /// control on the map, or to a list of faulty servers not on the map. It then updates the
        /// title and border and restarts the status timer. Otherwise it only resets the title and
        /// the border to the OK stroke, and the timer is not restarted.
        /// </summary>
        private void _statusCommThread_GetStatusEvent(MapObjectState[] states, int requestID, Guid serverId)
        {
            // Any successful reply returns the status poll to its default pace, whichever branch
            // runs next.
            _currentStatusCommInterval = _defaultStatusCommInterval;
            if (_workroom.WorkSpaceController.WorkSpaceState !=
                VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.SlaveInitializing &&
                _mapViewItem != null && _mapViewItem.ShowStatus)
            {
                // Alarm permissions are re-read on every reply when the delay is ignored.
                // Otherwise the check is post-increment, so with a multiplier of 3 the counter
                // reads 0, 1, 2, 3 and the permissions are read on every fourth reply before the
                // counter resets to 0. When the delay is ignored, short-circuit evaluation leaves
                // the counter unchanged.
                if (_configShowAlarmDelayIgnored || _alarmPermissionReadStatusCounter++ >= _alarmPermissionReadStatusMultiplier)
                {
                    VideoOS.Shared.ServerAPI.IServerInfo serverInfo =
                        _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerInfo(serverId);
                    _showAlarmsPermission = VideoOS.Shared.QuadaRo.AlarmPermissions.ReadPermissions(serverInfo);
                    _alarmPermissionReadStatusCounter = 0;
                }

                List<MapObjectState> possibleFaultyServers = new List<MapObjectState>();
                if (states != null)
                {
                    foreach (MapObjectState objectStates in states)
                    {
                        // The entry whose ID matches the current map sets the map-level state.
                        // Entries of the text object type are skipped entirely.
                        if (objectStates.ID.Equals(_guidMap))
                        {
                            _latestMapState = objectStates.State;
                        }
                        else if (!objectStates.Type.Equals(Constants.ConvertStringToGuid(Constants.objectTypeText)))
                        {
                            MapContentControl item = null;

                            if (_controlsOnTheMap != null && _controlsOnTheMap.ContainsKey(objectStates.ID))
                            {
                                item = _controlsOnTheMap[objectStates.ID];

                                if (item != null)
                                {
                                    // Without alarm permission, the alarms are removed from the
                                    // state object itself. The same object stays in the array that
                                    // is stored in _latestState below.
                                    if (!_showAlarmsPermission)
                                    {
                                        objectStates.Alarms = null;
                                    }
                                    // SetStatus is queued with the state object as its argument,
                                    // so the control is updated on the UI thread.
                                    _ = Dispatcher.BeginInvoke(
                                        DispatcherPriority.Normal,
                                        new MapContentControl.SetStateDelegate(item.SetStatus),
                                        objectStates);
                                }
                            }
                            else
                            {
                                // Objects that are not on the map matter only if they are servers
                                // in the error state. These are collected for the title text.
                                if (objectStates.Type.Equals(Constants.ConvertStringToGuid(Constants.objectTypeServer)))
                                {
                                    if (objectStates.State.Equals(Constants.StatusStateError))
                                    {
                                        possibleFaultyServers.Add(objectStates);
                                    }
                                }
                            }
                        }
                    }
                }

                // The list passed here is never null, so SetMapStatus always enters its main
                // branch from this call.
                SetMapStatus(possibleFaultyServers);
                _latestState = states;

                // The timer restarts only if it is stopped, using the interval just reset to the
                // default. Polling therefore returns to normal speed after a failure.
                if (_statusCommTimer != null && !_statusCommTimer.Enabled)
                {
                    _statusCommTimer.Interval = _currentStatusCommInterval;
                    _statusCommTimer.Start();
                }
            }
            else
            {
                _ = Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    (ThreadStart)delegate
                    {
                        if (_workroom.IsDisposed)
                        {
                            return;
                        }

                        UpdateMapTitleText();

                        if (_mapStatusBorder != null)
                        {
                            _mapStatusBorder.Stroke = Constants.StatusStrokeOK;
                        }
                    });
            }
        }

        #region Status visualization - now divided into 4 sections, commserver error/ info from comm.server,
        /// <summary>
        /// Builds the title status text and picks the border state. An error on the map, or any
        /// faulty server not on the map, forces the error state. The text is then built in several
        /// delegates queued at Normal priority from this thread, which run in order, so each append
        /// sees the previous value. Two faulty recorders named A and B give "2 &lt;multiple
        /// text&gt; (A, B)". One gives "&lt;single text&gt;: A". None, with a map error, gives the
        /// plain error text. Any other state leaves the text as it is.
        /// </summary>
        private void SetMapStatus(List<MapObjectState> faultyServersNotOnMap)
        {
            if (faultyServersNotOnMap != null)
            {
                if (_latestMapState.Equals(Constants.StatusStateError) || (faultyServersNotOnMap != null && faultyServersNotOnMap.Count > 0))
                {
                    _ = Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        (ThreadStart)delegate
                        {
                            if (_workroom.IsDisposed)
                            {
                                return;
                            }

                            // The text is cleared first, so the later queued appends start from an
                            // empty string and not from the last snapshot's text.
                            MapStatusText = "";
                        });

                    if (faultyServersNotOnMap != null)
                    {
                        // Faulty servers alone are enough to put the whole map into the error
                        // state, which the border then shows.
                        _latestMapState = Constants.StatusStateError;
                        if (faultyServersNotOnMap.Count == 0)
                        {
                            _ = Dispatcher.BeginInvoke(
                                DispatcherPriority.Normal,
                                (ThreadStart)delegate
                                {
                                    if (_workroom.IsDisposed)
                                    {
                                        return;
                                    }

                                    MapStatusText = MapResources.Map_TitleBarError;
                                });
                        }
                        else if (faultyServersNotOnMap.Count == 1)
                        {
                            _ = Dispatcher.BeginInvoke(
                                DispatcherPriority.Normal,
                                (ThreadStart)delegate
                                {
                                    if (_workroom.IsDisposed)
                                    {
                                        return;
                                    }

                                    MapStatusText =
                                        MapResources.Map_TitleBarNotRespondingSingle + ": ";
                                });
                        }
                        else if (faultyServersNotOnMap.Count > 1)
                        {
                            _ = Dispatcher.BeginInvoke(
                                DispatcherPriority.Normal,
                                (ThreadStart)delegate
                                {
                                    if (_workroom.IsDisposed)
                                    {
                                        return;
                                    }

                                    MapStatusText =
                                        Convert.ToString(
                                            faultyServersNotOnMap.Count, CultureInfo.CurrentCulture) +
                                        " " +
                                        MapResources.Map_TitleBarNotRespondingMultiple + " (";
                                });
                        }

                        string recorderNames = "";
                        if (_controllerManager != null)
                        {
                            // The recorder configuration is copied into a new list once per call
                            // and then searched for each faulty server id.
                            List<VideoOS.Shared.ServerAPI.Recorder> recorders =
                                new List<VideoOS.Shared.ServerAPI.Recorder>(_controllerManager.ApplicationController.SystemInformation
                                    .ServerConfiguration.Recorders);
                            // Each faulty server takes the name of the first recorder whose id
                            // matches, joined with ", ". A server with no matching recorder still
                            // counts in the "N servers" prefix but adds no name.
                            foreach (MapObjectState objectState in faultyServersNotOnMap)
                            {
                                foreach (VideoOS.Shared.ServerAPI.Recorder recorder in recorders)
                                {
                                    if (Constants.ConvertStringToGuid(objectState.ID).Equals(recorder
                                            .RecorderId))
                                    {
                                        if (recorderNames == "")
                                        {
                                            recorderNames = recorder.Name;
                                            break;
                                        }

                                        recorderNames = recorderNames + ", " + recorder.Name;
                                        break;
                                    }
                                }
                            }
                        }

                        // The closing parenthesis is added only when names were found. With
                        // several servers and no matching recorders, the text ends with the open
                        // "(".
                        if (recorderNames != "")
                        {
                            _ = Dispatcher.BeginInvoke(
                                DispatcherPriority.Normal,
                                (ThreadStart)delegate
                                {
                                    if (_workroom.IsDisposed)
                                    {
                                        return;
                                    }

                                    MapStatusText = MapStatusText + recorderNames;
                                });

                            if (faultyServersNotOnMap.Count > 1)
                            {
                                _ = Dispatcher.BeginInvoke(
                                    DispatcherPriority.Normal,
                                    (ThreadStart)delegate
                                    {
                                        if (_workroom.IsDisposed)
                                        {
                                            return;
                                        }

                                        MapStatusText = MapStatusText + ")";
                                    });
                            }
                        }
                    }

                    // The state is passed after _latestMapState has been updated, so the border
                    // follows the same error state as the title.
                    SetMapStatusBlink(_latestMapState);
                }
                else if (_latestMapState.Equals(Constants.StatusStateWarning))
                {
                    _ = Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        (ThreadStart)delegate
                        {
                            if (_workroom.IsDisposed)
                            {
                                return;
                            }

                            MapStatusText = MapResources.Map_TitleBarWarning;
                        });
                    SetMapStatusBlink(_latestMapState);
                }
                else if (_latestMapState.Equals(Constants.StatusStateOK) ||
                         _latestMapState.Equals(Constants.StatusStateUnknown))
                {
                    _ = Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        (ThreadStart)delegate
                        {
                            if (_workroom.IsDisposed)
                            {
                                return;
                            }

                            MapStatusText = "";
                        });
                    SetMapStatusBlink(_latestMapState);
                }
            }
        }

        /// <summary>
        /// Chooses between a fixed border and a blinking one. OK or Unknown unsubscribes from the
        /// blink event and draws the state once. Warning or Error draws the latest state at once
        /// when both blink intervals are zero or no subscription exists yet, and subscribes when
        /// either interval is non-zero. _listeningToBlinkEvent keeps the handler attached at most
        /// once. Every caller in this file passes _latestMapState, so the parameter and the field
        /// agree in the Warning/Error test.
        /// </summary>
        private void SetMapStatusBlink(Guid state)
        {
            if (state.Equals(Constants.StatusStateOK) || state.Equals(Constants.StatusStateUnknown))
            {
                if (_listeningToBlinkEvent)
                {
                    _listeningToBlinkEvent = false;
                    if (_statusVisualization != null)
                    {
                        // Removing works with a new delegate instance because delegate equality
                        // compares the target and the method.
                        _statusVisualization.OnStatusBlinkChangedEvent -=
                           new StatusVisualizationController.StatusBlinkChanged(
                               _statusVisualization_OnStatusBlinkChangedEvent);
                    }
                }

                _ = Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    (ThreadStart)delegate
                    {
                        if (_workroom.IsDisposed)
                        {
                            return;
                        }

                        SetMapDisplay(state);
                    });
            }
            else if (state.Equals(Constants.StatusStateWarning) || _latestMapState.Equals(Constants.StatusStateError))
            {
                // This also covers the first call in an error or warning state: before the blink
                // handler is attached and starts its ticks, the border already shows the state.
                if ((_statusVisualization != null && _statusVisualization.ErrorLineBlinkInterval == 0 &&
                     _statusVisualization.WarningLineBlinkInterval == 0) || !_listeningToBlinkEvent)
                {
                    _ = Dispatcher.BeginInvoke(
                        DispatcherPriority.Normal,
                        (ThreadStart)delegate
                        {
                            if (_workroom.IsDisposed)
                            {
                                return;
                            }

                            SetMapDisplay(_latestMapState);
                        });
                }

                if (_statusVisualization != null)
                {
                    if (_statusVisualization.ErrorLineBlinkInterval != 0 ||
                        _statusVisualization.WarningLineBlinkInterval != 0)
                    {
                        if (!_listeningToBlinkEvent)
                        {
                            _listeningToBlinkEvent = true;
                            if (_statusVisualization != null)
                            {
                                _statusVisualization.OnStatusBlinkChangedEvent +=
                                    new StatusVisualizationController.StatusBlinkChanged(
                                        _statusVisualization_OnStatusBlinkChangedEvent);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on each blink tick while status is shown. When the current state's blink flag is
        /// off, it draws the OK stroke instead, so the border alternates between the warning or
        /// error stroke and the OK stroke. The other flags do not affect the map border here.
        /// </summary>
        private void _statusVisualization_OnStatusBlinkChangedEvent(
            bool warningShowBlink,
            bool errorShowBlink,
            bool alarmsShowBlink,
            bool suppressShowBlink,
            bool disabledShowBlink)
        {
            if (_mapViewItem != null && _mapViewItem.ShowStatus)
            {
                Guid displayState = _latestMapState;
                if (_latestMapState.Equals(Constants.StatusStateWarning) && !warningShowBlink)
                {
                    displayState = Constants.StatusStateOK;
                }

                if (_latestMapState.Equals(Constants.StatusStateError) && !errorShowBlink)
                {
                    displayState = Constants.StatusStateOK;
                }

                _ = Dispatcher.BeginInvoke(
                    DispatcherPriority.Normal,
                    (ThreadStart)delegate
                    {
                        if (_workroom.IsDisposed)
                        {
                            return;
                        }

                        SetMapDisplay(displayState);
                    });
            }
        }

        /// <summary>
        /// Applies the stroke, thickness and dash pattern for a state to the status border. A
        /// canvas with no children always gets the OK stroke. Otherwise Error and Warning take
        /// their look from the visualization controller, and OK and Unknown take it from Constants.
        /// If the controller is null, the border is left unchanged.
        /// </summary>
        private void SetMapDisplay(Guid state)
        {
            if (_canvasMap != null && _canvasMap.Children != null && _mapStatusBorder != null)
            {
                if (_canvasMap.Children.Count > 0)
                {
                    if (_statusVisualization != null)
                    {
                        if (state.Equals(Constants.StatusStateError))
                        {
                            _mapStatusBorder.Stroke =
                                _statusVisualization.StatusStrokeError;
                            _mapStatusBorder.StrokeThickness =
                                _statusVisualization.StatusStrokeThicknessError;
                            _mapStatusBorder.StrokeDashArray =
                                _statusVisualization.StatusStrokeDashesError;
                        }
                        else if (state.Equals(Constants.StatusStateWarning))
                        {
                            _mapStatusBorder.Stroke =
                                _statusVisualization.StatusStrokeWarning;
                            _mapStatusBorder.StrokeThickness =
                                _statusVisualization.StatusStrokeThicknessWarning;
                            _mapStatusBorder.StrokeDashArray =
                                _statusVisualization.StatusStrokeDashesWarning;
                        }
                        else if (state.Equals(Constants.StatusStateOK) || state.Equals(Constants.StatusStateUnknown))
                        {
                            _mapStatusBorder.Stroke =
                                Constants.StatusStrokeOK;
                            _mapStatusBorder.StrokeThickness =
                                Constants.StatusStrokeThicknessOK;
                            _mapStatusBorder.StrokeDashArray =
                                Constants.StatusStrokeDashesOK;
                        }
                    }
                }
                else
                {
                    _mapStatusBorder.Stroke = Constants.StatusStrokeOK;
                    _mapStatusBorder.StrokeThickness =
                        Constants.StatusStrokeThicknessOK;
                    _mapStatusBorder.StrokeDashArray =
                        Constants.StatusStrokeDashesOK;
                }
            }
        }

        /// <summary>
        /// Backs off the status poll the same way as the other channels. The next successful
        /// GetStatus reply resets the interval and starts the timer again.
        /// </summary>
        private void _statusCommThread_CommunicationFailureEvent(StatusCommandToken.StatusFaultType faultType, string typeOfOperation)
        {
            _clientLogger?.LogError(
                "MAP: Status communication failure - {FaultType} -  for call {TypeOfOperation}",
                faultType,
                typeOfOperation);
            // Arms the status timer only if it is stopped, so several failures in one wait double
            // the interval only once.
            if (_statusCommTimer != null && !_statusCommTimer.Enabled)
            {
                _currentStatusCommInterval = _currentStatusCommInterval * 2;
                if (_currentStatusCommInterval > Constants.MaxCommErrorInterval)
                {
                    _currentStatusCommInterval = Constants.MaxCommErrorInterval;
                }

                _statusCommTimer.Interval = _currentStatusCommInterval;
                _statusCommTimer.Enabled = true;
            }
        }
        #endregion

        #region DragDrop
        /// <summary>
        /// Drops onto the navigation border are accepted only in the main window manager. Any other
        /// window manager gets DragDropEffects.None.
        /// </summary>
        private void _borderNavigation_DragEnter(object sender, DragEventArgs e)
        {
            e.Effects = Workroom.WindowManager is VideoOS.RemoteClient.Application.Controllers.WindowManager.IMainWindowManager ? CanvasTitleBarDragDropEnter(e) : DragDropEffects.None;
        }

        private void _borderNavigation_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = Workroom.WindowManager is VideoOS.RemoteClient.Application.Controllers.WindowManager.IMainWindowManager ? CanvasTitleBarDragDropEnter(e) : DragDropEffects.None;
        }

        private void _borderNavigation_DragLeave(object sender, DragEventArgs e)
        {
            // DragLeave runs the same check as enter and over, so it can also set
            // _dragContentType.
            e.Effects = Workroom.WindowManager is VideoOS.RemoteClient.Application.Controllers.WindowManager.IMainWindowManager ? CanvasTitleBarDragDropEnter(e) : DragDropEffects.None;
        }

        /// <summary>
        /// A drop that carried a content type is refused with a message, and the flag is cleared so
        /// the next drop starts clean.
        /// </summary>
        private void _borderNavigation_Drop(object sender, DragEventArgs e)
        {
            if (_dragContentType)
            {
                VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_DragAndDropNewViewitemNotAllowed,
                VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_DragAndDropNewViewitemNotAllowedTitle);
                _dragContentType = false;
            }
        }

        /// <summary>
        /// Returns Copy, and sets _dragContentType, when the data is a DataObject and the
        /// ContentTypeBase type name is present. The inner test does not depend on the loop
        /// variable, so any one present format is enough. Data of any other kind gives None and
        /// leaves the flag unchanged.
        /// </summary>
        private DragDropEffects CanvasTitleBarDragDropEnter(DragEventArgs e)
        {
            DragDropEffects effects = DragDropEffects.None;
            if (e.Data != null)
            {
                if (e.Data is DataObject dataObject)
                {
                    string[] dataObjectFormats = dataObject.GetFormats();
                    foreach (string format in dataObjectFormats)
                    {
                        if (dataObject.GetDataPresent(format) && e.Data.GetDataPresent(typeof(ContentTypeBase).FullName))
                        {
                            _dragContentType = true;
                            effects = DragDropEffects.Copy;
                            break;
                        }
                    }
                }
            }
            return effects;
        }
        #endregion

        #region Navigation

        #region Home

        /// <summary>
        /// Loads the home map if one is set. The current map is pushed onto the back list only when
        /// it is loaded and is not already home. Forward history is cleared because this is a new
        /// navigation. The current map is then cached if loaded, or removed from history and cache
        /// if not, before LoadMap runs.
        /// </summary>
        internal void buttonHome_Click(object sender, RoutedEventArgs e)
        {
            if (_navigationHome != Guid.Empty)
            {
                _isNavigatingHome = true;

                // _guidMap is checked for null before it is dereferenced.
                if (_guidMap != null && !_guidMap.Equals(_navigationHome.ToString()) && _navigationsBack != null && _isAMapLoaded)
                {
                    if (_navigationsBack.Count == 0)
                    {
                        // The back list is about to go from empty to one entry, so Back becomes
                        // usable.
                        SetButtonBackEnabled(true);
                    }

                    // Each history entry stores the map id together with the server it came from,
                    // taken from _commThread. Back and Forward later reload the entry from that
                    // same server.
                    TypeID item = new TypeID { ID = _guidMap, ServerID = _commThread.ServerID };
                    _navigationsBack.Add(item);
                }

                if (_navigationsForward != null && _navigationsForward.Count > 0)
                {
                    _navigationsForward.Clear();
                    SetButtonForwardEnabled(false);
                }

                if (_isAMapLoaded)
                {
                    CacheMap(true);
                    SaveMapInfo(false, false);
                }
                else if (_guidMap != null)
                {
                    RemoveMapFromNavigationListsAndCache(_guidMap);
                }

                LoadMap(_navigationHome, _navigationHomeServerID);
            }
        }

        internal void SetButtonHomeEnabled(bool isEnabled)
        {
            if (_buttonHome != null)
                _buttonHome.IsEnabled = isEnabled;
        }
        #endregion

        #region Back

        /// <summary>
        /// Goes back to the last entry of the back list. It moves the loaded current map to the
        /// forward list, caches or removes the current map, loads the target and then removes the
        /// target from the back list. For example, with back [A, B] and C loaded, forward gets C, B
        /// is loaded and back becomes [A]. If the list is empty or either list is null, Back is
        /// disabled and the back list is cleared.
        /// </summary>
        internal void ButtonBack_Click(object sender, RoutedEventArgs e)
        {
            if (_navigationsBack != null && _navigationsForward != null && _navigationsBack.Count > 0)
            {
                TypeID item = _navigationsBack[_navigationsBack.Count - 1];

                // While the workspace is slave-initializing, only entries from the home server may
                // be opened. For any other server, the user gets a message and both lists stay
                // unchanged.
                if (_workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.SlaveInitializing &&
                    item.ServerID != _navigationHomeServerID)
                {
                    VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.MapChangeToSlaveNotAllowed,
                        VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.MapChangeToSlaveNotAllowed_Title);
                    return;
                }

                _isNavigatingBackwards = true;

                if (_isAMapLoaded)
                {
                    TypeID item2;
                    item2 = new TypeID { ID = _guidMap, ServerID = _commThread.ServerID };
                    _navigationsForward.Add(item2);
                }

                // The forward list has just gained its first entry, so Forward is enabled.
                if (_navigationsForward.Count == 1)
                {
                    SetButtonForwardEnabled(true);
                }

                // Taking the last remaining entry empties the back list, so Back is disabled ahead
                // of the removal below.
                if (_navigationsBack.Count == 1)
                {
                    SetButtonBackEnabled(false);
                }

                bool idIsNotInNavigationListsOrCache = false;
                if (_isAMapLoaded)
                {
                    CacheMap(true);
                    SaveMapInfo(false, false);
                }
                else if (_guidMap != null)
                {
                    RemoveMapFromNavigationListsAndCache(_guidMap);

                    // If the target is the unloaded map that was just removed from history, the
                    // final RemoveAt is skipped for that id.
                    if (item.ID.Equals(_guidMap))
                    {
                        idIsNotInNavigationListsOrCache = true;
                    }
                }

                if (_navigationsBack.Count == 1 && !idIsNotInNavigationListsOrCache)
                {
                    SetButtonBackEnabled(false);
                }

                // LoadMap runs before the entry is removed, so the back list still holds the
                // target during the call.
                LoadMap(Constants.ConvertStringToGuid(item.ID), item.ServerID);

                if (!idIsNotInNavigationListsOrCache)
                {
                    if (_navigationsBack.Count > 0)
                    {
                        // Removes from the end rather than by value. The target is still the last
                        // entry, and it is removed only after LoadMap.
                        _navigationsBack.RemoveAt(_navigationsBack.Count - 1);
                    }
                    else
                    {
                        _clientLogger?.LogError("Map: A backwards navigation was attempted while the list was empty.");
                    }
                }
            }
            else
            {
                SetButtonBackEnabled(false);
                if (_navigationsBack != null)
                {
                    _navigationsBack.Clear();
                }
            }
        }

        internal void SetButtonBackEnabled(bool isEnabled)
        {
            if (_buttonBack != null)
                _buttonBack.IsEnabled = isEnabled;
        }
        #endregion

        #region Forward
        /// <summary>
        /// Mirrors Back with the lists swapped. It takes the last forward entry, moves the loaded
        /// current map onto the back list, caches or removes the current map, loads the target and
        /// then removes it from the forward list. The same slave-initializing restriction applies.
        /// An empty forward list disables Forward and clears the list.
        /// </summary>
        internal void ButtonForward_Click(object sender, RoutedEventArgs e)
        {
            if (_navigationsBack != null && _navigationsForward != null && _navigationsForward.Count > 0)
            {
                TypeID item = _navigationsForward[_navigationsForward.Count - 1];

                if (_workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.SlaveInitializing &&
                    item.ServerID != _navigationHomeServerID)
                {
                    VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.MapChangeToSlaveNotAllowed,
                        VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.MapChangeToSlaveNotAllowed_Title);
                    return;
                }

                _isNavigatingForward = true;
                if (_isAMapLoaded)
                {
                    TypeID item2;
                    item2 = new TypeID { ID = _guidMap, ServerID = _commThread.ServerID };
                    _navigationsBack.Add(item2);
                }
                // The back list has just gained its first entry, so Back is enabled again.
                if (_navigationsBack.Count == 1)
                {
                    SetButtonBackEnabled(true);
                }

                if (_navigationsForward.Count == 1)
                {
                    SetButtonForwardEnabled(false);
                }

                bool idIsNotInNavigationListsOrCache = false;
                if (_isAMapLoaded)
                {
                    CacheMap(true);
                    SaveMapInfo(false, false);
                }
                else if (_guidMap != null)
                {
                    RemoveMapFromNavigationListsAndCache(_guidMap);

                    // If the target is the unloaded map that was just removed from history, the
                    // forward list is not trimmed afterwards.
                    if (item.ID.Equals(_guidMap))
                    {
                        idIsNotInNavigationListsOrCache = true;
                    }
                }

                if (_navigationsForward.Count == 1 && !idIsNotInNavigationListsOrCache)
                {
                    SetButtonForwardEnabled(false);
                }

                LoadMap(Constants.ConvertStringToGuid(item.ID), item.ServerID);
                if (!idIsNotInNavigationListsOrCache)
                {
                    if (_navigationsForward.Count > 0)
                    {
                        _navigationsForward.RemoveAt(_navigationsForward.Count - 1);
                    }
                    else
                    {
                        _clientLogger?.LogError("Map: A forward navigation was attempted while the list was empty.");
                    }
                }
            }
            else
            {
                SetButtonForwardEnabled(false);
                if (_navigationsForward != null)
                {
                    _navigationsForward.Clear();
                }
            }
        }

        internal void SetButtonForwardEnabled(bool isEnabled)
        {
            if (_buttonForward != null)
                _buttonForward.IsEnabled = isEnabled;
        }
        #endregion
        #endregion

        #region Search
        /// <summary>
        /// A text search counts as active only with at least three characters. A null search
        /// object, null or empty text, or text such as "ab" gives false, while "abc" gives true.
        /// </summary>
        private bool IsTextSearchActive()
        {
            if (_searchObject == null || string.IsNullOrEmpty(_searchObject.Text) || _searchObject.Text.Length < 3)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
    #endregion
}
