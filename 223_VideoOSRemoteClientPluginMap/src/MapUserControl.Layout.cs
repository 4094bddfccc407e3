/*
 * Builds the map control's visual tree: a two-row grid with a navigation bar on top and, below it,
 * a map canvas whose render transform scales and then translates. It polls the map server through
 * separate communication threads for visual element changes, plug-in items, plug-in item changes
 * and status. Timer callbacks re-run these polls, and the "running" flags are set to 1 before each
 * begin call so that one request is in flight per channel. Alarm and hotspot messages switch the
 * loaded map on the dispatcher. Mouse hover shows or hides a camera's view zone or a PTZ camera's
 * related controls. InitializeComponent must run before any handler that touches the navigation
 * controls or the canvas.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

using Microsoft.Extensions.Logging;

using VideoOS.Platform;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Adaptors;
using VideoOS.RemoteClient.Application.CommunicationThreadModels;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.CommunicationThreadModels.MultiCastCommunication;
using VideoOS.RemoteClient.Application.Common.Configuration;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Common.Update;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.DataStorage;
using VideoOS.RemoteClient.Application.Controllers.EventNotification;
using static VideoOS.RemoteClient.Application.Controllers.ClientMessage;
using VideoOS.RemoteClient.Application.Controllers.CommunicationStatus;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ServerCommand;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Communication;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.MapContentType;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.DragDrop;
using VideoOS.RemoteClient.Application.EventManager;
using VideoOS.RemoteClient.Application.Messaging;
using VideoOS.RemoteClient.Application.Services;
using VideoOS.RemoteClient.Application.Util;
using VideoOS.RemoteClient.Application.ViewItemManager;
using VideoOS.RemoteClient.Application.WorkSpaceManager;
using VideoOS.RemoteClient.Common;
using VideoOS.RemoteClient.Plugin.Map.BusinessObjects;
using VideoOS.RemoteClient.Plugin.Map.CustomMapViewItem;
using VideoOS.RemoteClient.Plugin.Map.Logging;
using VideoOS.RemoteClient.Plugin.Map.MapAdaptor;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.MapCommunication;
using VideoOS.RemoteClient.Plugin.Map.Menus;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.RemoteClient.Plugin.Map.MapLogic;
using VideoOS.RemoteClient.Plugin.Map.MapLogic.Bookmarks;
using VideoOS.RemoteClient.Plugin.Map.MapLogic.LiveDisplay;
using VideoOS.RemoteClient.Plugin.Map.Tracking;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.RemoteClient.Plugin.Map.Util.CommandGUID;
using VideoOS.RemoteClient.Plugin.Map.Util.ConfigurationPersistence;
using VideoOS.RemoteClient.Plugin.Map.Util.Profiles;
using VideoOS.RemoteClient.Plugin.Map.Util.Zooming;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using static VideoOS.RemoteClient.Plugin.Map.Windows.ElementSelection;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.RemoteClient.UI.Common.Data.Utils;
using FloatingStatusDetailsWindowController = VideoOS.RemoteClient.Plugin.Map.Windows.FloatingStatusDetailsWindowController;
using Message = VideoOS.Platform.Messaging.Message;
using Strings = VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Plugin.Map
    {
        /// <summary>
        /// The map user control.
        /// </summary>
        internal partial class MapUserControl : UserControl
        {

            /// <summary>
            /// Static, so a single list is shared by every MapUserControl instance in the process
            /// rather than held per map.
            /// </summary>
            private static List<MapContentControl> _selectedControls = new List<MapContentControl>();

            #region Layout

            /// <summary>
            /// Spans both grid rows, so it lies over the navigation bar as well as the map area.
            /// </summary>
            internal Rectangle _overlayMapServerUnavailable;
            /// <summary>
            /// Drop target for dragged items; its actual height sets the title's font size in
            /// _borderNavigation_SizeChanged.
            /// </summary>
            internal Border _borderNavigation;
            internal Button _buttonHome;
            internal Button _buttonBack;
            internal Button _buttonForward;
            internal Button _buttonMapOverview;
            /// <summary>
            /// Its text changes go to searchTextChanged, and HotspotHighlightReceiver writes a
            /// received object name into it.
            /// </summary>
            internal VideoOSTextBoxSmall _searchObject;
            /// <summary>
            /// Added to the dock panel last and left undocked, so with LastChildFill it takes
            /// whatever width the docked buttons and search box leave.
            /// </summary>
            internal TextBlock _mapTitle;
            internal Button _buttonCreateFloatingWindow;
            internal Rectangle _mapStatusBorder;
            /// <summary>
            /// Sits in the grid's second row; its RenderTransform is _transformGroup, so zoom and
            /// pan move the whole canvas with everything on it.
            /// </summary>
            internal Canvas _canvasMap;
            /// <summary>
            /// Children apply in order: scale first, then translate, so the pan offset is not
            /// multiplied by the zoom. For example, X = 10 at scale 2 moves the map 10 units, not
            /// 20.
            /// </summary>
            internal TransformGroup _transformGroup;
            /// <summary>
            /// First child of _transformGroup; holds the zoom factor.
            /// </summary>
            internal ScaleTransform _zoomScaleTransform;
            /// <summary>
            /// Second child of _transformGroup; holds the pan offset, applied after scaling.
            /// </summary>
            internal TranslateTransform _panTranslateTransform;

            /// <summary>
            /// Builds the navigation bar, the map canvas and its zoom and pan transforms.
            /// </summary>
            public void InitializeComponent()
            {
                // The styles and storyboards that the map's elements take by key.
                Resources.MergedDictionaries.Add(new WPFObjects.MapWPFItem());

                var rootGrid = new Grid();
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition());

                _overlayMapServerUnavailable = new Rectangle();
                Grid.SetRowSpan(_overlayMapServerUnavailable, 2);
                rootGrid.Children.Add(_overlayMapServerUnavailable);

                _borderNavigation = new Border { AllowDrop = true };
                _borderNavigation.MouseLeftButtonDown += navigationBar_MouseLeftButtonDown;
                _borderNavigation.SizeChanged += _borderNavigation_SizeChanged;
                _borderNavigation.DragEnter += _borderNavigation_DragEnter;
                _borderNavigation.DragOver += _borderNavigation_DragOver;
                _borderNavigation.DragLeave += _borderNavigation_DragLeave;
                _borderNavigation.Drop += _borderNavigation_Drop;
                Grid.SetRow(_borderNavigation, 0);

                var navigationPanel = new DockPanel { LastChildFill = true };

                _buttonHome = new Button();
                _buttonHome.Click += buttonHome_Click;
                DockPanel.SetDock(_buttonHome, Dock.Left);
                navigationPanel.Children.Add(_buttonHome);

                _buttonBack = new Button();
                _buttonBack.Click += ButtonBack_Click;
                DockPanel.SetDock(_buttonBack, Dock.Left);
                navigationPanel.Children.Add(_buttonBack);

                _buttonForward = new Button();
                _buttonForward.Click += ButtonForward_Click;
                DockPanel.SetDock(_buttonForward, Dock.Left);
                navigationPanel.Children.Add(_buttonForward);

                _buttonMapOverview = new Button();
                _buttonMapOverview.Click += buttonMapOverview_Click;
                DockPanel.SetDock(_buttonMapOverview, Dock.Left);
                navigationPanel.Children.Add(_buttonMapOverview);

                _searchObject = new VideoOSTextBoxSmall();
                ((TextBoxBase)_searchObject).TextChanged += searchTextChanged;
                DockPanel.SetDock(_searchObject, Dock.Right);
                navigationPanel.Children.Add(_searchObject);

                _mapTitle = new TextBlock();

                _buttonCreateFloatingWindow = new Button();
                _buttonCreateFloatingWindow.Click += buttonCreateFloatingWindow_Click;
                DockPanel.SetDock(_buttonCreateFloatingWindow, Dock.Right);
                navigationPanel.Children.Add(_buttonCreateFloatingWindow);

                navigationPanel.Children.Add(_mapTitle);

                _borderNavigation.Child = navigationPanel;
                rootGrid.Children.Add(_borderNavigation);

                _mapStatusBorder = new Rectangle();
                Grid.SetRow(_mapStatusBorder, 1);
                rootGrid.Children.Add(_mapStatusBorder);

                _zoomScaleTransform = new ScaleTransform();
                _panTranslateTransform = new TranslateTransform();
                _transformGroup = new TransformGroup();
                _transformGroup.Children.Add(_zoomScaleTransform);
                _transformGroup.Children.Add(_panTranslateTransform);

                _canvasMap = new Canvas { RenderTransform = _transformGroup };
                Grid.SetRow(_canvasMap, 1);
                rootGrid.Children.Add(_canvasMap);

                Content = rootGrid;
            }

            #endregion

            /// <summary>
            /// Centres the map on a click unless centring has been suppressed. A suppressed call
            /// does no centring; it only re-arms both the centring and panning flags, so the next
            /// click behaves normally.
            /// </summary>
            internal void CenterOnPoint(MouseButtonEventArgs e)
            {
                if (_shouldCenterOnPoint)
                {
                    // Centres only when no hot zone is being drawn and the press did not start
                    // outside the image. Zoom and pan must be allowed, or the workspace must be in
                    // Setup. The toolbox must hold no object, or one with an empty ID, an empty
                    // name and a Guid.Empty type.
                    if ((_hotZoneHandler == null || _hotZoneHandler.IsDrawing == false)
                        && (_mousePressedStartedOutsideImage == false)
                        && (_mapViewItem.IsZoomPanAllowed ||
                            _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup) &&
                        (_mapToolBox.SelectedObject == null
                        || (string.IsNullOrEmpty(_mapToolBox.SelectedObject.ID) 
                        && string.IsNullOrEmpty(_mapToolBox.SelectedObject.Name) 
                        && _mapToolBox.SelectedObject.ObjType == Guid.Empty)))
                    {
                        // The position is taken relative to _canvasMap, so it is in the canvas's
                        // own coordinates, with its render transform already undone.
                        var point = e.GetPosition(_canvasMap);
                        CenterOnMouseClick(point);
                    }
                }
                else
                {
                    // Re-armed here, so a single suppressed click skips exactly one centring.
                    _shouldCenterOnPoint = true;
                    _shouldPerformPan = true;
                }
            }

            /// <summary>
            /// Show an error message dialog indicating that the map could not be loaded because the server could not
            /// be reached for the map information.
            /// </summary>
            private void ShowEndPointNotfoundErrorMessage()
            {
                // Runs only when nothing has been shown yet and the comm thread, controller
                // manager and both controllers it uses exist. Setting the flag at 229 makes every
                // later call a no-op while it stays true.
                if ((_hasServerDownMessageBeenShown == false) && (_commThread != null) && (_controllerManager != null) &&
                    (_controllerManager.ServerCommandController != null) &&
                    (_controllerManager.ClientMessageController != null))
                {
                    _hasServerDownMessageBeenShown = true;
                    // The message id is created once and then reused, so every message this
                    // control adds for an unreachable server carries the same id.
                    if (_eventServerUnResponsiveId == Guid.Empty)
                    {
                        _eventServerUnResponsiveId = Guid.NewGuid();
                    }

                    // Resolves a display name for the server that _commThread is bound to.
                    string serverName = _controllerManager.ServerCommandController.GetServerName(_commThread.ServerID);

                    // Builds the prefix. For MapName "Lobby" it becomes the resource text, a
                    // space, then "Lobby. ". When MapName is empty, the prefix is dropped
                    // entirely.
                    string replaceMapName = Strings.MapResources.Error_Communication_MapName + @" ";
                    if (string.IsNullOrEmpty(MapName))
                    {
                        replaceMapName = "";
                    }
                    else
                    {
                        replaceMapName = replaceMapName + MapName + ". ";
                    }

                    // With no map guid, MapName is cleared later on the dispatcher rather than
                    // inline, as the comment below explains.
                    if (string.IsNullOrEmpty(_guidMap))
                    {
                        // Setting MapName may cause MapName property to be dependent on this dispatcher object
                        // which prevents the memory from being cleaned up. 
                        Dispatcher.BeginInvoke(
                            DispatcherPriority.Normal,
                            new Action(
                                (() =>
                                    {
                                        // The queued action can run after the workroom is gone, so
                                        // it returns without touching MapName in that case.
                                        if (_workroom.IsDisposed)
                                        {
                                            return;
                                        }

                                        MapName = "";
                                    })));
                    }


                    // Falls back to the "unknown server" resource text when no server name was
                    // found.
                    string serializingServerError = string.IsNullOrEmpty(serverName)
                                                        ? Strings.MapResources.Map_ServerConnectionLostUnknown
                                                        : serverName;
                    // Formats the connection-lost text in the current UI culture and appends it to
                    // the map-name prefix.
                    var message = replaceMapName + string.Format(CultureInfo.CurrentCulture,
                        Strings.MapResources.Map_ServerConnectionLost,
                        serializingServerError);

                    // Posted as a high-priority client message under the reused id from 232.
                    _controllerManager.ClientMessageController.AddMessage(message, ClientMessagePriority.High, _eventServerUnResponsiveId, MessageType.None);
                    ServiceChannelEnabled = true;
                }
            }

            /// <summary>
            /// Starts one long-running request for changes to the map's visual elements. It runs
            /// only when the service thread exists, the channel is enabled, no request is running,
            /// updates are allowed and the interval is positive.
            /// </summary>
            private void GetMapVisualElementChanges()
            {
                if (_serviceCommThread != null && _serviceChannelEnabled == 1 && _serviceChannelRunning == 0 &&
                    _serviceCommThread.IsServiceChannelUpdatesAllowed && _defaultServiceCommInterval > 0)
                {
                    // The running flag is set before the request starts, so a timer tick that
                    // arrives meanwhile fails the _serviceChannelRunning == 0 test and starts
                    // nothing.
                    Interlocked.Exchange(ref _serviceChannelRunning, 1);
                    // Passes the current map guid and the newest visual element timestamp this
                    // control holds, along with the interval and the server id of the service
                    // thread.
                    _serviceCommThread.BeginGetVisualElementChanges(
                        _serviceCommThread.RequestNumber,
                        true, 
                        false,
                        _guidMap,
                        _latestVisualElementTimestamp,
                        _defaultServiceCommInterval,
                        _serviceCommThread.ServerID
                        );
                }
            }

            #region Get Plugin Items
            /// <summary>
            /// Fetches the plug-in list and plug-in items on the first call, and again after a
            /// failed fetch. Otherwise it does nothing.
            /// </summary>
            private void GetPlugInItems()
            {
                if (_commThread != null)
                {
                    // Repeats the fetch only if nothing has been retrieved yet or the previous
                    // item fetch failed.
                    if (_getPluginsRetrieved == false || _getPluginItemsFailed)
                    {
                        if (_plugInTypeDict != null)
                        {
                            // Emptied before the new request, so IsPlugIn and DefaultPlugInIcon
                            // find nothing until fresh results arrive.
                            _plugInTypeDict.Clear();
                        }

                        if (IsAccessControlSupported)
                        {
                            // Falls back to "en-US" when no language is selected; otherwise the
                            // selected language's name is used.
                            string cultureName = @"en-US";
                            if (LanguageControl.SelectedLanguage != null)
                            {
                                cultureName = LanguageControl.SelectedLanguage.Name;
                            }

                            // The extended calls restrict results to the access-control and DRARIVEL
                            // plugin kinds and localise them to the chosen culture.
                            _commThread.BeginGetPluginsExtended(
                                _commThread.RequestNumber,
                                new Guid[] {Constants.AccessControlPluginKind, Constants.DrarivelPluginKind},
                                cultureName);
                            // Issued right after the plug-in request with the same kinds and
                            // culture, each with its own request number.
                            _commThread.BeginGetPluginItemsExtended(
                                _commThread.RequestNumber,
                                new Guid[] { Constants.AccessControlPluginKind, Constants.DrarivelPluginKind },
                                cultureName);
                        }
                        else
                        {
                            // Without access control support, the plain calls are used, with no
                            // kind filter and no culture.
                            _commThread.BeginGetPlugIns(_commThread.RequestNumber);
                            _commThread.BeginGetPlugInItems(_commThread.RequestNumber);
                        }
                        
                    }
                }
            }

            /// <summary>
            /// Starts one request for plug-in item changes. It needs the plug-in thread, an enabled
            /// and idle channel, and a loaded map guid.
            /// </summary>
            private void GetPlugInItemChanges()
            {
                if (_plugInCommThread != null && _plugInChannelEnabled == 1 && _plugInChannelRunning == 0 && !string.IsNullOrEmpty(_guidMap))
                {
                    // Marks the channel busy before the call, so overlapping triggers skip this
                    // method while the flag is 1.
                    Interlocked.Exchange(ref _plugInChannelRunning, 1);

                    if (IsAccessControlSupported)
                    {
                        // Same culture rule as in GetPlugInItems: "en-US" unless a language is
                        // selected.
                        string cultureName = @"en-US";
                        if (LanguageControl.SelectedLanguage != null)
                        {
                            cultureName = LanguageControl.SelectedLanguage.Name;
                        }

                        // Asks for changes since _latestPlugInItemTimestamp, restricted to the
                        // same two plug-in kinds as the initial fetch.
                        _plugInCommThread.BeginGetPluginItemChangesExtended(
                            _plugInCommThread.RequestNumber,
                            _latestPlugInItemTimestamp,
                            _defaultPluginItemChangesCommInterval,
                            new Guid[] { Constants.AccessControlPluginKind, Constants.DrarivelPluginKind },
                            cultureName);
                    }
                    else
                    {
                        // Same change request, but without the kind filter or culture.
                        _plugInCommThread.BeginGetPlugInItemChanges(
                            _plugInCommThread.RequestNumber,
                            _latestPlugInItemTimestamp,
                            _defaultPluginItemChangesCommInterval
                        );
                    }
                    
                }
            }

            /// <summary>
            /// Refreshes the control for a plug-in item that is already on the map: its style and
            /// cursors, its icon, and the name shown by related text labels. An item whose ID is
            /// not in _controlsOnTheMap is ignored.
            /// </summary>
            private void UpdatePluginItemOnMap(MapCommandToken.MapPlugInItem item)
            {
                MapContentControl mapControl = null;
                if (_controlsOnTheMap != null)
                {
                    if (_controlsOnTheMap.TryGetValue(item.ID, out mapControl))
                    {
                        if (mapControl != null)
                        {
                            var visualElement = mapControl.Tag as VisualElement;
                            // Stays 0 when the control's Tag is not a VisualElement, so the icon
                            // is then fetched at size index 0.
                            var iconSizeIndex = 0;
                            if (visualElement != null)
                            {
                                iconSizeIndex =
                                    DisplayXmlUtil.GetIconSizeIndexFromDisplayXml(visualElement);
                                // The style is assigned only when it differs, which avoids
                                // re-templating a control that already has it.
                                var style = GetControlStyle(new Guid(Constants.objectTypePlugIn));

                                if (mapControl.Style != style)
                                {
                                    mapControl.Style = style;
                                }

                                // ApplyTemplate returns true only when it builds a new visual
                                // tree, so the resize-frame cursors are re-aligned to the
                                // element's angle just in that case.
                                if (mapControl.ApplyTemplate())
                                {
                                    RotateThumb.ChangeResizeFrameCursors(visualElement.Bounds.UpperLeftOrCenterPosition.Angle, mapControl);
                                }
                            }

                            var image = new System.Windows.Controls.Image();
                            // Looks up the item's icon in the shared cache at the chosen size
                            // index, passing the log text used if the lookup fails.
                            image.Source = Constants.GetCachedIcon(iconSizeIndex, item.Icon.ToString(),
                                "MAP: Getting the proper icon from icon cache failed.", true);
                            image.Stretch = Stretch.Fill;

                            // On a cache miss the icon data is requested from the server and the
                            // control keeps its current content. Only a cache hit replaces the
                            // content with the new image.
                            if (image.Source == null && _commThread != null)
                            {
                                _commThread.BeginGetIconData(_commThread.RequestNumber, item.ItemType, item.Icon);
                            }
                            else
                            {
                                mapControl.Content = image;
                            }

                            //Check if this PlugIn has related Controls, if true update those too.
                            var parent = Constants.GetMapUserControl(mapControl);
                            // The owning map control is looked up from the item's control, and
                            // related controls are read from it rather than from this instance.
                            if (parent != null)
                            {
                                // Related controls are the ones linked to this plug-in by ID, such
                                // as its text label.
                                var list = parent.GetRelatedControls(item.ID);
                                if (list != null && list.Count > 0)
                                {
                                    foreach (var childItem in list)
                                    {
                                        var childVisualElement = childItem.Tag as VisualElement;
                                        // Only children that carry a VisualElement with a
                                        // RelationID are updated.
                                        if (childVisualElement != null && childVisualElement.RelationID != null)
                                        {
                                            // Only text-type children are handled; other related
                                            // types are left as they are.
                                            if (childVisualElement.ID.Type.ToString().Equals(Constants.objectTypeText))
                                            {
                                                var control = childItem.Content as MapObjectTextBox;
                                                if (control != null)
                                                {
                                                    var textBox = XamlHandling.LoadTextBox(childVisualElement.DisplayXML);
                                                    if (textBox != null)
                                                    {
                                                        // A label holding just a newline counts as empty, so
                                                        // it falls back to the item name below.
                                                        if (textBox.Text == "\n")
                                                        {
                                                            textBox.Text = "";
                                                        }
                                                    }

                                                    // Custom label text is kept. The item name replaces
                                                    // the text only when the stored text box is missing
                                                    // or blank.
                                                    if (textBox == null || string.IsNullOrWhiteSpace(textBox.Text))
                                                    {
                                                        control.Text = item.Name;
                                                    }
                                                    // The child's name is updated even when its custom
                                                    // text is kept.
                                                    childVisualElement.Name = item.Name;

                                                    // If a floating status details window is attached,
                                                    // it gets the plug-in's ID, type and new name.
                                                    if (mapControl.FloatingStatusDetailsController is FloatingStatusDetailsWindowController floatingStatusDetailsWindowController)
                                                    {
                                                        if (mapControl.Tag is MapCommandToken.VisualElement visualElementPlugin)
                                                        {
                                                            floatingStatusDetailsWindowController.UpdateObjectInfo(visualElementPlugin.ID.ID, visualElementPlugin.ID.Type, item.Name);
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }

                }

            }
            #endregion

            #region Status


            /// <summary>
            /// Requests the current status of the loaded map. The whole check runs through the
            /// dispatcher, since it reads UI-owned state such as MapName and the workspace state.
            /// </summary>
            private void GetStatus()
            {
                Dispatcher.InvokeOrCall(
                    DispatcherPriority.Normal,
                    new Action(() =>
                    {
                        // Status is not requested in Setup mode or when no map guid is set.
                        if ((_controllerManager != null)
                            && (_statusCommThread != null)
                            && (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                            && !string.IsNullOrEmpty(_guidMap))
                        {
                            //check GUID is zero & Map is loaded
                            if (_guidMap.Equals(Guid.Empty.ToString()) && _isAMapLoaded)
                            {
                                //Error message
                                if (_statusRetrievedWithNullId == Guid.Empty)
                                {
                                    // One id is kept for the zero-guid banner, so repeated polls
                                    // reuse it.
                                    _statusRetrievedWithNullId = Guid.NewGuid();
                                }
                                var replaceMapName = Strings.MapResources.Error_Communication_MapName + @" ";
                                if (string.IsNullOrEmpty(MapName))
                                {
                                    replaceMapName = "";
                                }
                                else
                                {
                                    replaceMapName = replaceMapName + MapName + ". ";
                                }
                                // The banner text is the optional map-name prefix plus a formatted
                                // message that includes the product name.
                                var message = replaceMapName + string.Format(CultureInfo.CurrentCulture,
                                    Strings.MapResources.Error_Communication_StatusNotBeingRetrieved,
                                    OemResourceController.Instance.ProductNameString);

                                // Posted at high priority under _statusRetrievedWithNullId.
                                _controllerManager.ClientMessageController.AddMessage(message, ClientMessagePriority.High, _statusRetrievedWithNullId, MessageType.None);
                            }
                            else
                            {
                                //No need to keep this red banner anymore
                                _statusRetrievedWithNullId = Guid.Empty;
                            }

                            // The request is sent even in the all-zero-guid case, after the banner
                            // has been added.
                            _statusCommThread.BeginGetStatus(_statusCommThread.RequestNumber, _guidMap);
                        }
                    }));
            }
            #endregion

            #region Timer Events

            /// <summary>
            /// Timer callback that retries the visual element change request. The guards in
            /// GetMapVisualElementChanges decide whether anything is sent.
            /// </summary>
            private void OnServiceCommErrorTimerEvent(object source, ElapsedEventArgs e)
            {
                GetMapVisualElementChanges();
            }
            /// <summary>
            /// Retries the full plug-in fetch rather than the change feed; GetPlugInItems sends
            /// nothing unless the earlier fetch failed or never ran.
            /// </summary>
            private void OnPlugInCommErrorTimerEvent(object source, ElapsedEventArgs e)
            {
                GetPlugInItems();
            }
            /// <summary>
            /// Status is polled on each tick; GetStatus moves the work onto the dispatcher.
            /// </summary>
            private void OnStatusCommTimerEvent(object source, ElapsedEventArgs e)
            {
                GetStatus();
            }
            #endregion

            /// <summary>
            /// Fits the font size of the map title to the height of the navigation bar.
            /// </summary>
            /// <param name="sender">The navigation bar.</param>
            /// <param name="e">Arguments of the event being raised.</param>
            private void _borderNavigation_SizeChanged(object sender, SizeChangedEventArgs e)
            {
                // Font size is the bar height minus 5: a 30-unit bar gives 25. Heights of 5 or
                // less give a fixed size of 2, which keeps the size positive as WPF requires.
                if (_borderNavigation.ActualHeight > 5)
                {
                    _mapTitle.FontSize = _borderNavigation.ActualHeight - 5;
                }
                else
                {
                    _mapTitle.FontSize = 2;
                }
            }

            /// <summary>
            /// Sends the chosen plug-in action to the server through _commThread with the next
            /// request number.
            /// </summary>
            internal void AtivatePlugInMenuItem(Guid typeID, string itemID, string actionID)
            {
                _commThread.BeginActivatePlugInAction(_commThread.RequestNumber, typeID, itemID, actionID);
            }

            #region Dispatcher_UnhandledException
            /// <summary>
            /// Handles unhandled exceptions that are captured by the dispatcher.  
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
            {
                // Only OutOfMemoryException is handled. Any other exception keeps e.Handled
                // unchanged.
                if (e.Exception is OutOfMemoryException)
                {
                    _clientLogger?.LogError("MAP: An unhandled Out of memory exception was raised.");
                    // Drops all loaded map data to free memory before the dialog is shown.
                    ClearAllMapData(null, false);
                    // Resets the title to the "select a map" prompt, since no map is loaded after
                    // the clear.
                    MapName = Strings.MapResources.Map_TitlebarSelectMap;
                    WpfMessageBox.Show(this, Strings.MapResources.Error_OutOfMemoryException,
                        Strings.MapResources.Error_Caption);
                    // Marking the exception handled stops it from propagating further after the
                    // dialog.
                    e.Handled = true;
                }
            }
            #endregion Dispatcher_UnhandledException

            #region Messages

            /// <summary>
            /// Expects the message data to be a (server id, map guid) tuple. Any other type gives
            /// null, which leads to loading Guid.Empty on the comm thread's server. Nothing happens
            /// unless AlarmAutoChange is on.
            /// </summary>
            private object AlarmSelectedReceiver(Message message, FQID destination, FQID source)
            {
                Tuple<Guid, Guid> mapData = message.Data as Tuple<Guid, Guid>;

                //Auto Change Map on Alarm Selected?
                if (MapViewItem.AlarmAutoChange)
                {
                    // The map is switched on the dispatcher, since the receiver may be called off
                    // the UI thread.
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                    {
                        // The workroom may be disposed before the queued action runs.
                        if (_workroom.IsDisposed)
                        {
                            return;
                        }

                        if (mapData != null)
                        {
                            Guid locationServerID = mapData.Item1;
                            Guid mapGuidLocalvar = mapData.Item2;
                            
                            //switching from setup mode, should go to preview mode
                            if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup ||
                                locationServerID == _navigationHomeServerID)
                                {
                                //not currently show the previously selected map
                                if (!GuidMapServerID.Equals(locationServerID) || !MapGuid.Equals(mapGuidLocalvar.ToString()))
                                {
                                    // Loads the map only if the server or map guid differs from
                                    // what is shown, so an alarm for the current map does not
                                    // reload it.
                                    LoadMap(mapGuidLocalvar, locationServerID);
                                }
                            }
                        }
                        else
                        {
                            //switching from setup mode, should go to preview mode
                            if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                            {
                                // With no map data, Guid.Empty is loaded on the server of
                                // _commThread, but only outside Setup.
                                LoadMap(Guid.Empty, _commThread.ServerID);
                            }
                        }
                        
                        
                    }));
                }
                // Always returns null; the result carries nothing.
                return null;
            }

            /// <summary>
            /// changes the map to the hotspot map and server selected
            /// </summary>
            /// <param name="message"></param>
            /// <param name="destination"></param>
            /// <param name="source"></param>
            /// <returns></returns>
            private object HotspotSelectedReceiver(Message message, FQID destination, FQID source)
            {
                // Same data contract as AlarmSelectedReceiver, but this receiver always acts, with
                // no auto-change setting to check.
                Tuple<Guid, Guid> mapData = message.Data as Tuple<Guid, Guid>;

                // Runs on the dispatcher; the body only checks that a controller manager exists.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() =>
                {
                    if (_controllerManager != null)
                    {
                        //switching from setup mode, should go to preview mode
                        if (mapData != null)
                        {
                            Guid locationServerID = mapData.Item1;
                            Guid mapGuidLocalvar = mapData.Item2;

                           // Unlike the alarm receiver, a hotspot in Setup mode never switches the
                           // map, even for the home server.
                           if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                           {
                                //not currently showing the previously selected map
                                if (!GuidMapServerID.Equals(locationServerID) || !MapGuid.Equals(mapGuidLocalvar.ToString()))
                                {
                                    // Loads the map only when server or map differs from the one
                                    // shown.
                                    LoadMap(mapGuidLocalvar, locationServerID);
                                }
                            }
                        }
                        else
                        {
                            if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                            {
                                // Without tuple data, Guid.Empty is loaded on the server of
                                // _commThread.
                                LoadMap(Guid.Empty, _commThread.ServerID);
                            }
                        }
                        


                    }
                }));
                // Returns null in every case.
                return null;
            }

            /// <summary>
            /// highlights in the search panel (takes the string data from the message)
            /// </summary>
            /// <param name="message"></param>
            /// <param name="destination"></param>
            /// <param name="source"></param>
            /// <returns></returns>
            private object HotspotHighlightReceiver(Message message, FQID destination, FQID source)
            {
                // Data that is not a string is ignored and the search text is left unchanged.
                string objName = message.Data as string;
                if (objName != null)
                {
                    ((TextBox)_searchObject).Text = objName;
                }

                // Always returns null.
                return null;
            }
            #endregion

            /// <summary>
            /// Updates the creates floating action button.
            /// If the workspace is setup mode, then effectively the preview item feature should not be available because
            /// the user should only be creating map items and saving the map before viewing live.
            /// </summary>
            private void UpdateCreateFloatingWindowButton()
            {
                // The button is shown only when a floating-window action is registered; otherwise
                // it is collapsed.
                var action = ActionsManager.GetAction(typeof(MultiWindowOpenFloatingWindowAction));
                if (action != null)
                {
                    _buttonCreateFloatingWindow.Visibility = System.Windows.Visibility.Visible;
                    // In Setup the button stays visible but disabled.
                    if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                    {
                        _buttonCreateFloatingWindow.IsEnabled = false;
                    }
                    else
                    {
                        _buttonCreateFloatingWindow.IsEnabled = true;
                    }
                }
                else
                {
                    _buttonCreateFloatingWindow.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            /// <summary>
            /// Enables/Disables showing the view zone for fixed cameras and the icon for other cameras
            /// if 'ShowOnHover' is true on these objects.
            /// </summary>
            /// <param name="enable">true if the feature should be enabled.</param>
            private void EnablePresetHover(bool enable)
            {
                // Applies ShowOnHover to every map control, then updates every fixed-camera view
                // zone.
                if (_controlsOnTheMap != null)
                {
                    foreach (var controlOnTheMap in _controlsOnTheMap.Values)
                    {
                        EnablePresetHover(controlOnTheMap, enable);
                    }

                    // View zones get the opposite of enable. Turning hover on hides them until a
                    // mouse enter shows one; turning it off shows them all.
                    foreach (var fixedCameraView in _fixedCameraPaths.Values)
                    {
                        SetViewZoneStoryboard(fixedCameraView, !enable);
                    }
                }
            }

            /// <summary>
            /// Enables the preset hover.
            /// </summary>
            /// <param name="control">The map control.</param>
            /// <param name="enable">if set to <c>true</c> [enable].</param>
            private static void EnablePresetHover(MapContentControl control, bool enable)
            {
                // Controls without a VisualElement Tag or without an ID are skipped.
                var visualElement = control.Tag as VisualElement;
                if (visualElement != null && visualElement.ID != null)
                {
                    var id = visualElement.ID.Type.ToString();
                    // Only PTZ presets and cameras take the hover setting; other types keep their
                    // ShowOnHover value.
                    if (id.Equals(Constants.objectTypePTZPreset) || id.Equals(Constants.objectTypeCamera))
                    {
                        control.ShowOnHover = enable;
                    }
                }
            }


            /// <summary>
            /// Hides the related controls for a parent object (PTZ Camera) with a fadeout.
            /// </summary>
            /// <param name="parentId">ID of the parent</param>
            /// <param name="fade">Determines if a fade animation should be performed</param>
            internal void HideRelatedControls(string parentId, bool fade)
            {
                // Calls Hide on every control related to the parent ID, passing the fade flag
                // through.
                var list = GetRelatedControls(parentId);
                foreach (var childItem in list)
                {
                    childItem.Hide(fade);
                }
            }

            /// <summary>
            /// Serves both mouse enter and mouse leave through the flag. For a PTZ camera it passes
            /// fade to each related control's Hide. For a hover-enabled camera with a view zone it
            /// shows the zone when fade is false and hides it when fade is true.
            /// </summary>
            private void HideControl(MapContentControl control, bool fade)
            {
                if (control != null)
                {
                    var visualElement = control.Tag as VisualElement;
                    if (visualElement != null && visualElement.ID != null)
                    {
                        var id = visualElement.ID.Type.ToString();
                        if (id.Equals(Constants.objectTypePTZCamera))
                        {
                            // Related controls of a PTZ camera are found by the camera's element
                            // ID.
                            var list = GetRelatedControls(visualElement.ID.ID);
                            foreach (var childItem in list)
                            {
                                childItem.Hide(fade);
                            }
                        }
                        else
                        {
                            // Needs a camera type, ShowOnHover set, and a view zone path stored
                            // for that camera.
                            if (id.Equals(Constants.objectTypeCamera) && control.ShowOnHover == true
                                && _fixedCameraPaths.TryGetValue(visualElement.ID.ID, out Path path))
                            {
                                // Passes !fade, so a mouse enter (fade false) shows the zone and a
                                // mouse leave hides it.
                                SetViewZoneStoryboard(path, !fade);
                            }
                        }
                    }
                }
            }

            private void SetViewZoneStoryboard(Path viewzone, bool show)
            {
                Storyboard storyboard;
                // Setup mode always picks the show storyboard, even when hiding was requested.
                if (show || _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup) //in case we are switching workspaces while it is 
                {                                                                                      //fading away, we want it to to be visible
                    storyboard = (Storyboard)TryFindResource("ViewZoneShowStoryboard");
                }
                else
                {
                    storyboard = (Storyboard)TryFindResource("ViewZoneHideStoryboard");
                }

                // Compose lets the new storyboard combine with a view-zone animation already
                // running, instead of cutting it off.
                viewzone.BeginStoryboard(storyboard, HandoffBehavior.Compose);

            }

            #region Map object mouse events handling
            /// <summary>
            /// Leaving passes true, which hides with fading.
            /// </summary>
            private void mapObject_MouseLeave(object sender, MouseEventArgs e)
            {
                HideControl(sender as MapContentControl, true);
            }

            /// <summary>
            /// Entering passes false, which shows a camera's view zone.
            /// </summary>
            private void mapObject_MouseEnter(object sender, MouseEventArgs e)
            {
                HideControl(sender as MapContentControl, false);
            }

            /// <summary>
            /// Handled the same as entering, so the zone is shown again while the pointer stays
            /// over the object.
            /// </summary>
            private void mapObject_MouseMove(object sender, MouseEventArgs e)
            {
                HideControl(sender as MapContentControl, false);
            }
            #endregion

            /// <summary>
            /// False while the plug-in dictionary is null or was just cleared by GetPlugInItems.
            /// </summary>
            internal bool IsPlugIn(Guid id)
            {
                return (_plugInTypeDict != null && _plugInTypeDict.ContainsKey(id));
            }

            /// <summary>
            /// Searches every plug-in's types for the given type ID and returns that type's default
            /// icon. It returns the first match found while walking the dictionary.
            /// </summary>
            private Guid DefaultPlugInIcon(Guid id)
            {

                if (id != Guid.Empty)
                {
                    if (_plugInTypeDict != null)
                    {
                        foreach (MapCommandToken.MapPlugIn plugin in _plugInTypeDict.Values)
                        {
                            if (plugin.MapPlugInTypes != null)
                            {
                                foreach (MapPlugInType pluginType in plugin.MapPlugInTypes)
                                {
                                    if (pluginType.ID.Equals(id))
                                    {
                                        return pluginType.DefaultIcon;
                                    }    
                                }
                            }
                        }
                    }
                }

                // Guid.Empty when the ID is empty, no dictionary exists, or no plug-in type
                // matches.
                return Guid.Empty;
            }

            internal void ResetFocus()
            {
                // Does nothing when no map image exists.
                if (_mapImage != null)
                {
                    _mapImage.Focus();
                }
            }

            /// <summary>
            /// Static, so one editing flag is shared by every MapUserControl instance.
            /// </summary>
            private static bool _isEditingText = false;

            /// <summary>
            /// Static as well; one instance entering text affects what every instance sees here.
            /// </summary>
            private static bool _isEnteringTextIntoField = false;

            internal MapUserControl GetSelectedMapUsercontrol(
                [VideoOS.UI.Common.WPF.Annotations.NotNullAttribute] VideoOS.RemoteClient.Application.Controllers.Workroom.IWorkroom workroom,
                [VideoOS.UI.Common.WPF.Annotations.NotNullAttribute] MapViewItem mapItem)
            {
                // Forwards the workroom and map item to the map overview, which picks the control.
                return _mapOverview.GetSelectedMapUsercontrol(workroom, mapItem);
            }

            #region Dependency Properties

            /// <summary>
            /// Default true, so editing is allowed until the property is set otherwise.
            /// </summary>
            [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix",
                Justification = "Refactoring has been done to sufficient extent")]
            public static readonly DependencyProperty EditAllowedProperty =
               DependencyProperty.Register("EditAllowed", typeof(bool), typeof(MapUserControl), new PropertyMetadata(true));

            /// <summary>
            /// Registered without metadata, so it starts at false.
            /// </summary>
            public static readonly DependencyProperty IsSetupModeProperty =
                DependencyProperty.Register("IsSetupMode", typeof (bool), typeof (MapUserControl));

            #endregion

            #region Delegates

            /// <summary>
            /// Takes the element and the time of its update.
            /// </summary>
            private delegate void ObjectUpdating(VisualElement ve, DateTime updatedTimeStamp);

            internal delegate void OnDoubleClickMapHandler(object sender);

            internal delegate void OnDraggedViewItemDroppedHandler(DraggedViewItem viewItem);

            internal delegate bool OnDraggedViewItemEnteredHandler();

            internal delegate void OnEnteringTextIntoFieldHandler();

            internal delegate void OnMapRenamedHandler();

            /// <summary>
            /// Carries the map guid, name, timestamp and server id together.
            /// </summary>
            internal delegate void OnMapSetHandler(Guid mapGuid, string mapName, DateTime mapDateTime, Guid serverID);

            internal delegate void OnSelectedHandler(object sender);

            /// <summary>
            /// Reports the sender along with the guid of the newly selected map.
            /// </summary>
            internal delegate void OnSelectionChangedHandler(object sender, Guid mapGuid);

            #endregion

            /// <summary>
            /// Holds a hot zone control that is waiting for an update, together with the ID of its request.
            /// </summary>
            internal class HotzoneToUpdate
            {
                /// <summary>
                /// Request ID to match against when HasRequestId is true.
                /// </summary>
                int _requestID;
                /// <summary>
                /// The hot zone control waiting for the update.
                /// </summary>
                MapContentControl _pathcontrol;
                /// <summary>
                /// Tells whether RequestID holds a real request.
                /// </summary>
                bool _hasRequestId;

                internal MapContentControl Pathcontrol { get => _pathcontrol;
                    set => _pathcontrol = value; }
                internal int RequestID { get => _requestID;
                    set => _requestID = value; }

                internal bool HasRequestId { get => _hasRequestId;
                    set => _hasRequestId = value; }

                #region constructor
                /// <summary>
                /// Initialize a hotzone to update
                /// </summary>
                /// <param name="requestID"></param>
                /// <param name="pathcontrol"></param>
                /// <param name="hasRequestId"></param>
                internal HotzoneToUpdate(int requestID, MapContentControl pathcontrol, bool hasRequestId)
                {
                    // Stores the three values as given, with no checks.
                    _requestID = requestID;
                    _pathcontrol = pathcontrol;
                    _hasRequestId = hasRequestId;
                }
                #endregion
            }
        }
}
