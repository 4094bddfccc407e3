/*
 * Keeps the map canvas, the map caches and the pending-request bookkeeping in step with workspace
 * mode switches and with replies from the map communication thread. Requests sent to the server
 * are tracked in _waitingElements by request ID. Each reply handler looks up the elements it was
 * waiting for, queues the UI work on the control's Dispatcher, and removes the entry. Every queued
 * delegate first checks _workroom.IsDisposed and returns, so nothing touches the control once its
 * workroom is gone. _controlsOnTheMap maps visual element IDs to the controls on _canvasMap, and
 * most removals update both together. Entering setup reloads the map for editing; leaving it saves
 * selections, removes stray hotzones, and turns status and the channels back on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Extensions;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.SharedComponent.IconDataModel;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects.Peek;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Interaction logic for MapUserControl.xaml
    /// </summary>
    internal partial class MapUserControl: System.Windows.Controls.UserControl
    {
        #region Event Handlers

        /// <summary>
        /// Runs on every switch between setup and the other workspace states. Both branches reset
        /// the toolbox to the selection tool and cache the current map before changing anything
        /// else. The last two lines record the new state for both branches, so IsSetupMode is true
        /// only for Setup.
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceStateEventArgs e)
        {
            if (_mapToolBox != null)
            {
                _mapToolBox.SelectionButtonClick();
            }

            if (e.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup)
            {
                CacheMap(true);
                // The editing UI below is applied only when the view item points at a map other
                // than the one last loaded. If the guids are equal, entering setup only resets the
                // tool and caches the map; the toolbox, setup styling and hover settings are not
                // reapplied here.
                if (_loadMapGuid != _mapViewItem.MapGuid)
                {
                    LoadMap(_mapViewItem.MapGuid, _navigationHomeServerID);
                    PlugInChannelEnabled = true;

                    if (!IsToolBoxShown())
                    {
                        ShowToolBox();
                    }

                    // Setup styling hides the status of every map control, and preset hover is
                    // turned off so hover popups do not appear while objects are being edited.
                    SetSetupModeInContentStyle();

                    EnablePresetHover(false);
                    UpdateCreateFloatingWindowButton();
                }
            }
            else
            {
                // With zoom and pan disallowed, the resize limits are recalculated before the map
                // leaves setup.
                if (!_mapViewItem.IsZoomPanAllowed)
                {
                    CalculateResizeLimits();
                }

                CacheMap(true);

                //Save the map information to the server.
                SaveMapInfo(false, true);

                ShouldCenterOnPoint = true;
                ShouldPerformPan = true;
                HideAllToolWindows(false);
                SetLiveOrBrowseInContentStyle();
                // forceUpdate is true here, so selected elements are still sent to the server even
                // though the workspace is leaving Setup; without it UndoSelections would only
                // clear the selection once the state is no longer Setup.
                UndoSelections(false, true, System.Guid.Empty);
                RemoveResizeDotThumbControls(true);

                if (_hotZoneHandler != null)
                {
                    _hotZoneHandler.DrawingStopped();
                }

                // Cleared on every exit from setup, so the flag only describes the setup session
                // that is just ending.
                _hasNotSavedWhenGoingFromLiveToSetup = false;

                //Only show the below message if a map was actually cached and these cached hotzones were actually shown on that map
                if (_hotZonesWithoutMap != null && _canvasMap != null && _canvasMap.Children != null && _hotZonesWithoutMap.Count > 0)
                {
                    // Set when at least one cached hotzone without a map is removed, so the
                    // message box appears once after the loop however many hotzones were removed.
                    bool showMessage = false;

                    foreach (MapCommandToken.VisualElement hotzoneWithoutMap in _hotZonesWithoutMap.Values)
                    {
                        // Entries without a usable ID cannot be matched against pending updates or
                        // against _controlsOnTheMap, so they are skipped.
                        if (hotzoneWithoutMap != null && hotzoneWithoutMap.ID != null && !string.IsNullOrEmpty(hotzoneWithoutMap.ID.ID))
                        {
                            bool isBeingUpdated = false;

                            // A hotzone whose ID matches the Tag of a pending HotzoneToUpdate is
                            // still waiting for its server reply and must stay on the canvas. For
                            // example, if hotzones A and B are cached without a map and only A is
                            // pending, only B is removed.
                            if (_hotzonesToUpdate.Count > 0)
                            {
                                foreach (HotzoneToUpdate hztu in _hotzonesToUpdate.Values)
                                {
                                    if (hztu.Pathcontrol != null)
                                    {
                                        MapCommandToken.VisualElement ve = hztu.Pathcontrol.Tag as MapCommandToken.VisualElement;
                                        if (ve != null && ve.ID != null && !string.IsNullOrEmpty(ve.ID.ID) && ve.ID.ID.Equals(hotzoneWithoutMap.ID.ID))
                                        {
                                            isBeingUpdated = true;
                                            break;
                                        }
                                    }
                                }
                            }

                            // Only hotzones with no pending update reach this point. They are
                            // removed from the canvas, from the ID lookup and from every other
                            // reference, so _controlsOnTheMap still matches the canvas children.
                            if (!isBeingUpdated)
                            {
                                MapContentControl unusableHotzone;
                                showMessage = true;

                                //Deleting a hotzone that was on a different map than the one that was last cached because of one of the following reasons:
                                //a. loaded a floatable map that was different from the docked map, which was already loaded, and switched to setup mode
                                //b. one hotzone gets saved/updated successfully and the submap is brought back to the main map view, 
                                //   the user tries to update the map by dragging another hotzone located on 
                                //   a different map to a new position, goes into setup mode and the delay time elapses 
                                if (_controlsOnTheMap.TryGetValue(hotzoneWithoutMap.ID.ID, out unusableHotzone))
                                {
                                    _canvasMap.Children.Remove(unusableHotzone);
                                    _controlsOnTheMap.Remove(hotzoneWithoutMap.ID.ID);
                                    RemoveAllMapContentControlReferences(unusableHotzone);
                                }
                            }
                        }
                    }

                    if (showMessage)
                    {
                        // The message names no hotzone; it only tells the user that such hotzones
                        // were removed.
                        VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_HotzonesWithoutMapMessage, VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_HotzonesWithoutMapMessageTitle);
                    }
                }

                // The selection cursor goes with the toolbox reset below, which ends any
                // unfinished insertion and unchecks the tool button.
                SetMapCursor(SelectionCursor());

                if (_mapToolBox != null)
                {
                    _mapToolBox.InsertionHasCompleted();
                    _mapToolBox.UncheckSelectedButton();
                }

                // Status is fetched only when the view item asks for it;
                // SetLiveOrBrowseInContentStyle has already tied each control's status visibility
                // to the same setting.
                if (_mapViewItem.ShowStatus)
                {
                    GetStatus();
                }

                // Both channels are turned on again once the map has left setup.
                ServiceChannelEnabled = true;
                PlugInChannelEnabled = true;
                EnablePresetHover(_mapViewItem.ShowViewZonesAndPresetsOnHover);
                UpdateCreateFloatingWindowButton();
            }
            _oldWorkSpaceState = e.WorkSpaceState;
            IsSetupMode = e.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup;
        }//end WorkSpaceController_WorkSpaceStateChangedEvent

        #endregion Event Handlers

        #region Private Methods

        /// <summary>
        /// Queued on the Dispatcher, so it can be called from any thread. It shows the unavailable
        /// overlay and puts the unavailable text in place of the map name.
        /// </summary>
        internal void SetMapServerUnavailableMode()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (_workroom.IsDisposed)
                    return;

                _overlayMapServerUnavailable.Visibility = System.Windows.Visibility.Visible;
                MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_ServerUnavailable;
            }));
        }

        /// <summary>
        /// Hides the overlay and picks a map name from what the canvas holds. The first canvas
        /// child is taken to be the map itself: if it is a MapContentControl with a VisualElement
        /// Tag, its Name is used; if it is some other element, the map counts as deleted. An empty
        /// canvas while a map is loading leaves MapName unchanged. Otherwise the name is
        /// Map_Deleted if _guidMap is set, the floating-window message if the workroom is not under
        /// a main window manager, or Map_NotSelected.
        /// </summary>
        internal void SetMapServerAvailableMode()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
            {
                if (_workroom.IsDisposed)
                    return;

                if (_overlayMapServerUnavailable != null)
                {
                    _overlayMapServerUnavailable.Visibility = System.Windows.Visibility.Collapsed;
                }

                if (_canvasMap != null && _canvasMap.Children != null)
                {
                    if (_canvasMap.Children.Count > 0)
                    {
                        MapContentControl mapContentChild = _canvasMap.Children[0] as MapContentControl;
                        if (mapContentChild != null)
                        {
                            MapCommandToken.VisualElement ve = mapContentChild.Tag as MapCommandToken.VisualElement;
                            if (ve != null)
                            {
                                MapName = ve.Name;
                            }
                        }
                        else
                        {
                            MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_Deleted;
                        }
                    }
                    else if (!_loadingMap)
                    {
                        if (this._guidMap != null)
                        {
                            MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_Deleted;
                        }
                        else if (_controllerManager != null && !(Workroom.WindowManager is VideoOS.RemoteClient.Application.Controllers.WindowManager.IMainWindowManager))
                        {
                            MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_FloatingWindowCannotShow;
                        }
                        else
                        {
                            MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_NotSelected;
                        }
                    }
                }
                else
                {
                    MapName = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.Map_Deleted;
                }
            }));
        }

        /// <summary>
        /// Puts every map control into live or browse style. Children that are not
        /// MapContentControl are skipped, and status visibility follows the view item's ShowStatus
        /// setting.
        /// </summary>
        private void SetLiveOrBrowseInContentStyle()
        {
            if (_canvasMap != null && _canvasMap.Children != null)
            {
                foreach (System.Windows.UIElement uiEl in _canvasMap.Children)
                {
                    MapContentControl mapContentCtl = uiEl as MapContentControl;

                    if (mapContentCtl != null)
                    {
                        mapContentCtl.IsLiveOrPlaybackMode = true;
                        mapContentCtl.StatusVisible = _mapViewItem.ShowStatus;
                    }
                }
            }
        }

        /// <summary>
        /// The setup counterpart of SetLiveOrBrowseInContentStyle: every map control leaves live
        /// mode and its status is hidden whatever ShowStatus says.
        /// </summary>
        private void SetSetupModeInContentStyle()
        {
            if (_canvasMap != null && _canvasMap.Children != null)
            {
                foreach (System.Windows.UIElement uiEl in _canvasMap.Children)
                {
                    MapContentControl mapContentCtl = uiEl as MapContentControl;

                    if (mapContentCtl != null)
                    {
                        mapContentCtl.IsLiveOrPlaybackMode = false;
                        mapContentCtl.StatusVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the current workspace mode to a single control, so a control added after a mode
        /// switch matches its neighbours. Nothing happens without a controller manager, and states
        /// other than Normal and Setup leave the control as it is.
        /// </summary>
        private void SetCorrectModeInElement(Plugin.Map.WPFObjects.MapContentControl control)
        {
            if (control != null && this._controllerManager != null)
            {
                // Normal mode also needs a view item, because the status visibility is read from
                // it.
                if (_mapViewItem != null && _workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Normal)
                {
                    control.IsLiveOrPlaybackMode = true;
                    control.StatusVisible = _mapViewItem.ShowStatus;
                }
                else if (_workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup)
                {
                    control.IsLiveOrPlaybackMode = false;
                    control.StatusVisible = false;
                }
            }
        }

        /// <summary>
        /// Deselects every selected control and, in Setup or when forceUpdate is set, sends their
        /// changes to the server. Elements with a temporary ID have never been stored; they are
        /// removed from the map and created on the server. Stored elements are sent as updates
        /// together with their related elements, unless a pending hotzone update already covers
        /// them. Outside setup without forceUpdate, the selection is only cleared.
        /// </summary>
        internal void UndoSelections(Boolean isShutdownUpdate, Boolean forceUpdate, Guid serverID = default(Guid), Boolean isHotzoneSubMapUpdate = false)
        {
            if (_selectedControls != null)
            {
                List<MapCommandToken.VisualElement> veToBeDeleted = new List<MapCommandToken.VisualElement>();
                List<MapCommandToken.VisualElement> veToBeUpdated = new List<MapCommandToken.VisualElement>();
                List<MapCommandToken.VisualElement> veRelatedToBeUpdated = new List<MapCommandToken.VisualElement>();
                // The resize thumbs belong to the selection, so they are removed before the
                // selected controls are deselected.
                RemoveResizeDotThumbControls(true);

                foreach (MapContentControl control in _selectedControls)
                {
                    if (control != null)
                    {
                        MapCommandToken.VisualElement ve = control.Tag as MapCommandToken.VisualElement;
                        if (ve != null && ve.ID != null)
                        {
                            Selector.SetIsSelected(control, false);
                            if (_workroom.WorkSpaceController.WorkSpaceState == VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup || forceUpdate)
                            {
                                // Every control deselected while changes are saved is put back at
                                // Z index 2.
                                Canvas.SetZIndex(control, 2);

                                //Checks for temporary ID since the object has not been stored on the server yet
                                if (ve.ID.ID.StartsWith(Constants.TempVisualElementIdPrefix))
                                {
                                    veToBeDeleted.Add(ve);
                                }
                                else
                                {
                                    // An element whose ID matches a pending HotzoneToUpdate will
                                    // be saved by the hotzone update path, so adding it here would
                                    // send a second update for the same object.
                                    bool doNotAddAsTheTVEWillBeUpdatedThroughTheHotzoneUpdateMethod = false;

                                    // When isHotzoneSubMapUpdate is true the pending hotzones are
                                    // not checked, and the element is always added to the update
                                    // list.
                                    if (!isHotzoneSubMapUpdate && _hotzonesToUpdate != null && _hotzonesToUpdate.Count > 0)
                                    {
                                        foreach (HotzoneToUpdate hztu in _hotzonesToUpdate.Values)
                                        {
                                            if (hztu.Pathcontrol != null)
                                            {
                                                MapCommandToken.VisualElement ve1 = hztu.Pathcontrol.Tag as MapCommandToken.VisualElement;
                                                if (ve1 != null && ve1.ID != null &&
                                                    !string.IsNullOrEmpty(ve1.ID.ID) && !string.IsNullOrEmpty(ve.ID.ID) && ve1.ID.ID.Equals(ve.ID.ID))
                                                {
                                                    doNotAddAsTheTVEWillBeUpdatedThroughTheHotzoneUpdateMethod = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }


                                    if (doNotAddAsTheTVEWillBeUpdatedThroughTheHotzoneUpdateMethod == false)
                                    {
                                        veToBeUpdated.Add(ve);
                                    }

                                    // Related elements are collected even when the element itself
                                    // is left to the hotzone update path.
                                    veRelatedToBeUpdated.AddRange(GetRelatedVEsToBeUpdated(ve));
                                }
                            }
                        }
                    }
                }

                // RemoveMapObject needs the temporary ID, so the ID is set to null only after the
                // control has been removed.
                foreach (MapCommandToken.VisualElement ve in veToBeDeleted)
                {
                    RemoveMapObject(ve.ID.ID);
                    ve.ID.ID = null;
                }

                if (veToBeDeleted.Count > 0)
                {
                    // The temporary-ID elements are created on the server in one call, after their
                    // temporary controls are gone.
                    CreateObjectsOnServer(veToBeDeleted.ToArray());
                }

                if (veToBeUpdated.Count > 0)
                {
                    // serverID defaults to Guid.Empty when the caller gives none.
                    UpdateObjectsOnServer(veToBeUpdated, isShutdownUpdate, serverID, veRelatedToBeUpdated);
                }

                // The selection is cleared only after both server calls have been made from it.
                _selectedControls.Clear();

                Windows.ColorSelection.Instance.Clear();
                // Panning is allowed again once nothing is selected.
                _shouldPerformPan = true;
            }
        }//end UndoSelections

        private void MapViewItem_OnViewSettingChanged(object sender, EventArgs e)
        {
            // Reapplies the hover setting whenever a view setting changes, so a toggled
            // ShowViewZonesAndPresetsOnHover takes effect at once.
            EnablePresetHover(_mapViewItem.ShowViewZonesAndPresetsOnHover);
        }

        private void MouseVisibilityChanged(object sender, VideoOS.RemoteClient.Application.Managers.MouseVisibilityEventArgs e)
        {
            // Only the change to a hidden mouse reapplies the hover setting; the mouse becoming
            // visible changes nothing here.
            if (!e.IsMouseVisible)
            {
                EnablePresetHover(_mapViewItem.ShowViewZonesAndPresetsOnHover);
            }
        }

        ///<summary>
        /// CommunicationController CommThreadChangedEvent handler.
        /// It is important to make sure that old CommThreads are shutdown <b>before</b> 
        /// new CommThreads are started.
        ///</summary>
        ///<param name="newServerId">The serverId that the commthreads should communicate with.</param>
        ///<param name="mapUserControl">The map user control for which to change the server.</param>
        private void CommunicationController_MapServerChangedEvent(Guid newServerId, MapUserControl mapUserControl)
        {
            // The event is raised with the target control, and every other map control ignores it.
            // Unsubscribing comes first, so events raised by the old threads are no longer handled
            // while they shut down.
            if (this == mapUserControl)
            {
                RemovedCommThreadsEventHandlers();

                ShutdownCommThreads();

                StartUpCommThreads(newServerId);
            }
        }

        /// <summary>
        /// Reply to a single create request. Only request IDs still in _waitingElements are
        /// handled, and the server's element, not the waiting one, is passed on to the UI. The
        /// first waiting element is only checked for null. The entry is removed in every case, even
        /// when there was nothing to do.
        /// </summary>
        private void _commThread_CreateObjectEvent(MapCommandToken.VisualElement newVisualElement, int requestID)
        {
            bool reqIDexists = _waitingElements.ContainsKey(requestID);

            if (reqIDexists)
            {
                MapCommandToken.VisualElement[] visualElements = _waitingElements[requestID];
                if (visualElements != null)
                {
                    MapCommandToken.VisualElement visualElement = visualElements[0];
                    if (visualElement != null && newVisualElement != null)
                    {
                        visualElement = newVisualElement;

                        CreateObjectUI(visualElement, requestID);
                    }
                }
            }
            _waitingElements.Remove(requestID);
        }//end _commThread_CreateObjectEvent

        /// <summary>
        /// Reply to a batch create. Server elements are paired with the waiting ones by position,
        /// and a pair is created only when both are non-null. For example, waiting [a, null, c] and
        /// reply [A, B, C] create A and C and skip B.
        /// </summary>
        private void _commThread_CreateObjectsEvent(MapCommandToken.VisualElement[] newVisualElements, int requestID)
        {
            bool reqIDexists = _waitingElements.ContainsKey(requestID);

            if (reqIDexists)
            {
                MapCommandToken.VisualElement[] visualElements = _waitingElements[requestID];

                if (visualElements != null)
                {
                    int i = 0;
                    foreach (MapCommandToken.VisualElement ve1 in newVisualElements)
                    {
                        MapCommandToken.VisualElement ve2 = visualElements[i];

                        if (ve1 != null && ve2 != null)
                        {
                            ve2 = ve1;
                            CreateObjectUI(ve2, requestID);
                        }
                        ++i;
                    }
                }
            }
            _waitingElements.Remove(requestID);
        }//end _commThread_CreateObjectsEvent

        /// <summary>
        /// Routes a created element by its request ID. A request tied to a pending hotzone update
        /// finishes that update with the new ID. The home-map request makes the new element the
        /// navigation home. Any other element is added to the canvas if it is not already there.
        /// All UI work is queued on the Dispatcher.
        /// </summary>
        private void CreateObjectUI(MapCommandToken.VisualElement visualElement, int requestID)
        {
            if (visualElement != null)
            {
                HotzoneToUpdate hztu;

                if (_hotzonesToUpdate != null && _hotzonesToUpdate.TryGetValue(requestID, out hztu))
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                    {
                        if (_workroom.IsDisposed)
                            return;

                        // The hotzone's path control is rebound to the server ID, and its pending
                        // entry is removed on the dispatcher thread after the update.
                        UpdateHotZone(visualElement.ID.ID, Guid.Empty, hztu.Pathcontrol);
                        _hotzonesToUpdate.Remove(requestID);
                    }));
                }
                else if (_homeMapBeingUpdatedRequestID == requestID)
                {
                    // Without an ID nothing is queued, so the home-map request gets no UI
                    // response.
                    if (visualElement.ID != null && !string.IsNullOrEmpty(visualElement.ID.ID))
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            if (_workroom.IsDisposed)
                                return;

                            // The ID string must be in a format the Guid constructor accepts;
                            // otherwise it throws a FormatException here.
                            NavigationHome = new Guid(visualElement.ID.ID);
                            NavigationHomeServerID = _commThread.ServerID;
                            NavigationHomeName = visualElement.Name;
                            NavigationHomeTimestamp = visualElement.Timestamp;
                            // The view item now points at the new home map, so a later workspace
                            // switch compares against it.
                            _mapViewItem.MapGuid = NavigationHome;
                            string typeName = visualElement.ID.Type.ToString();
                            // Only elements whose type name matches the map type are handed to
                            // HandleUIElement, and only these set its second flag.
                            if (typeName.Equals(Constants.objectTypeMap))
                            {
                                HandleUIElement(new MapCommandToken.VisualElement[] { visualElement }, true, false, true);
                            }
                            ServiceChannelEnabled = true;
                            PlugInChannelEnabled = true;
                        }));
                    }
                }
                else
                {
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        if (_workroom.IsDisposed)
                            return;

                        MapContentControl existingChild;
                        // The lookup check keeps a second control from being made for the same ID.
                        // If _controlsOnTheMap is null nothing is added, but the channels are
                        // still turned back on.
                        if (_controlsOnTheMap != null && !_controlsOnTheMap.TryGetValue(visualElement.ID.ID, out existingChild))
                        {
                            HandleUIElement(new MapCommandToken.VisualElement[] { visualElement }, false, false, true);
                        }
                        ServiceChannelEnabled = true;
                        PlugInChannelEnabled = true;
                    }));
                }
            }
        }//end CreateObjectUI

        private void _commThread_UpdateObjectEvent(int requestID, System.DateTime updatedTimeStamp)
        {
            // A single timestamp is wrapped in a one-element array, so single and batch updates
            // take the same path.
            UpdateObjectUI(requestID, new DateTime[] { updatedTimeStamp });
        }

        private void _commThread_UpdateObjectsEvent(int requestID, System.DateTime[] updatedTimeStamp)
        {
            UpdateObjectUI(requestID, updatedTimeStamp);
        }

        /// <summary>
        /// Applies server timestamps to the elements waiting on this request, pairing them by
        /// position. An element on the loaded map is redrawn if its timestamp is newer, or added if
        /// it has no control. The loaded map itself is passed back with the last flag false. Any
        /// other element only has its lookup entry removed. The cached copy of the map named in
        /// _requestCache then gets the first timestamp.
        /// </summary>
        private void UpdateObjectUI(int requestID, DateTime[] updatedTimeStamp)
        {
            DispatcherExtension.BeginInvoke(this.Dispatcher, DispatcherPriority.Normal, new Action(delegate
            {
                if (_workroom.IsDisposed)
                    return;

                if (_waitingElements != null)
                {
                    bool reqIDexists = _waitingElements.ContainsKey(requestID);

                    if (reqIDexists)
                    {
                        MapCommandToken.VisualElement[] visualElements = _waitingElements[requestID];

                        if (visualElements != null)
                        {
                            int i = 0;
                            foreach (MapCommandToken.VisualElement ve in visualElements)
                            {
                                if (ve != null && ve.ID != null)
                                {
                                    // An element belongs to the loaded map when its owner ID
                                    // equals _guidMap; such elements are drawn as children.
                                    if (!string.IsNullOrEmpty(ve.ID.ID) && ve.VisualOwnerID != null && !string.IsNullOrEmpty(ve.VisualOwnerID.ID)
                                        && _guidMap != null && ve.VisualOwnerID.ID.Equals(_guidMap))
                                    {
                                        if (_controlsOnTheMap != null)
                                        {
                                            MapContentControl mcc;
                                            if (_controlsOnTheMap.TryGetValue(ve.ID.ID, out mcc))
                                            {
                                                // Only a strictly newer timestamp replaces the
                                                // control. For example, a control stamped 10:00 with
                                                // an update of 10:05 is removed and drawn again with
                                                // 10:05, while an update of 10:00 or earlier is
                                                // ignored.
                                                if ((mcc.Tag is MapCommandToken.VisualElement && updatedTimeStamp[i].CompareTo((mcc.Tag as MapCommandToken.VisualElement).Timestamp) > 0))
                                                {
                                                    ve.Timestamp = updatedTimeStamp[i];
                                                    RemoveMapObject(ve.ID.ID);
                                                    HandleUIElement(new MapCommandToken.VisualElement[] { ve }, false, false, true);
                                                }
                                            }
                                            else
                                            {
                                                ve.Timestamp = updatedTimeStamp[i];
                                                HandleUIElement(new MapCommandToken.VisualElement[] { ve }, false, false, true);
                                            }
                                        }
                                    }
                                    else if (this._guidMap != null && !string.IsNullOrEmpty(ve.ID.ID) && ve.ID.ID.Equals(_guidMap))
                                    {
                                        ve.Timestamp = updatedTimeStamp[i];
                                        HandleUIElement(new MapCommandToken.VisualElement[] { ve }, false, false, false);
                                    }
                                    else
                                    {
                                        // The element is neither the loaded map nor a child of it,
                                        // so only its lookup entry is dropped; no canvas child is
                                        // removed here.
                                        if (!string.IsNullOrEmpty(ve.ID.ID))
                                        {
                                            if (_controlsOnTheMap != null)
                                            {
                                                _controlsOnTheMap.Remove(ve.ID.ID);
                                            }
                                        }
                                    }
                                }
                                ++i;

                                // Keeps i on the last timestamp, so a short array is reused for
                                // the remaining elements. With three waiting elements and one
                                // timestamp, i stays at 0 and all three get updatedTimeStamp[0].
                                if (i >= updatedTimeStamp.Length)
                                {
                                    i = updatedTimeStamp.Length - 1;
                                }
                            }
                            _waitingElements.Remove(requestID);
                        }
                    }
                    // The channels are turned back on even when the request ID was not found.
                    ServiceChannelEnabled = true;
                    PlugInChannelEnabled = true;

                    string guidMapString = null;
                    // _requestCache maps a request ID to the guid string of a map in _mapCache.
                    // The first cached element gets the first new timestamp, so the cached map
                    // does not look older than the server copy. The request entry is removed
                    // afterwards.
                    if (_requestCache.TryGetValue(requestID, out guidMapString))
                    {
                        MapCommandToken.VisualElement[] veCache = null;

                        if (_mapCache.TryGetValue(guidMapString, out veCache))
                        {
                            if (veCache.Length > 0 && updatedTimeStamp.Length > 0)
                            {
                                veCache[0].Timestamp = updatedTimeStamp[0];
                            }
                        }
                        _requestCache.Remove(requestID);
                    }
                }
            }));
        }//end UpdateObjectUI

        /// <summary>
        /// Reply to a rename. The waiting elements are read on the calling thread and captured by
        /// the queued delegate, so removing the entry right after queuing does not affect the UI
        /// work.
        /// </summary>
        private void _commThread_UpdateNameEvent(int requestID, System.DateTime updatedTimeStamp)
        {
            MapCommandToken.VisualElement[] visualElements;

            if (_waitingElements != null && _waitingElements.TryGetValue(requestID, out visualElements))
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                {
                    if (_workroom.IsDisposed)
                        return;

                    MapCommandToken.VisualElement visualElement = visualElements[0];
                    if (visualElement != null)
                    {
                        // The rename applies to the loaded map only when the first canvas child is
                        // a map control. Its Tag takes the new name and timestamp only if the
                        // server timestamp is newer, but MapName always shows the new name.
                        if (visualElement.ID.ID.Equals(_guidMap) && _canvasMap != null && _canvasMap.Children != null && _canvasMap.Children.Count > 0)
                        {
                            MapContentControl mapContentChild = _canvasMap.Children[0] as MapContentControl;
                            if (mapContentChild != null)
                            {
                                MapCommandToken.VisualElement ve = mapContentChild.Tag as MapCommandToken.VisualElement;
                                if (ve != null && updatedTimeStamp.CompareTo(ve.Timestamp) > 0)
                                {
                                    ve.Name = visualElement.Name;
                                    ve.Timestamp = updatedTimeStamp;

                                    UpdateMapAndGeneralToLatestTimeStamp(ve);
                                }
                                MapName = visualElement.Name;
                            }
                        }
                        // For the home-map request the home name always follows the rename, while
                        // the stored home timestamp only moves forward.
                        if (_homeMapBeingUpdatedRequestID == requestID)
                        {
                            NavigationHomeName = visualElement.Name;
                            if (updatedTimeStamp.CompareTo(NavigationHomeTimestamp) > 0)
                            {
                                NavigationHomeTimestamp = updatedTimeStamp;
                            }
                        }
                    }
                }));
                if (_waitingElements != null)
                {
                    _waitingElements.Remove(requestID);
                }
            }
        }

        /// <summary>
        /// Reply to a single delete. The control is removed on the dispatcher thread, and each
        /// related element gets back its normal look: not updating, fully opaque, arrow cursor. The
        /// related elements are read through the lookup indexer, so they are expected to still be
        /// on the map.
        /// </summary>
        private void _commThread_DeleteObjectEvent(int requestID)
        {
            MapCommandToken.VisualElement visualElement;

            if (_waitingElements != null)
            {
                bool reqIDexists = _waitingElements.ContainsKey(requestID);
                if (reqIDexists)
                {
                    MapCommandToken.VisualElement[] visualElements = _waitingElements[requestID];

                    if (visualElements != null)
                    {
                        visualElement = visualElements[0];
                        if (visualElement != null && visualElement.ID != null && visualElement.ID.ID != null)
                        {
                            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                            {
                                if (_workroom.IsDisposed)
                                    return;

                                //Always allowed to delete the object from the UI
                                RemoveMapObject(visualElement.ID.ID);
                                ServiceChannelEnabled = true;
                                PlugInChannelEnabled = true;
                                foreach (MapCommandToken.VisualElement veRelated in GetRelatedVEsToBeUpdated(visualElement))
                                {
                                    _controlsOnTheMap[veRelated.ID.ID].IsUpdating = false;
                                    _controlsOnTheMap[veRelated.ID.ID].Opacity = 1;
                                    _controlsOnTheMap[veRelated.ID.ID].Cursor = System.Windows.Input.Cursors.Arrow;
                                }
                            }));
                        }
                        // Removed on the calling thread; the queued delegate captured the element
                        // it needs.
                        _waitingElements.Remove(requestID);
                    }
                }
            }
        }

        /// <summary>
        /// Batch delete reply. All waiting elements are removed from the map in one call, and the
        /// related elements of each one get back their normal look, as in the single delete.
        /// </summary>
        private void _commThread_DeleteObjectsEvent(int requestID)
        {
            MapCommandToken.VisualElement[] visualElements;

            if (_waitingElements != null)
            {
                bool reqIDexists = _waitingElements.ContainsKey(requestID);
                if (reqIDexists)
                {
                    visualElements = _waitingElements[requestID];
                    if (visualElements != null)
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                        {
                            if (_workroom.IsDisposed)
                                return;

                            RemoveMapObjects(visualElements);
                            ServiceChannelEnabled = true;
                            PlugInChannelEnabled = true;
                            foreach (MapCommandToken.VisualElement origVE in visualElements)
                            {
                                foreach (MapCommandToken.VisualElement veRelated in GetRelatedVEsToBeUpdated(origVE))
                                {
                                    _controlsOnTheMap[veRelated.ID.ID].IsUpdating = false;
                                    _controlsOnTheMap[veRelated.ID.ID].Opacity = 1;
                                    _controlsOnTheMap[veRelated.ID.ID].Cursor = System.Windows.Input.Cursors.Arrow;
                                }
                            }

                        }));
                    }
                    _waitingElements.Remove(requestID);
                }
            }
        }

        /// <summary>
        /// Reply to deleting a map together with everything under it; the first waiting element
        /// holds the deleted map's ID. If that map is loaded, its data is cleared on the
        /// Dispatcher. Its cache entry is dropped, the home button is turned off if it was the
        /// navigation home, and the map leaves the navigation lists. The request entry is removed
        /// whenever _waitingElements exists.
        /// </summary>
        private void _commThread_DeleteObjectAndAllSubObjectsEvent(int requestID)
        {
            MapCommandToken.VisualElement[] visualElements = null;

            if (_waitingElements != null)
            {
                if (_waitingElements.TryGetValue(requestID, out visualElements))
                {
                    if (visualElements.Length > 0 && visualElements[0] != null && visualElements[0].ID != null)
                    {
                        string guid = visualElements[0].ID.ID;
                        if (!string.IsNullOrEmpty(guid))
                        {
                            if (guid.Equals(_guidMap))
                            {
                                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                                {
                                    if (_workroom.IsDisposed)
                                        return;

                                    ClearAllMapData(null, false);
                                }));
                                // Set on the calling thread right away, so the flag is already
                                // false before the queued clear runs.
                                _isAMapLoaded = false;
                            }
                            if (_mapCache != null && _mapCache.ContainsKey(guid))
                            {
                                _mapCache.Remove(guid);
                            }
                            // The ID string matches only when it has the same form that
                            // Guid.ToString() gives, which is lowercase hex with hyphens.
                            if (guid.Equals(_navigationHome.ToString()))
                            {
                                // InvokeOrCall is used here instead of BeginInvoke, so the button
                                // may be turned off during this handler rather than later.
                                this.Dispatcher.InvokeOrCall(DispatcherPriority.Normal, (Action)(() => SetButtonHomeEnabled(false)));
                            }
                            RemoveMapFromNavigationListsAndCache(guid);
                        }
                    }
                }
                _waitingElements.Remove(requestID);
            }
        }

        /// <summary>
        /// Reply to a single get request. The element goes to HandleUIElement with the third flag
        /// set, which no other path in this file sets. A null reply is only logged with its request
        /// ID, and _waitingElements is not touched here.
        /// </summary>
        private void _commThread_GetObjectEvent(MapCommandToken.VisualElement visualElement, int requestID)
        {
            if (visualElement != null)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    if (_workroom.IsDisposed)
                        return;

                    HandleUIElement(new MapCommandToken.VisualElement[] { visualElement }, false, true, true);
                    ServiceChannelEnabled = true;
                }));
            }
            else
            {
                _clientLogger?.LogError("A GetObjectEvent with the following requestID returned nothing: {RequestID}", requestID);
            }
        }//end _commThread_GetObjectEvent

        /// <summary>
        /// Reply that brings all objects on a visual element. A null reply is ignored without
        /// logging.
        /// </summary>
        private void _commThread_GetAllObjectsOnVisualElementEvent(MapCommandToken.VisualElement[] response, int requestID)
        {
            if (response != null)
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(delegate
                {
                    if (_workroom.IsDisposed)
                        return;

                    HandleUIElement(response, false, false, true);
                    ServiceChannelEnabled = true;

                    // Since all objects were just created, we have to apply the info retrieved from the NOTIFICATION_STATUS
                    if (_workroom.WorkSpaceController.WorkSpaceState != VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState.Setup)
                    {
                        if (_latestState != null)
                        {
                            foreach (MapObjectState stateToUpdate in _latestState)
                            {
                                MapContentControl control;
                                if (_controlsOnTheMap != null && _controlsOnTheMap.TryGetValue(stateToUpdate.ID, out control))
                                {
                                    control.SetStatus(stateToUpdate);
                                }
                            }
                        }
                    }
                }));
            }
        }//end _commThread_GetAllObjectsOnVisualElementEvent

        #endregion Private Methods
    }
}
