/*
 * Builds the WPF context menus for elements on a map canvas and carries out the actions their
 * items trigger. GetContextMenu picks a layout from the element's type id string and from whether
 * the workspace is in Setup. Outside Setup, a selection of several controls gets a send-cameras
 * menu instead. Each builder appends items to the ContextMenu it receives and returns it, so the
 * order of calls is the order of the items. Most click handlers tell their items apart by
 * comparing the header text with localized resource strings, and they find the element through the
 * menu's PlacementTarget. A PTZ camera menu keeps its open menu, active camera and preset submenu
 * in fields and listens to PTZ session events until the menu closes. Disabling alarms first asks
 * the event server for event types, with pending requests kept by request id until the reply
 * arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.PtzSessionController;
using static VideoOS.RemoteClient.Application.Controllers.ServerCommandController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.PtzPresets;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using VideoOS.EventServer.Communication.Status.Client;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.UI.Common.WPF.DisableAlarm;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.SuppressStatus;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared;
using System.Windows.Shapes;
using System.Windows.Input;
using VideoOS.Common.Telemetry;
using Microsoft.Extensions.Logging;
using VideoOS.Utilities.Validation;
using EventType = VideoOS.EventServer.Communication.Configuration.EventType;
using DisableAlarmItem = VideoOS.EventServer.Communication.Configuration.DisableAlarmItem;
using SuppressStatusItem = VideoOS.EventServer.Communication.Configuration.SuppressStatusItem;
using StatusCommandToken = VideoOS.EventServer.Communication.Status.Client;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    /// <summary>
    /// Holds the map control and workroom this instance works for, plus state about the most
    /// recently built menu. Fields such as _lastStartRecordingOnXpcoMenuItem and the PTZ fields
    /// describe only the last menu built, because each new menu of that kind overwrites them.
    /// </summary>
    internal class MapContextMenus
    {
        /// <summary>
        /// The map canvas control. The menus read its selection, zoom limits, tool windows,
        /// navigation buttons and event server connection, and the handlers call back into it to
        /// change the map.
        /// </summary>
        private MapUserControl _mapUserControl;
        /// <summary>
        /// Read once in the constructor from the workroom's window manager. It gives access to the
        /// server configuration, PTZ sessions, server commands, audio, themes and windows.
        /// </summary>
        private IControllerManager _controllerManager;
        /// <summary>
        /// Source of the workspace state (Setup, Normal, live or playback). That state decides
        /// between the setup and live variants of every menu.
        /// </summary>
        private IWorkroom _workroom;
        /// <summary>
        /// Suffix appended to the two show-alarm message names (the query that enables the item and
        /// the show message itself). The acknowledge messages are sent without it.
        /// </summary>
        private string _alarmManagementMessageRetrieverId;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;

        /// <summary>
        /// The manual recording menu item of the last context menu created for a camera.
        /// It is updated when the manual recording states change.
        /// If it is null, the last context menu was associated with some other object.
        /// </summary>
        private MenuItem _lastStartRecordingOnXpcoMenuItem;

        /// <summary>
        /// So that the current disable events can be used for the manage window, without needing to be retrieved a second time
        /// </summary>
        private EventType[] _savedEventTypes;

        /// <summary>
        /// Both required arguments are checked before they are stored, because every menu builder
        /// and handler dereferences them. The retriever id may be any string and is only appended
        /// to message names.
        /// </summary>
        internal MapContextMenus([NotNull] MapUserControl mapUserControl, [NotNull] IWorkroom workroom, string alarmManagementMessageRetrieverId)
        {
            mapUserControl.NullCheck();
            workroom.NullCheck();
            _mapUserControl = mapUserControl;
            _workroom = workroom;
            // Cached so that later calls do not have to go through the workroom's window manager
            // each time.
            _controllerManager = workroom.WindowManager.ControllerManager;
            _alarmManagementMessageRetrieverId = alarmManagementMessageRetrieverId;
            _logger = Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
        }

        /// <summary>
        /// Updates the manual recording menu item of the last camera context menu.
        /// </summary>
        internal void ManualRecordingStatesChanged(IEnumerable<ManualRecordingState> manualRecordingStates)
        {
            // Nothing to refresh when no camera recording item has been built yet by this
            // instance.
            if (_lastStartRecordingOnXpcoMenuItem != null)
            {
                // Finds the camera element through the item's ContextMenu and its PlacementTarget.
                // The result is null if the item is no longer in a ContextMenu placed on a map
                // control.
                var lmve = GetVisualElement(_lastStartRecordingOnXpcoMenuItem);
                if (lmve != null)
                {
                    // The element id string is converted to the Guid form that
                    // ManualRecordingState.CameraId uses.
                    var cameraid = Constants.ConvertStringToGuid(lmve.ID.ID);
                    // Only whether this one camera appears in the batch matters. The loop stops at
                    // the first match, since the tracked item belongs to a single camera.
                    foreach (ManualRecordingState manualRecordingState in manualRecordingStates)
                    {
                        if (manualRecordingState.CameraId == cameraid)
                        {
                            // UpdateStartRecordingOnXpcoCameraMenuItem reads the current state
                            // from the manual recording manager itself, not from the matching
                            // entry. The entry only signals that this camera changed, and the
                            // camera is needed for its access rights.
                            var cam = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraid);
                            if (cam != null)
                                UpdateStartRecordingOnXpcoCameraMenuItem(_lastStartRecordingOnXpcoMenuItem, cam);
                            //Can break here, because last Context Menu can only be for one camera.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the menu for a right click on a map element. serverInfo controls the alarm
        /// section through alarm permissions. A control whose Tag is not a VisualElement gets an
        /// empty menu. Outside Setup, more than one selected control switches to the multi-select
        /// menu. In Setup the single-element menus are used whatever the selection count.
        /// </summary>
        internal ContextMenu GetContextMenu(MapContentControl control, IServerInfo serverInfo)
        {
            // The flow direction follows the selected right-to-left setting, so items and submenus
            // are mirrored for RTL languages.
            ContextMenu resultContextMenu = new ContextMenu() { FlowDirection = RtlUtility.SelectedFlowDirection };

            //If no selection Contexts Menus are single Object only
            //If selection, Context Menu is for Multi-select
            if (_mapUserControl.CountOfControlsSelected() <= 1 || _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                // Reached with at most one selected control, or in Setup with any number of
                // selected controls.
                VisualElement ve = control.Tag as VisualElement;
                if (ve != null)
                {
                    // Live branch. Each case compares the type id, converted to a string, with one
                    // of the type constants. Any type that matches none of them falls through to
                    // the plug-in case at the end.
                    if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                    {
                        if (ve.ID.Type.ToString().Equals(Constants.objectTypeServer))
                        {
                            // Server - Live
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            // For servers the alarm section comes first, then the zoom and
                            // navigation section shared by every element menu.
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            // Only the map overview toggle is requested here. The toolbox, element
                            // selector, font, colour and status tools are offered only on the map
                            // background in Setup.
                            resultContextMenu = AddToolToggles(resultContextMenu, false, true, false, false, false, false, control);
                            // Servers get only the status details toggle. Live preview, name and
                            // view zone are off.
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, false, false, false, true);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeMap) || ve.ID.Type.ToString().Equals(Constants.objectTypeText))
                        {
                            // Map, Text - Live
                            resultContextMenu = CreateMapTextLive(resultContextMenu, control);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeCamera))
                        {
                            // Camera - Live
                            resultContextMenu = CreateCameraLive(resultContextMenu, control);
                            // The alarm section follows the camera items. CreateCameraLive had to
                            // run first, because it finds its own items by fixed positions in a
                            // menu that was empty when it started.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            // Cameras in live mode offer the live preview and status details
                            // toggles.
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, true, false, false, true);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypePTZCamera))
                        {
                            // PTZ Camera - Live
                            resultContextMenu = CreatePTZCameraLive(resultContextMenu, control);
                            // As with cameras, the PTZ items must come first. CreatePTZCameraLive
                            // and UpdateIcon both expect the preset item at position 2.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            // Same toggles as a plain camera: live preview and status details.
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, true, false, false, true);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypePTZPreset))
                        {
                            // PTZ Preset - Live
                            resultContextMenu = CreatePTZPresetLive(resultContextMenu, ve, control);
                            // PTZ presets in live mode get no alarm section and no toggles, only
                            // the go-to item and the default section.
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeSpeaker))
                        {
                            // Speaker - Live
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            // Speakers get no item of their own in live mode, only the alarm,
                            // default and overview sections.
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            // Only the map overview toggle, as for servers.
                            resultContextMenu = AddToolToggles(resultContextMenu, false, true, false, false, false, false, control);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeMicrophone))
                        {
                            // Microphone - Live
                            resultContextMenu = CreateMicrophoneLiveOrPlayback(resultContextMenu, control);
                            // The listen and mute items come first, followed by the alarm and
                            // default sections.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeEvent))
                        {
                            // Event - Live
                            resultContextMenu = CreateEventLive(resultContextMenu, control);
                            // Events get only the activate item before the alarm and default
                            // sections. There are no toggles.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeOutput))
                        {
                            // Output - Live
                            resultContextMenu = CreateOutputLive(resultContextMenu, control);
                            // Outputs follow the same layout as events.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeHotzone))
                        {
                            // HotZone - Live
                            resultContextMenu = CreateHotzoneLive(resultContextMenu, control);
                            // Hotzones get no alarm section in live mode, only the show-sub-map
                            // item and the default section.
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeInterconnectedHardware))
                        {
                            // InterconnectedHardware - Live
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            // Interconnected hardware uses the server layout without the status
                            // details toggle.
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            resultContextMenu = AddToolToggles(resultContextMenu, false, true, false, false, false, false, control);
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, false, false, false, false);
                        }
                        else
                        {
                            // PlugIn - Live
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            // A type that the map control does not report as a plug-in still gets
                            // the alarm and default sections, with no plug-in items.
                            if (_mapUserControl.IsPlugIn(ve.ID.Type))
                            {
                                // The plug-in items come from the MapPlugInItem stored for this
                                // element id. A null item adds nothing.
                                resultContextMenu = CreatePlugin(resultContextMenu, _mapUserControl.GetPlugInItem(ve.ID.ID), control);
                            }
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            // Plug-in elements offer only the status details toggle in live mode.
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, false, false, false, true);
                        }
                    }
                    else
                    {
                        // Setup branch. Every single-element menu here starts with the type's own
                        // editing items.
                        if (ve.ID.Type.ToString().Equals(Constants.objectTypeMap))
                        {
                            // Without edit rights, a map in Setup gets the same menu as in live
                            // mode.
                            if (_mapUserControl != null && _mapUserControl.EditAllowed)
                            {
                                // Map - Setup
                                resultContextMenu = CreateMapSetup(resultContextMenu, control);
                                resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                                resultContextMenu.Items.Add(new Separator());
                                // All six tool toggles are offered on the map background in Setup.
                                resultContextMenu = AddToolToggles(resultContextMenu, true, true, true, true, true, true, control);
                            }
                            else
                            {
                                // Without edit rights the map falls back to the live layout.
                                resultContextMenu = CreateMapTextLive(resultContextMenu, control);
                            }
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeCamera))
                        {
                            // Camera - Setup
                            resultContextMenu = CreateCameraSetup(resultContextMenu, control);
                            // A separator sets the delete item apart from the alarm section that
                            // follows.
                            resultContextMenu.Items.Add(new Separator());
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            // Plain cameras in Setup get all four toggles: live preview, name,
                            // view zones and status details.
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, true, true, true, true);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypePTZCamera))
                        {
                            // PTZ Camera - Setup
                            resultContextMenu = CreatePTZCameraSetup(resultContextMenu, control);
                            // Same separator layout as plain cameras.
                            resultContextMenu.Items.Add(new Separator());
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            // PTZ cameras in Setup get every toggle except view zones.
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, true, true, false, true);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypePTZPreset))
                        {
                            // PTZ Preset - Setup
                            resultContextMenu = CreatePTZPresetSetup(resultContextMenu, ve, control);
                            // PTZ presets in Setup get no alarm section.
                            resultContextMenu.Items.Add(new Separator());
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeHotzone))
                        {
                            // HotZone - Setup
                            resultContextMenu = CreateHotZoneSetup(resultContextMenu, ve, control);
                            // Hotzones in Setup have no separator between their items and the
                            // default section.
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeText))
                        {
                            // Text - Setup
                            resultContextMenu = CreateTextSetup(resultContextMenu, control);
                            // Text elements get edit and delete items, then the default section.
                            // There is no alarm section.
                            resultContextMenu.Items.Add(new Separator());
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeSpeaker))
                        {
                            // Speaker - Setup
                            resultContextMenu = CreateSpeakerSetup(resultContextMenu, control);
                            // For speakers the alarm section follows the delete item directly,
                            // without a separator.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            // Speakers, microphones, events, outputs and interconnected hardware
                            // in Setup offer only the name toggle.
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, false, true, false, false);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeMicrophone))
                        {
                            // Microphone - Setup
                            resultContextMenu = CreateMicrophoneSetup(resultContextMenu, control);
                            // Same layout as speakers.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, false, true, false, false);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeEvent))
                        {
                            // Event - Setup
                            resultContextMenu = CreateEventSetup(resultContextMenu, control);
                            // The delete item and the icon submenu come before the alarm section.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, false, true, false, false);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeOutput))
                        {
                            // Output - Setup
                            resultContextMenu = CreateOutputSetup(resultContextMenu, control);
                            // Same layout as events.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, false, true, false, false);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeServer))
                        {
                            // Recording Server - Setup
                            resultContextMenu = CreateServerSetup(resultContextMenu, control);
                            // Recording servers in Setup get a delete item before the alarm
                            // section.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            // Servers in Setup offer the name and status details toggles.
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, false, true, false, true);
                        }
                        else if (ve.ID.Type.ToString().Equals(Constants.objectTypeInterconnectedHardware))
                        {
                            // Interconnected Hardware - Setup
                            resultContextMenu = CreateInterconnectedHardwareSetup(resultContextMenu, control);
                            // Same layout as speakers.
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, false, true, false, false);
                        }
                        else
                        {
                            // PlugIn - Setup
                            resultContextMenu = AddAlarmContextMenu(resultContextMenu, control, serverInfo);
                            // As in the live branch, unknown non-plug-in types get only the
                            // generic sections.
                            if (_mapUserControl.IsPlugIn(ve.ID.Type))
                            {
                                resultContextMenu = CreatePlugin(resultContextMenu, _mapUserControl.GetPlugInItem(ve.ID.ID), control);
                            }
                            resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                            resultContextMenu.Items.Add(new Separator());
                            // Plug-in elements in Setup offer the name and status details toggles.
                            resultContextMenu = AddObjectToggles(resultContextMenu, ve, false, true, false, true);
                        }
                    }
                }
            }
            else
            {
                // Multi-select - Live/Setup
                resultContextMenu = CreateMultiSelect(resultContextMenu, control);
                // Reached only outside Setup with more than one control selected. The send-cameras
                // item comes first, then the default section.
                resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
            }

            // The same instance that was created at the top, after all the builders have added to
            // it.
            return resultContextMenu;
        }

        /// <summary>
        /// Menu for a camera's view zone shape. With more than one control selected it returns an
        /// empty menu. Live mode offers the default section and the overview toggle. Setup puts a
        /// delete item first.
        /// </summary>
        internal ContextMenu GetContextMenuViewZone(MapContentControl control)
        {
            ContextMenu resultContextMenu = new ContextMenu() { FlowDirection = RtlUtility.SelectedFlowDirection };

            //If no selection Contexts Menus are single Object only
            //If selection, Context Menu is for Multi-select
            if (_mapUserControl.CountOfControlsSelected() <= 1)
            {
                if (_workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup)
                {
                    // Outside Setup the view zone gets the same layout as a speaker in live mode.
                    resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                    resultContextMenu.Items.Add(new Separator());
                    resultContextMenu = AddToolToggles(resultContextMenu, false, true, false, false, false, false, control);
                }
                else
                {
                    // ViewZone - Setup
                    resultContextMenu = CreateViewZoneSetup(resultContextMenu, control);
                    // The separator sets the delete item apart from the default section.
                    resultContextMenu.Items.Add(new Separator());
                    resultContextMenu = AddContextMenuDefaultSection(resultContextMenu, control);
                }
            }

            return resultContextMenu;
        }

        #region Context Menus Setup

        /// <summary>
        /// All four map items share MapSetup_Click, which tells them apart only by header text, so
        /// the four resource strings must stay distinct.
        /// </summary>
        private ContextMenu CreateMapSetup(ContextMenu menu, MapContentControl control)
        {
            // A missing resource gives a null image, and the item is then created without an icon.
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapMap");
            CreateMenuItem(menu, MapResources.ContextMenu_MapSetup_ChangeMap, null, null, resIcon2, MapSetup_Click, false, true, control);
            resIcon2 = TryFindImageFromResources(control, "ImgRenameDefault");
            CreateMenuItem(menu, MapResources.ContextMenu_MapSetup_RenameMap, null, null, resIcon2, MapSetup_Click, false, true, control);
            resIcon2 = TryFindImageFromResources(control, "ImgMapMap");
            CreateMenuItem(menu, MapResources.ContextMenu_MapSetup_ChangeMapBackground, null, null, resIcon2, MapSetup_Click, false, true, control);
            resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_MapSetup_Delete, null, null, resIcon2, MapSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// Plain cameras and PTZ cameras use the same header and handler, so deleting either one
        /// goes through CameraSetup_Click.
        /// </summary>
        private ContextMenu CreateCameraSetup(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_CameraSetup_DeleteCamera, null, null, resIcon2, CameraSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// Identical to the plain camera delete item.
        /// </summary>
        private ContextMenu CreatePTZCameraSetup(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_CameraSetup_DeleteCamera, null, null, resIcon2, CameraSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// The header is the go-to text, then " - ", then the element name. PTZPresetSetup_Click
        /// therefore matches it with StartsWith instead of Equals.
        /// </summary>
        private ContextMenu CreatePTZPresetSetup(ContextMenu menu, VisualElement ve, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapPTZPreset");
            string id = MapResources.ContextMenu_PTZPresetSetup_GoToPreset + " - " + ve.Name;
            CreateMenuItem(menu, id, null, null, resIcon2, PTZPresetSetup_Click, false, true, control);
            resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_PresetSetup_Delete, null, null, resIcon2, PTZPresetSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// Show sub-map is enabled only when the hotzone already points to a map id. Select sub-map
        /// and delete are always enabled.
        /// </summary>
        private ContextMenu CreateHotZoneSetup(ContextMenu menu, VisualElement ve, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapMap");
            // RelationID holds the id of the map the hotzone leads to. Without it, the show item
            // is added but disabled.
            if (ve != null && ve.RelationID != null && ve.RelationID.ID != null)
            {
                CreateMenuItem(menu, MapResources.ContextMenu_HotzoneSetup_ShowSubMap, null, null, resIcon2, HotzoneSetup_Click, false, true, control);
            }
            else
            {
                CreateMenuItem(menu, MapResources.ContextMenu_HotzoneSetup_ShowSubMap, null, null, resIcon2, HotzoneSetup_Click, false, false, control);
            }
            // Select sub-map reuses the map icon that was loaded first.
            CreateMenuItem(menu, MapResources.ContextMenu_HotzoneSetup_SelectSubMap, null, null, resIcon2, HotzoneSetup_Click, false, true, control);
            resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_HotZoneSetup_Delete, null, null, resIcon2, HotzoneSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// Edit and delete share TextSetup_Click, which checks the header text to decide between
        /// them.
        /// </summary>
        private ContextMenu CreateTextSetup(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapText");
            CreateMenuItem(menu, MapResources.ContextMenu_TextSetup_Edit, null, null, resIcon2, TextSetup_Click, false, true, control);
            resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_TextSetup_Delete, null, null, resIcon2, TextSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// The only speaker-specific item in Setup. The rest of the menu comes from the shared
        /// sections.
        /// </summary>
        private ContextMenu CreateSpeakerSetup(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_SpeakerSetup_Delete, null, null, resIcon2, SpeakerSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// The only microphone-specific item in Setup.
        /// </summary>
        private ContextMenu CreateMicrophoneSetup(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_MicrophoneSetup_Delete, null, null, resIcon2, MicrophoneSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// The icon choices hang under the first item of the menu, which this method reads back
        /// through menu.Items[0]. GetContextMenu calls it on an empty menu, so that position holds
        /// the select-icon item.
        /// </summary>
        private ContextMenu CreateEventSetup(ContextMenu menu, MapContentControl control)
        {
            // No icon and no checkmark. The item only opens the submenu, and EventSetup_Click
            // finds no matching header for it.
            CreateMenuItem(menu, MapResources.ContextMenu_EventSetup_SelectIconType, null, null, null, EventSetup_Click, false, true, control);

            // The submenu icons come from fixed icon file names under the plugin's icon resource
            // path, not from WPF resources.
            Uri iconUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + "bulb.ico");
            MenuItem lampItem = CreateSubMenuItem(MapResources.ContextMenu_EventSetup_IconLamp, iconUri, EventSetupIcon_Click);
            iconUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + "Door_closed.ico");
            MenuItem doorItem = CreateSubMenuItem(MapResources.ContextMenu_EventSetup_IconDoor, iconUri, EventSetupIcon_Click);
            iconUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + "Gate.ico");
            MenuItem gateItem = CreateSubMenuItem(MapResources.ContextMenu_EventSetup_IconGate, iconUri, EventSetupIcon_Click);
            iconUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + "Switch.ico");
            MenuItem switchItem = CreateSubMenuItem(MapResources.ContextMenu_EventSetup_IconSwitch, iconUri, EventSetupIcon_Click);

            // Position 0 is the item added above, as long as the menu was empty on entry. If it is
            // not a MenuItem, the icon choices are left out and only the delete item follows.
            MenuItem iconTypeItem = menu.Items[0] as MenuItem;
            if (iconTypeItem != null)
            {
                iconTypeItem.Items.Add(lampItem);
                iconTypeItem.Items.Add(doorItem);
                iconTypeItem.Items.Add(gateItem);
                iconTypeItem.Items.Add(switchItem);
            }

            BitmapImage resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_EventSetup_Delete, null, null, resIcon2, EventSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// The same structure as CreateEventSetup, but with the output resource strings and
        /// handlers. It also relies on being called on an empty menu.
        /// </summary>
        private ContextMenu CreateOutputSetup(ContextMenu menu, MapContentControl control)
        {
            CreateMenuItem(menu, MapResources.ContextMenu_OuputSetup_SelectIconType, null, null, null, OutputSetup_Click, false, true, control);

            Uri iconUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + "bulb.ico");
            MenuItem lampItem = CreateSubMenuItem(MapResources.ContextMenu_OutputSetup_IconLamp, iconUri, OutputSetupIcon_Click);
            iconUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + "Door_closed.ico");
            MenuItem doorItem = CreateSubMenuItem(MapResources.ContextMenu_OutputSetup_IconDoor, iconUri, OutputSetupIcon_Click);
            iconUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + "Gate.ico");
            MenuItem gateItem = CreateSubMenuItem(MapResources.ContextMenu_OutputSetup_IconGate, iconUri, OutputSetupIcon_Click);
            iconUri = new Uri(Constants.ResourcePath + Constants.ResourceIcons + "Switch.ico");
            MenuItem switchItem = CreateSubMenuItem(MapResources.ContextMenu_OutputSetup_IconSwitch, iconUri, OutputSetupIcon_Click);

            // Position 0 is the select-icon item added above.
            MenuItem iconTypeItem = menu.Items[0] as MenuItem;
            if (iconTypeItem != null)
            {
                iconTypeItem.Items.Add(lampItem);
                iconTypeItem.Items.Add(doorItem);
                iconTypeItem.Items.Add(gateItem);
                iconTypeItem.Items.Add(switchItem);
            }

            BitmapImage resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_OutputSetup_Delete, null, null, resIcon2, OutputSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// Recording servers get only a delete item in Setup.
        /// </summary>
        private ContextMenu CreateServerSetup(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_ServerSetup_Delete, null, null, resIcon2, ServerSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// The only item specific to view zones. ViewZoneSetup_Click finds the camera through the
        /// Path shape the menu is placed on.
        /// </summary>
        private ContextMenu CreateViewZoneSetup(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_ViewZoneSetup_Delete, null, null, resIcon2, ViewZoneSetup_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// The only item specific to interconnected hardware in Setup.
        /// </summary>
        private ContextMenu CreateInterconnectedHardwareSetup(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_InterconnectedHardwareSetup_Delete, null, null, resIcon2, InterconnectedHardwareSetup_Click, false, true, control);
            return menu;
        }

        #endregion

        #region Context Menus Live

        /// <summary>
        /// Used for maps and text in live mode, and for maps in Setup without edit rights. It has
        /// no alarm section and no element items.
        /// </summary>
        private ContextMenu CreateMapTextLive(ContextMenu result, MapContentControl control)
        {
            result = AddContextMenuDefaultSection(result, control);
            result.Items.Add(new Separator());
            result = AddToolToggles(result, false, true, false, false, false, false, control);
            return result;
        }

        /// <summary>
        /// Adds the recording item at position 0, the matrix item at position 1 and the send-to
        /// item at position 2. The lookups by position are correct only when the menu was empty on
        /// entry.
        /// </summary>
        private ContextMenu CreateCameraLive(ContextMenu menu, MapContentControl control)
        {
            // Adds exactly one item in every case: the live recording item or a disabled
            // placeholder. The positions used below therefore hold either way.
            CreateManualRecordingMenuItem(menu, control);

            // Options for camera
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapMatrix");
            CreateMenuItem(menu, MapResources.ContextMenu_CameraLive_Matrix, null, null, resIcon2, CameraLive_Click, false, true, control);
            // Position 1 is the matrix item just created. Its submenu lists the matrix monitors.
            MenuItem matrixItem = menu.Items[1] as MenuItem;
            if (matrixItem != null)
            {
                // With no matrix monitors configured, the matrix item is disabled instead of
                // getting sub-items.
                CreateMatrixMonitors(matrixItem);
            }

            resIcon2 = TryFindImageFromResources(control, "ImgMapSendToWindow");
            CreateMenuItem(menu, MapResources.ContextMenu_CameraLive_Send, null, null, resIcon2, CameraLive_Click, false, true, control);
            // Position 2 is the send-to item just created.
            MenuItem menuItem = menu.Items[2] as MenuItem;
            if (menuItem != null)
            {
                // Sub-items for the main window, secondary screens, floating windows and a new
                // floating window. All are handled by SendCameraToViewLive_Click.
                CreateWindowSubItem(menuItem, SendCameraToViewLive_Click);
            }

            return menu;
        }

        /// <summary>
        /// Besides building the items, this stores the menu, the camera and the control in fields
        /// and subscribes to three PTZ session events. parentMenu_Closed removes the subscriptions
        /// and clears the camera and menu. Items: recording at 0, matrix at 1, preset submenu at 2,
        /// send-to at 3.
        /// </summary>
        private ContextMenu CreatePTZCameraLive(ContextMenu menu, MapContentControl control)
        {
            // Null when the element has no id. The later PTZ steps then skip every part that needs
            // a camera.
            activeCamera = GetActiveCamera(control);
            // RegisteredCameras on the content holder records cameras that are already registered
            // with the PTZ session controller, so each camera is registered once per holder and
            // not again on every right click.
            if (activeCamera != null && !_mapUserControl.ContentHolder.RegisteredCameras.Contains(activeCamera.DeviceId))
            {
                _controllerManager.PtzSessionController.RegisterCamera(activeCamera.DeviceId);
                _mapUserControl.ContentHolder.RegisteredCameras.Add(activeCamera.DeviceId);
            }

            // These handlers stay attached until parentMenu_Closed removes them, so session
            // changes arriving while the menu is open update it.
            _controllerManager.PtzSessionController.PtzSessionReservationStateChangedEvent += PtzSessionController_PtzSessionReservationStateChangedEvent;
            _controllerManager.PtzSessionController.PtzSessionTimeChangedEvent += PtzSessionController_PtzSessionTimeChangedEvent;
            _controllerManager.PtzSessionController.PtzSessionUserChangedEvent += PtzSessionController_PtzSessionUserChangedEvent;

            // Kept so UpdateIcon can reach the preset item and parentMenu_Closed can detach
            // itself.
            this.parentMenu = menu;
            // Closing this menu is the point where the session subscriptions and menu state are
            // released.
            parentMenu.Closed += parentMenu_Closed; ;

            // Kept as the lookup root for icon resources in UpdateIcon and as the control used to
            // rebuild the presets when the submenu opens.
            this.mapControl = control;

            // Options for PTZ camera
            CreateManualRecordingMenuItem(parentMenu, control);
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapMatrix");
            CreateMenuItem(parentMenu, MapResources.ContextMenu_PTZCameraLive_Matrix, null, null, resIcon2, CameraLive_Click, false, true, control);
            MenuItem matrixItem = parentMenu.Items[1] as MenuItem;
            if (matrixItem != null)
            {
                CreateMatrixMonitors(matrixItem);
            }

            BitmapImage resIconPresetHome = TryFindImageFromResources(control, "ImgMapPTZPresetDefault");
            // Starts with the default preset icon. UpdateIcon then switches it to red or green
            // depending on who holds the session.
            CreateMenuItem(parentMenu, MapResources.ContextMenu_PTZCameraLive_Preset, null, null, resIconPresetHome, CameraLive_Click, false, true, control);

            // The session lookup needs the camera's device id, so it is skipped when no camera was
            // found.
            if (activeCamera != null)
            {
                PtzSessionControllerInfo sessionInfo =
                _controllerManager.PtzSessionController.GetPtzSessionInfo(activeCamera.DeviceId);
                // UpdateIcon is dispatched and sets the icon of the item at position 2, which
                // exists by this point.
                UpdateIcon(sessionInfo.SessionUserType);
            }

            // The item at position 2 becomes the parent of the preset, session and patrolling
            // entries. It is stored because CreatePresetMenu fills it through the field.
            var ptzPresetMenuItem = parentMenu.Items[2] as MenuItem;
            this._ptzPresetMenuItem = ptzPresetMenuItem;
            // Built once now so the submenu has entries. preset_SubmenuOpened rebuilds it on every
            // opening, so each opening shows the current session state.
            CreatePresetMenu(control);
            // Closing the submenu drops the info control and view model, and opening it builds new
            // ones.
            ptzPresetMenuItem.SubmenuClosed += preset_SubmenuClosed;
            ptzPresetMenuItem.SubmenuOpened += preset_SubmenuOpened;

            resIcon2 = TryFindImageFromResources(control, "ImgMapSendToWindow");
            CreateMenuItem(parentMenu, MapResources.ContextMenu_PTZCameraLive_Send, null, null, resIcon2, CameraLive_Click, false, true, control);
            // Position 3 is the send-to item, after recording, matrix and preset.
            MenuItem menuItem = parentMenu.Items[3] as MenuItem;
            if (menuItem != null)
            {
                CreateWindowSubItem(menuItem, SendCameraToViewLive_Click);
            }

            return parentMenu;
        }

        /// <summary>
        /// Rebuilds the entries of the preset submenu from scratch. Home and the camera presets are
        /// added directly. Session rows, patrolling profile items and pause items are first
        /// collected in three lists and then merged in this order: session rows, separator, presets
        /// and manage, separator, patrolling, separator, pause. The support flags of PtzMenuHelper
        /// decide which groups exist.
        /// </summary>
        private void CreatePresetMenu(MapContentControl control)
        {
            // A new info control and view model are made on every rebuild, replacing the previous
            // ones. The session event handlers update whichever view model is current.
            _ptzInfo = new PtzInfoControl();
            _ptzInfoViewModel = new PtzInfoViewModel();
            _ptzInfo.DataContext = _ptzInfoViewModel;

            List<MenuItem> sessionMenuItemList = new List<MenuItem>();
            List<MenuItem> patrollingItemList = new List<MenuItem>();
            List<MenuItem> pauseItemList = new List<MenuItem>();
            MenuItem managePatrollingMenu = null;

            if (_ptzPresetMenuItem != null)
            {
                // Clearing first keeps repeated openings from piling up duplicate entries.
                _ptzPresetMenuItem.Items.Clear();

                // PTZ entries are offered only for a PTZ-enabled camera that is not Ipix or a
                // panoramic lens camera. Any other camera, or no camera, leaves the preset item
                // disabled.
                if (activeCamera != null &&
                    activeCamera.PtzSettings.PtzEnabled &&
                    !activeCamera.IpixSettings.IpixEnabled &&
                    !activeCamera.PanoramicLensSettings.PanoramicLensEnabled)
                {
                    // The helper decides which features this camera and user support and creates
                    // several of the items.
                    PtzMenuHelper ptzMenuHelper = new PtzMenuHelper(_workroom,
                        activeCamera, null, null, string.Empty);

                    // Fetched once and passed to the pause and patrolling item builders below.
                    PtzSessionControllerInfo sessionInfo =
                        _controllerManager.PtzSessionController.GetPtzSessionInfo(activeCamera.DeviceId);

                    if (ptzMenuHelper.SessionInfoSupported)
                    {
                        // The info row is a disabled MenuItem whose header is the info control. It
                        // shows who controls the camera and the time left, but cannot be clicked.
                        ptzInfoMenuItem = new MenuItem();
                        ptzInfoMenuItem.Header = _ptzInfo;
                        ptzInfoMenuItem.IsEnabled = false;
                        // Takes the preset item's width so the info text lines up with the
                        // submenu.
                        ptzInfoMenuItem.Width = _ptzPresetMenuItem.Width;
                        ptzInfoMenuItem.Opacity = 1;
                        // Resource references, unlike fixed values, follow theme changes while the
                        // menu is open.
                        ptzInfoMenuItem.SetResourceReference(Control.BackgroundProperty, "ScBackground1");
                        ptzInfoMenuItem.SetResourceReference(Control.ForegroundProperty, "TextBrush");
                        // Shown only while the session is held or patrolling, as IsPtzInfoVisible
                        // decides.
                        ptzInfoMenuItem.Visibility = IsPtzInfoVisible();

                        _ptzInfo.Opacity = 1;
                        _ptzInfo.controlledByLabel.Padding = new Thickness(0, 5, 5, 5);
                        _ptzInfo.userLabel.Padding = new Thickness(0, 5, 5, 5);
                        _ptzInfo.TimeRemainingLabel.Padding = new Thickness(15, 5, 5, 0);
                        _ptzInfo.TimeRemainingLabel.Margin = new Thickness(0, 0, 0, 0);
                        _ptzInfo.controlledByLabel.SetResourceReference(Control.ForegroundProperty, "TextBrush");
                        _ptzInfo.userLabel.SetResourceReference(Control.ForegroundProperty, "TextBrush");
                        _ptzInfo.TimeRemainingLabel.SetResourceReference(Control.ForegroundProperty, "TextBrush");

                        // Keeps the row's visibility in step with the panel inside the info
                        // control. The handler is removed in preset_SubmenuClosed.
                        _ptzInfo.ptzInfopanel.IsVisibleChanged += ptzInfopanel_IsVisibleChanged;
                        sessionMenuItemList.Add(ptzInfoMenuItem);
                    }

                    if (ptzMenuHelper.PresetSupported)
                    {
                        MenuItem firstItem = CreateSubMenuItem(MapResources.ContextMenu_PTZCameraLive_PresetHome, null, PTZCameraLive_Click);
                        // A null Tag marks the Home entry. PTZCameraLive_Click sends a move-home
                        // command for any entry whose Tag is not a Preset.
                        firstItem.Tag = null;
                        _ptzPresetMenuItem.Items.Add(firstItem);
                    }

                    if (ptzMenuHelper.PresetSupported)
                    {
                        // Each preset entry carries its Preset as Tag, and the preset's name is
                        // what the move command uses.
                        foreach (Preset preset in activeCamera.PtzSettings.Presets)
                        {
                            MenuItem item = CreateSubMenuItem(preset.Name, null, PTZCameraLive_Click);
                            item.Tag = preset;
                            _ptzPresetMenuItem.Items.Add(item);
                        }
                    }

                    // The helper adds its release item to the session list, so it ends up at the
                    // top with the info row.
                    if (ptzMenuHelper.ReleasePtzSupported)
                    {
                        // Request to release the PTZ session
                        ptzMenuHelper.CreateReleasePTZMenuItem(sessionMenuItemList);
                    }

                    // The reserve item also goes into the session list.
                    if (ptzMenuHelper.ReservePtzSupported)
                    {
                        // Request to reserve the PTZ session
                        ptzMenuHelper.CreateReservePTZMenuItem(sessionMenuItemList);
                    }

                    // The pause item goes into its own list, which ends up at the bottom of the
                    // submenu.
                    if (ptzMenuHelper.PausePatrollingSupported)
                    {
                        // Request to pause the current patrolling scheme
                        ptzMenuHelper.CreatePausePatrollingMenuItem(sessionInfo, pauseItemList);
                    }

                    // The manage-presets entry goes straight into the submenu, after the presets.
                    if (ptzMenuHelper.ManagePresetSupported)
                    {
                        managePatrollingMenu = new MenuItem();
                        ptzMenuHelper.CreateManagePTZPresetsMenuItem(managePatrollingMenu);
                        _ptzPresetMenuItem.Items.Add(managePatrollingMenu);
                    }

                    // One item per patrolling profile, collected for the patrolling group.
                    if (ptzMenuHelper.PatrollingProfilesSupported)
                    {
                        //Create patrolling profile menu items
                        ptzMenuHelper.CreatePTZPatrollingProfiles(activeCamera, sessionInfo, patrollingItemList);
                    }

                    // The manage-profiles entry closes the patrolling group.
                    if (ptzMenuHelper.ManagePatrollingProfilesSupported)
                    {
                        ptzMenuHelper.CreateManagePTZProfilesMenuItem(patrollingItemList);
                    }


                    // Add all item to menu in the correct order
                    if (sessionMenuItemList.Count > 0 || patrollingItemList.Count > 0 || pauseItemList.Count > 0)
                    {
                        // The separator goes in at position 0 first, and the session rows are then
                        // inserted in front of it, so it ends up between them and the presets.
                        // Example: presets Home and A with session rows Info and Release give
                        // Info, Release, separator, Home, A.
                        if (_ptzPresetMenuItem.Items.Count > 0 && sessionMenuItemList.Count > 0)
                        {
                            _ptzPresetMenuItem.Items.Insert(0, new Separator());
                        }

                        // i advances with each insert so the session rows keep the order of their
                        // list.
                        int i = 0;
                        foreach (MenuItem sessionMenuItem in sessionMenuItemList)
                        {
                            _ptzPresetMenuItem.Items.Insert(i, sessionMenuItem);
                            i++;
                        }

                        // A separator before the patrolling group only when something already sits
                        // above it.
                        if (_ptzPresetMenuItem.Items.Count > 0 && patrollingItemList.Count > 0)
                        {
                            _ptzPresetMenuItem.Items.Add(new Separator());
                        }
                        foreach (MenuItem ptzItem in patrollingItemList)
                        {
                            _ptzPresetMenuItem.Items.Add(ptzItem);
                        }

                        // Adds one more separator after the patrolling group whenever there are
                        // patrolling or pause items, before the pause items are appended.
                        if (_ptzPresetMenuItem.Items.Count > 0)
                        {
                            if (patrollingItemList.Count > 0 || pauseItemList.Count > 0)
                            {
                                _ptzPresetMenuItem.Items.Add(new Separator());
                            }

                        }

                        foreach (MenuItem ptzItem in pauseItemList)
                        {
                            _ptzPresetMenuItem.Items.Add(ptzItem);
                        }
                    }
                    else
                    {
                        // None of the three groups has items. A helper built with the current
                        // ControlledBy text decides whether to add a placeholder entry.
                        if (_controllerManager != null && activeCamera != null)
                        {
                            PtzMenuHelper helper = new PtzMenuHelper(_workroom, activeCamera, null, null,
                                                                     _ptzInfoViewModel.ControlledBy);
                            if (helper.SessionInfoWhenNoMenuItems)
                            {
                                // Text for when there are no other items
                                MenuItem item = new MenuItem();
                                item.Icon = null;
                                // The placeholder is disabled and collapsed, so it takes up no
                                // space in the submenu.
                                item.IsEnabled = false;
                                item.Visibility = Visibility.Collapsed;
                                _ptzPresetMenuItem.Items.Add(item);
                            }
                        }
                    }

                    // The view model starts from the session info the helper received last. Later
                    // session events update it through SetInfo.
                    _ptzInfoViewModel.SetInfo(ptzMenuHelper.LastReceivedInfo);
                }
                else
                {
                    // The preset item stays visible but disabled and has no entries.
                    _ptzPresetMenuItem.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// A profile counts as active only when it is the manually started profile and the last
        /// session info shows patrolling or a user (this one or another). Any other session type returns false
        /// even for the matching profile.
        /// </summary>
        private bool IsPatrollingProfileActive(Guid patrollingProfileId, Guid deviceId, PtzSessionControllerInfo lastReceivedInfo)
        {
            // With no PTZ menu open there is no camera to compare with, so no profile counts as
            // active.
            if (activeCamera == null)
                return false;

            // The running profile id is read from the controller's current info, while the session
            // type comes from the lastReceivedInfo argument.
            PtzSessionControllerInfo sessionInfo =
                _controllerManager.PtzSessionController.GetPtzSessionInfo(activeCamera.DeviceId);

            // check if manual patrolling profile is active, note that ManualPatrollingProfileId does not correspond to a mouse press by the user (deprecated name)
            if (sessionInfo.ManualPatrollingProfileId != Guid.Empty)
            {
                // Guid.Empty means no manual profile is running. Otherwise only the profile with
                // that exact id can be active.
                if (sessionInfo.ManualPatrollingProfileId.Equals(patrollingProfileId))
                {
                    if (lastReceivedInfo.SessionUserType == PtzSessionUserType.Patrolling ||
                        lastReceivedInfo.SessionUserType == PtzSessionUserType.CurrentUser || lastReceivedInfo.SessionUserType == PtzSessionUserType.OtherUser)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Starts or stops a patrolling profile from an item whose Tag is a MenuItemTagInfo
        /// wrapping an IPatrollingProfile. Items with any other tag are ignored. Both commands are
        /// sent asynchronously with no callback.
        /// </summary>
        private void patrollingProfileMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (activeCamera == null)
                return;

            MenuItem item = sender as MenuItem;

            if (item != null)
            {
                MenuItemTagInfo itemTag = item.Tag as MenuItemTagInfo;
                if (itemTag != null)
                {
                    // The profile sits inside MenuItemTagInfo.Tag, not directly in the item's Tag.
                    IPatrollingProfile patrollingProfile = itemTag.Tag as IPatrollingProfile;
                    if (patrollingProfile != null)
                    {
                        // check if manual patrolling profile is active
                        PtzSessionControllerInfo sessionInfo =
                            _controllerManager.PtzSessionController.GetPtzSessionInfo(activeCamera.DeviceId);

                        if (sessionInfo.ManualPatrollingProfileId != Guid.Empty)
                        {
                            // Stops only when the running id matches and the item is checked. A
                            // matching but unchecked item, or a different profile, sends a start
                            // request instead, which also switches away from a profile that is
                            // already running.
                            if (sessionInfo.ManualPatrollingProfileId.Equals(patrollingProfile.Id) && item.IsChecked)
                            {
                                // This profile is currently running, stop manual patrolling profile
                                _controllerManager.ServerCommandController.AsyncStopManualPatrollingProfile(activeCamera.DeviceId,
                                    patrollingProfile.Id, null);
                            }
                            else
                            {
                                // Start manual patrolling profile, other profile is already running
                                _controllerManager.ServerCommandController.AsyncStartPatrollingProfile(activeCamera.DeviceId,
                                    patrollingProfile.Id, null);
                            }
                        }
                        else
                        {
                            // This profile is not running, start manual patrolling profile
                            _controllerManager.ServerCommandController.AsyncStartPatrollingProfile(activeCamera.DeviceId,
                                patrollingProfile.Id, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the manage-presets dialog modally, owned by the application's main window, for the
        /// camera of the open PTZ menu.
        /// </summary>
        private void ManagePTZPresetsMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (activeCamera == null)
                return;

            ManagePresetDialog presetDialog = new ManagePresetDialog();
            presetDialog.Owner = System.Windows.Application.Current.MainWindow;
            presetDialog.Init(_workroom, activeCamera.DeviceId);
            presetDialog.ShowDialog();
        }

        /// <summary>
        /// The same modal pattern as the presets dialog, for patrolling profiles.
        /// </summary>
        private void managePTZPatrollingMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (activeCamera == null)
                return;

            ManagePatrollingDialog patrollingDialog = new ManagePatrollingDialog();
            patrollingDialog.Owner = System.Windows.Application.Current.MainWindow;
            patrollingDialog.Init(_workroom, activeCamera.DeviceId);
            patrollingDialog.ShowDialog();
        }

        /// <summary>
        /// Visible for every session type other than Idle and Unknown, for example while a user
        /// holds the session or while patrolling. Collapsed when no PTZ menu is open.
        /// </summary>
        private Visibility IsPtzInfoVisible()
        {
            if (activeCamera == null)
                return Visibility.Collapsed;

            PtzSessionControllerInfo sessionInfo = _controllerManager.PtzSessionController.GetPtzSessionInfo(activeCamera.DeviceId);

            if (sessionInfo.SessionUserType != PtzSessionUserType.Idle &&
                sessionInfo.SessionUserType != PtzSessionUserType.Unknown)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Turns the clicked element's id string into a Guid and looks the camera up in the server
        /// configuration. Returns null when the Tag is not a VisualElement or has no id. Otherwise
        /// it returns what GetCamera returns.
        /// </summary>
        private Camera GetActiveCamera(MapContentControl control)
        {
            VisualElement ve = control.Tag as VisualElement;
            if (ve != null && ve.ID != null && ve.ID.ID != null)
            {
                Guid cameraid = Constants.ConvertStringToGuid(ve.ID.ID);
                return _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraid);
            }
            return null;
        }

        /// <summary>
        /// Undoes the setup done in CreatePTZCameraLive. It removes the three session handlers, its
        /// own Closed handler and the two preset submenu handlers, then clears activeCamera and
        /// parentMenu. The registered camera, _ptzPresetMenuItem and mapControl are not reset.
        /// </summary>
        private void parentMenu_Closed(object sender, RoutedEventArgs e)
        {
            _controllerManager.PtzSessionController.PtzSessionReservationStateChangedEvent -= PtzSessionController_PtzSessionReservationStateChangedEvent;
            _controllerManager.PtzSessionController.PtzSessionTimeChangedEvent -= PtzSessionController_PtzSessionTimeChangedEvent;
            _controllerManager.PtzSessionController.PtzSessionUserChangedEvent -= PtzSessionController_PtzSessionUserChangedEvent;

            // Detaching from the menu's Closed event means the closed menu no longer holds a
            // reference to this instance through the handler.
            parentMenu.Closed -= parentMenu_Closed;

            if (_ptzPresetMenuItem != null)
            {
                _ptzPresetMenuItem.SubmenuClosed -= preset_SubmenuClosed;
                _ptzPresetMenuItem.SubmenuOpened -= preset_SubmenuOpened;
            }

            // Once this is null, the PTZ click handlers return early and the session handlers skip
            // the view model update.
            activeCamera = null;
            // Once this is null, UpdateIcon finds no menu and changes nothing.
            parentMenu = null;

        }

        private void preset_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // Rebuilt on each opening so presets, session rows and patrolling state reflect the
            // moment of opening.
            CreatePresetMenu(this.mapControl);
        }

        private void ptzInfopanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The visibility is copied through the application dispatcher, so the menu row is
            // changed on the UI thread.
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new Action(() =>
            {
                ptzInfoMenuItem.Visibility = _ptzInfo.ptzInfopanel.Visibility;
            }));
        }


        /// <summary>
        /// Sends an asynchronous reserve request without a callback. The menu learns the outcome
        /// only through the session events.
        /// </summary>
        private void cameraReservePtzSessionItemTextItem_Click(object sender, RoutedEventArgs e)
        {
            if (activeCamera == null)
                return;

            _controllerManager.ServerCommandController.AsyncPtzReserveSession(activeCamera.DeviceId, null);
        }

        /// <summary>
        /// Sends an asynchronous release request without a callback.
        /// </summary>
        private void cameraReleasePtzSessionItemTextItem_Click(object sender, RoutedEventArgs e)
        {
            if (activeCamera == null)
                return;

            _controllerManager.ServerCommandController.AsyncPtzReleaseSession(activeCamera.DeviceId, null);
        }

        /// <summary>
        /// A checked pause item means patrolling is already paused, so clicking it releases the
        /// session. An unchecked item requests a pause.
        /// </summary>
        private void cameraPausePatrollingPtzSessionItemTextItem_Click(object sender, RoutedEventArgs e)
        {
            if (activeCamera == null)
                return;

            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                if (menuItem.IsChecked)
                {
                    // Currently paused, release the session
                    _controllerManager.ServerCommandController.AsyncPtzReleaseSession(activeCamera.DeviceId, null);
                }
                else
                {
                    // Request a pause
                    _controllerManager.ServerCommandController.AsyncPtzPausePatrollingSession(activeCamera.DeviceId, null);
                }
            }
        }

        /// <summary>
        /// Runs its work through the application dispatcher. The icon is updated for every event.
        /// The view model is updated only for the active camera. The info row is shown only when
        /// the event carries a user name.
        /// </summary>
        private void PtzSessionController_PtzSessionUserChangedEvent(object sender, VideoOS.UI.Common.WPF.Utils.EventArgs<PtzSessionControllerInfo> e)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new Action(() =>
            {
                PtzSessionControllerInfo sessionInfo = e.Value;
                // The icon follows the event's session type without checking which camera the
                // event is for.
                if (sessionInfo != null)
                {
                    UpdateIcon(sessionInfo.SessionUserType);
                }

                // Only events for the camera of the open menu reach the view model. With no open
                // menu, activeCamera is null and this is skipped.
                if (_ptzInfoViewModel != null &&
                    activeCamera != null && e.Value.CameraId == activeCamera.DeviceId)
                {
                    _ptzInfoViewModel.SetInfo(e.Value);
                }

                if (ptzInfoMenuItem != null)
                {
                    // An empty user name hides the info row and any name shows it, based on the
                    // event alone.
                    if (string.IsNullOrEmpty(e.Value.UserName))
                    {
                        ptzInfoMenuItem.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ptzInfoMenuItem.Visibility = Visibility.Visible;
                    }
                }

            }));
        }

        /// <summary>
        /// Refreshes the remaining-time text for the camera of the open menu only. Unlike the other
        /// two handlers, it does not switch to the dispatcher itself.
        /// </summary>
        private void PtzSessionController_PtzSessionTimeChangedEvent(object sender, VideoOS.UI.Common.WPF.Utils.EventArgs<PtzSessionControllerInfo> e)
        {
            if (_ptzInfoViewModel != null &&
                activeCamera != null && e.Value.CameraId == activeCamera.DeviceId)
            {
                _ptzInfoViewModel.SetInfo(e.Value);
            }
        }

        /// <summary>
        /// The icon is updated for every reservation change. UpdateIcon dispatches itself, while
        /// the view model call runs on the thread that raised the event.
        /// </summary>
        private void PtzSessionController_PtzSessionReservationStateChangedEvent(object sender, VideoOS.UI.Common.WPF.Utils.EventArgs<PtzSessionControllerInfo> e)
        {
            PtzSessionControllerInfo sessionInfo = e.Value;
            if (sessionInfo != null)
            {
                UpdateIcon(sessionInfo.SessionUserType);
            }

            if (_ptzInfoViewModel != null &&
                activeCamera != null && e.Value.CameraId == activeCamera.DeviceId)
            {
                _ptzInfoViewModel.SetInfo(e.Value);
            }
        }

        private void preset_SubmenuClosed(object sender, RoutedEventArgs e)
        {
            // The visibility handler is removed before the control is dropped, so the discarded
            // panel no longer calls back.
            if (_ptzInfo != null)
            {
                _ptzInfo.ptzInfopanel.IsVisibleChanged -= ptzInfopanel_IsVisibleChanged;
            }

            // Session events that arrive before the next opening skip the view model because it is
            // null.
            _ptzInfo = null;
            ptzInfoMenuItem = null;
            _ptzInfoViewModel = null;
        }

        /// <summary>
        /// Red shows that a user, this one or another, holds the session. Green shows
        /// patrolling. Anything else gets the default icon.
        /// </summary>
        private void UpdateIcon(PtzSessionUserType sessionUserType)
        {
            // Dispatched because the session handlers can run off the UI thread.
            System.Windows.Application.Current.Dispatcher.BeginInvokeOrCall(new Action(() =>
            {
                
                BitmapImage resIconPreset = null;

                switch (sessionUserType)
                {
                    case PtzSessionUserType.CurrentUser:
                    case PtzSessionUserType.OtherUser:
                        resIconPreset = TryFindImageFromResources(this.mapControl, "ImgMapPTZPresetRed");
                        break;
                    case PtzSessionUserType.Patrolling:
                        resIconPreset = TryFindImageFromResources(this.mapControl, "ImgMapPTZPresetGreen");
                        break;
                    default:
                        resIconPreset = TryFindImageFromResources(this.mapControl, "ImgMapPTZPresetDefault");
                        break;
                }

                // Position 2 is the preset item in the layout built by CreatePTZCameraLive. After
                // the menu closes, parentMenu is null and the icon is left unchanged.
                if (parentMenu != null && parentMenu.Items.Count > 2)
                {
                    MenuItem ptzPresetMenuItem = parentMenu.Items[2] as MenuItem;
                    if (ptzPresetMenuItem != null)
                    {
                        ptzPresetMenuItem.Icon = resIconPreset;
                    }
                }
            }));
        }

        /// <summary>
        /// The preset submenu parent of the last PTZ camera menu. It is not cleared when the menu
        /// closes.
        /// </summary>
        private MenuItem _ptzPresetMenuItem;
        /// <summary>
        /// View model behind _ptzInfo. It is null from the submenu closing until the next rebuild.
        /// </summary>
        private PtzInfoViewModel _ptzInfoViewModel;
        /// <summary>
        /// The control shown as the header of ptzInfoMenuItem.
        /// </summary>
        private PtzInfoControl _ptzInfo;
        /// <summary>
        /// The disabled row that holds _ptzInfo. It is created only when the helper reports session
        /// info support.
        /// </summary>
        private MenuItem ptzInfoMenuItem;

        /// <summary>
        /// Adds one item at the end of the menu. With a known camera that has a recorder, the item
        /// becomes _lastStartRecordingOnXpcoMenuItem and gets its text, state and icon from
        /// UpdateStartRecordingOnXpcoCameraMenuItem. Otherwise a disabled placeholder is added and
        /// the tracked field is not changed.
        /// </summary>
        private void CreateManualRecordingMenuItem(ContextMenu menu, MapContentControl control)
        {
            Camera mnrdcam = null;
            var vis = control.Tag as VisualElement;
            if (vis != null && vis.ID != null && vis.ID.ID != null)
            {
                // TryParse is used here, so a malformed id is logged and treated as no camera.
                if (Guid.TryParse(vis.ID.ID, out var camId))
                {
                    mnrdcam = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(camId);
                }
                else
                {
                    Constants.LogIncorrectGuid("A camera could not record for a period of time.", vis.ID.ID);
                }
            }

            //This extra MenuItem is added even if the camera is not found
            if (mnrdcam != null && mnrdcam.Recorder != null)
            {
                // Created with an empty header and disabled. The call below sets both.
                // CameraLive_Click acts only on the two headers that the update gives to an
                // enabled item.
                _lastStartRecordingOnXpcoMenuItem = CreateMenuItem(menu, string.Empty, null, null, null, new RoutedEventHandler(CameraLive_Click), false, false, control);

                // The item is stored first so ManualRecordingStatesChanged can update it later
                // while the menu is open.
                UpdateStartRecordingOnXpcoCameraMenuItem(_lastStartRecordingOnXpcoMenuItem, mnrdcam);
            }
            else
            {
                // No click handler and not enabled, so this placeholder only shows text and the
                // stop icon.
                CreateMenuItem(menu, MapResources.ContextMenu_CameraLive_StartRecordingXpcoStarting, null, null,
                    control.TryFindResource("ImgMapStopRecording") as BitmapImage, null, false, false, control);
            }
        }

        /// <summary>
        /// Maps the manager's manual recording state and the camera's access rights to a header, an
        /// enabled flag and an icon. Only Off with stop rights, and Unsupported or any other
        /// unlisted state with start rights, give a clickable item. Those two cases use the Stopped
        /// and Started headers that CameraLive_Click checks for.
        /// </summary>
        private void UpdateStartRecordingOnXpcoCameraMenuItem(MenuItem startRecordingOnXpcoMenuItem, Camera camera)
        {
            bool isEnabled;
            BitmapImage iconResource;
            string displayString;

            ManualRecordingState manualRecordingState = _controllerManager.ApplicationController.ManualRecordingManager.GetManualRecordingState(camera.DeviceId);
            switch (manualRecordingState.State)
            {
                // The state is not known yet, so the item shows the retrieving text and stays
                // disabled.
                case ManualRecordingStateValue.Unknown:
                    isEnabled = false;
                    iconResource = _mapUserControl.TryFindResource("ImgMapStopRecording") as BitmapImage;
                    displayString = MapResources.ContextMenu_CameraLive_StartRecordingXpcoRetrieving;
                    break;
                // On, and below it StopPending, are shown disabled with their own texts, so no
                // toggle can be sent while in these states.
                case ManualRecordingStateValue.On:
                    isEnabled = false;
                    iconResource = _mapUserControl.TryFindResource("ImgMapStartRecording") as BitmapImage;
                    displayString = MapResources.ContextMenu_CameraLive_StartRecordingXpcoStarting;
                    break;
                case ManualRecordingStateValue.StopPending:
                    isEnabled = false;
                    iconResource = _mapUserControl.TryFindResource("ImgMapStopRecording") as BitmapImage;
                    displayString = MapResources.ContextMenu_CameraLive_StartRecordingXpcoStopping;
                    break;
                case ManualRecordingStateValue.Off:
                    // In the Off state the item is enabled only if the user may stop recording.
                    // Otherwise the On text is shown, disabled.
                    if (camera.CameraAccess.StopRecording)
                    {
                        isEnabled = true;
                        displayString = MapResources.ContextMenu_CameraLive_StartRecordingXpcoStopped;
                    }
                    else
                    {
                        isEnabled = false;
                        displayString = MapResources.ContextMenu_CameraLive_StartRecordingXpcoOn;
                    }

                    iconResource = _mapUserControl.TryFindResource("ImgMapStartRecording") as BitmapImage;
                    break;
                case ManualRecordingStateValue.Unsupported:
                default:
                    // Unsupported and any unlisted state share this branch. The item is enabled
                    // only if the user may start recording.
                    if (camera.CameraAccess.StartRecording)
                    {
                        isEnabled = true;
                        displayString = MapResources.ContextMenu_CameraLive_StartRecordingXpcoStarted;
                    }
                    else
                    {
                        isEnabled = false;
                        displayString = MapResources.ContextMenu_CameraLive_StartRecordingXpcoOff;
                    }

                    iconResource = _mapUserControl.TryFindResource("ImgMapStopRecording") as BitmapImage;
                    break;
            }

            // The header set here is what CameraLive_Click compares against, so header and enabled
            // flag always come from the same case.
            startRecordingOnXpcoMenuItem.Header = displayString;
            startRecordingOnXpcoMenuItem.IsEnabled = isEnabled;
            // If the icon resource is missing, the item keeps whatever icon it already had.
            if (iconResource != null)
            {
                startRecordingOnXpcoMenuItem.Icon = new Image() { Width = 16, Height = 16 };
                ((Image)startRecordingOnXpcoMenuItem.Icon).Source = iconResource;
            }
        }

        /// <summary>
        /// The header is the go-to text plus the element name. PTZPresetLive_Click matches it by
        /// prefix.
        /// </summary>
        private ContextMenu CreatePTZPresetLive(ContextMenu menu, VisualElement ve, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapPTZPreset");
            string id = MapResources.ContextMenu_PTZPresetLive_GoToPreset + " - " + ve.Name;
            CreateMenuItem(menu, id, null, null, resIcon2, PTZPresetLive_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// Both items are enabled only in the Normal workspace state while showing live. In
        /// playback they appear disabled.
        /// </summary>
        private ContextMenu CreateMicrophoneLiveOrPlayback(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapMicrophone");
            bool isEnabled = _workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Normal && _workroom.WorkSpaceController.IsLive;

            CreateMenuItem(menu, MapResources.ContextMenu_MicrophoneLive_Listen, null, null, resIcon2, MicrophoneLive_Click, false, isEnabled, control);
            resIcon2 = TryFindImageFromResources(control, "ScTreeDelete");
            CreateMenuItem(menu, MapResources.ContextMenu_MicrophoneLive_Mute, null, null, resIcon2, MicrophoneLive_Click, false, isEnabled, control);
            return menu;
        }

        /// <summary>
        /// Events in live mode get a single activate item. EventLive_Click chooses the action at
        /// click time.
        /// </summary>
        private ContextMenu CreateEventLive(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapEvent");
            CreateMenuItem(menu, MapResources.ContextMenu_EventLive_Activate, null, null, resIcon2, EventLive_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// Uses the event icon for outputs as well.
        /// </summary>
        private ContextMenu CreateOutputLive(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapEvent");
            CreateMenuItem(menu, MapResources.ContextMenu_OutputLive_Activate, null, null, resIcon2, OutputLive_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// Show sub-map is always enabled here. MoveToSubMap does nothing if the hotzone has no
        /// target map.
        /// </summary>
        private ContextMenu CreateHotzoneLive(ContextMenu menu, MapContentControl control)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapMap");
            CreateMenuItem(menu, MapResources.ContextMenu_HotzoneLive_ShowSubMap, null, null, resIcon2, HotzoneLive_Click, false, true, control);
            return menu;
        }

        /// <summary>
        /// Each MapPlugInContextMenuItem becomes a MenuItem. CreatePlugInMenuItem builds nested
        /// submenus recursively.
        /// </summary>
        private ContextMenu CreatePlugin(ContextMenu menu, MapPlugInItem plugInItem, MapContentControl control)
        {
            if (plugInItem != null)
            {
                foreach (MapPlugInContextMenuItem item in plugInItem.ContextMenu)
                {
                    MenuItem newItem = CreatePlugInMenuItem(item, plugInItem.ItemType, plugInItem.ID, control);
                    menu.Items.Add(newItem);
                }
            }
            return menu;
        }

        /// <summary>
        /// The send item is enabled only when floating windows are allowed and every selected
        /// control is a camera or PTZ camera. Any other element, or a control without a
        /// VisualElement with an id, disables it. The window submenu is built only when the item is
        /// enabled.
        /// </summary>
        private ContextMenu CreateMultiSelect(ContextMenu menu, MapContentControl clickedControl)
        {
            BitmapImage resIcon2 = TryFindImageFromResources(clickedControl, "ImgMapSendToWindow");
            bool isEnabled = FloatingWindowsAllowed();
            if (isEnabled)
            {
                foreach (var control in _mapUserControl.SelectedControls)
                {
                    VisualElement mapElement = control.Tag as VisualElement;
                    if (mapElement != null && mapElement.ID != null)
                    {
                        // The type is compared as a Guid here, while GetContextMenu compares types
                        // as strings.
                        if (mapElement.ID.Type.Equals(Constants.ConvertStringToGuid(Constants.objectTypeCamera)))
                        {
                            continue;
                        }

                        if (mapElement.ID.Type.Equals(Constants.ConvertStringToGuid(Constants.objectTypePTZCamera)))
                        {
                            continue;
                        }
                    }

                    // Reached by the first selected control that is not a camera of either kind.
                    isEnabled = false;
                    break;
                }
            }

            CreateMenuItem(menu, MapResources.ContextMenu_MultiSelectLive_CamerasSend, null, null, resIcon2, MultiSelect_Click, false, isEnabled, clickedControl);
            if (isEnabled)
            {
                // Position 0 is the send item, since the multi-select menu starts empty.
                MenuItem menuItem = menu.Items[0] as MenuItem;
                if (menuItem != null)
                {
                    CreateWindowSubItem(menuItem, MultiSelect_Click);
                }
            }

            return menu;
        }

        /// <summary>
        /// Adds center, zoom in, zoom out and standard size, then a separator, then home, back and
        /// forward. The zoom items follow the view's zoom and pan permission, which is forced on in
        /// Setup. Center and zoom out are also disabled at the inner zoom limit. The navigation
        /// items copy the enabled state of the map's home, back and forward buttons.
        /// </summary>
        private ContextMenu AddContextMenuDefaultSection(ContextMenu menu, MapContentControl control)
        {
            bool zoomEnabled = _mapUserControl.MapViewItem.IsZoomPanAllowed;

            //Zoom always enabled in Rule Editor
            if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                // Setup ignores the view's zoom restriction.
                zoomEnabled = true;
            }

            Uri uri1 = new Uri(Constants.ResourcePath + Constants.ResourceIcons + "Map center.ico"); ;
            // The canvas position is taken when the menu is built and stored as the item's Tag.
            // Centering therefore uses the point that was right-clicked, not where the mouse is
            // when the item is clicked.
            Point p = Mouse.GetPosition(_mapUserControl._canvasMap);
            CreateTaggedMenuItem(menu, MapResources.ContextMenu_Common_CenterMapHere, uri1, DefaultSection_Click, false, (zoomEnabled && !_mapUserControl.IsInnerZoomLimitReached()), p, control);

            BitmapImage resIcon2 = TryFindImageFromResources(control, "ImgMapZoomIn");
            CreateMenuItem(menu, MapResources.ContextMenu_Common_ZoomIn, null, null, resIcon2, DefaultSection_Click, false, zoomEnabled, control);
            resIcon2 = TryFindImageFromResources(control, "ImgMapZoomOut");
            CreateMenuItem(menu, MapResources.ContextMenu_Common_ZoomOut, null, null, resIcon2, DefaultSection_Click, false, (zoomEnabled && !_mapUserControl.IsInnerZoomLimitReached()), control);
            CreateMenuItem(menu, MapResources.ContextMenu_Common_ZoomToStandardSize, null, null, null, DefaultSection_Click, false, zoomEnabled, control);

            menu.Items.Add(new Separator());
            resIcon2 = TryFindImageFromResources(control, "ImgMapHome");
            // Each navigation item is enabled exactly when the matching map button is.
            CreateMenuItem(menu, MapResources.ContextMenu_Common_Home, null, null, resIcon2, DefaultSection_Click, false, _mapUserControl._buttonHome.IsEnabled, control);
            resIcon2 = TryFindImageFromResources(control, "ImgMapBack");
            MenuItem backItem = CreateMenuItem(menu, MapResources.ContextMenu_Common_Back, null, null, resIcon2, DefaultSection_Click, false, _mapUserControl._buttonBack.IsEnabled, control);
            // The back and forward icons take the RTL flow direction so their arrows are mirrored
            // in right-to-left layouts.
            ApplyFlowDirectionTo(backItem.Icon, RtlUtility.SelectedFlowDirection);
            resIcon2 = TryFindImageFromResources(control, "ImgMapForward");
            MenuItem forwardItem = CreateMenuItem(menu, MapResources.ContextMenu_Common_Forward, null, null, resIcon2, DefaultSection_Click, false, _mapUserControl._buttonForward.IsEnabled, control);
            ApplyFlowDirectionTo(forwardItem.Icon, RtlUtility.SelectedFlowDirection);

            return menu;
        }

        /// <summary>
        /// Only Image icons are changed. An item without an icon, because of a missing resource,
        /// has a null Icon and is skipped.
        /// </summary>
        private void ApplyFlowDirectionTo(object image, FlowDirection flowDirection)
        {
            if (image is Image imageItem)
            {
                imageItem.FlowDirection = flowDirection;
            }
        }

        /// <summary>
        /// Each flag adds one toggle, in a fixed order. The check state shows whether that tool
        /// window is currently shown. All toggles share ToolToggles_Click, which flips the window
        /// named by the header.
        /// </summary>
        private ContextMenu AddToolToggles(ContextMenu menu, bool toolbox, bool mapOverview, bool elementSelector, bool fontSelection, bool colorSelection, bool statusSelection, MapContentControl control)
        {
            if (toolbox)
            {
                // The toggles pass no icon, so CreateMenuItem shows the checkmark image only when
                // the tool is currently shown.
                CreateMenuItem(menu, MapResources.ContextMenu_MapSetup_ShowToolBox, null, null, null, ToolToggles_Click, _mapUserControl.IsToolBoxShown(), true, control);
            }

            if (mapOverview)
            {
                CreateMenuItem(menu, MapResources.ContextMenu_MapSetup_ShowMapOverview, null, null, null, ToolToggles_Click, _mapUserControl.IsMapOverviewShown(), true, control);
            }

            if (elementSelector)
            {
                CreateMenuItem(menu, MapResources.ContextMenu_MapSetup_ShowElementSelector, null, null, null, ToolToggles_Click, _mapUserControl.IsObjectSelectorShown(), true, control);
            }

            if (fontSelection)
            {
                CreateMenuItem(menu, MapResources.ContextMenu_MapSetup_ShowFontTool, null, null, null, ToolToggles_Click, _mapUserControl.IsFontToolShown(), true, control);
            }

            if (colorSelection)
            {
                CreateMenuItem(menu, MapResources.ContextMenu_MapSetup_ShowColorTool, null, null, null, ToolToggles_Click, _mapUserControl.IsColorToolShown(), true, control);
            }

            if (statusSelection)
            {
                CreateMenuItem(menu, MapResources.ContextMenu_MapSetup_ShowStatusVisualizationTool, null, null, null, ToolToggles_Click, _mapUserControl.IsStatusVisualizationToolShown(), true, control);
            }

            return menu;
        }

        /// <summary>
        /// Live preview and status details need the element's control on the map. The name and view
        /// zone toggles are added even when that control is null. The checkmark image is looked up
        /// through that control, so a checked toggle then shows no checkmark.
        /// </summary>
        private ContextMenu AddObjectToggles(ContextMenu menu, VisualElement ve, bool livePreview, bool name, bool viewZone, bool statusDetails)
        {
            MapContentControl objectOnMap = _mapUserControl.GetObjectOnMap(ve);
            if (livePreview && objectOnMap != null)
            {
                // The checkmark reflects whether the floating preview is currently shown.
                CreateMenuItem(menu, MapResources.ContextMenu_CameraSetup_ShowLivePreview, null, null, null, ObjectToggles_Click, objectOnMap.FloatingPreviewController.PreviewShown, true, objectOnMap);
            }

            if (statusDetails && objectOnMap != null && objectOnMap.FloatingStatusDetailsController != null)
            {
                // Checked when the status details preview is shown, but enabled only when the map
                // view allows status details.
                CreateMenuItem(menu, MapResources.ContextMenu_CameraSetup_ShowStatusDetails, null, null, null, ObjectToggles_Click, objectOnMap.FloatingStatusDetailsController.PreviewShown, _mapUserControl.MapViewItem.ShowStatusDetails, objectOnMap);
            }

            if (name)
            {
                // Checked when a name element for this element id already exists on the map.
                bool isChecked = IsNameVisible(ve);
                CreateMenuItem(menu, MapResources.ContextMenu_Common_ShowName, null, null, null, ObjectToggles_Click, isChecked, true, objectOnMap);
            }

            if (viewZone)
            {
                bool isChecked = _mapUserControl.IsViewZoneVisible(ve);
                CreateMenuItem(menu, MapResources.ContextMenu_CameraSetup_ShowViewZones, null, null, null, ObjectToggles_Click, isChecked, true, objectOnMap);
            }

            return menu;
        }

        /// <summary>
        /// Adds show and acknowledge alarm items depending on read and write permissions. For event
        /// server version 3 and above it also adds the disable-alarms and suppress-status submenus.
        /// It always ends with a separator. Show and acknowledge are enabled only if some receiver
        /// answers the matching query message.
        /// </summary>
        private ContextMenu AddAlarmContextMenu(ContextMenu menu, MapContentControl control, IServerInfo serverInfo)
        {

            if (Shared.QuadaRo.AlarmPermissions.ReadPermissions(serverInfo))
            {
                BitmapImage resIconAck = TryFindImageFromResources(control, "ImgMapFilter");
                // The show query's message name carries the retriever id suffix. The acknowledge
                // query below uses a fixed name.
                CreateMenuItem(menu, MapResources.ContextMenu_Alarms_Show, null, null, resIconAck, AlarmContextMenu_Click, false, this.ShouldEnableAlarmMenuItem("Map.AlarmShowListen" + _alarmManagementMessageRetrieverId), control);
            }
            if (Shared.QuadaRo.AlarmPermissions.WritePermissions(serverInfo))
            {
                BitmapImage resIconAck = TryFindImageFromResources(control, "ImgMapCheckmark");
                CreateMenuItem(menu, MapResources.ContextMenu_Alarms_Acknowledge, null, null, resIconAck, AlarmContextMenu_Click, false, this.ShouldEnableAlarmMenuItem("Map.AlarmAcknowledgeListen"), control);
            }

            // The -1 defaults make the version test fail when there is no map control.
            int tempMajorVersion = -1, tempMinorVersion = -1;
            if (_mapUserControl != null)
            {
                tempMajorVersion = _mapUserControl.EvsMajorVersion;
                tempMinorVersion = _mapUserControl.EvsMinorVersion;
            }

            // Example: version 3.0 passes and 2.9 does not. The minor test only rejects the -1
            // default.
            if ((tempMajorVersion >= 3) && (tempMinorVersion >= 0))
            {
                if (Shared.QuadaRo.AlarmPermissions.DisablePermission(serverInfo))
                {

                    BitmapImage resIconDisable = TryFindImageFromResources(control, "ImgDisableAlarms16x16");
                    // Parent item without a click handler. Its two children carry the actions.
                    MenuItem disableTopContextMenu = CreateMenuItem(menu, MapResources.ContextMenu_Alarms_Disable, null, null, resIconDisable, null, false, true, control);
                    bool control_window_exists = false;
                    // Manage is enabled only when the element already has at least one disable
                    // entry in its DisableObjectState.
                    if (control != null && control.DisableObjectState != null)
                    {
                        var disableObjectState = control.DisableObjectState;
                        if (disableObjectState.Items != null && disableObjectState.Items.Length > 0)
                        {
                            control_window_exists = true;
                        }
                    }

                    // The Tag is the clicked control. BeginGetEventTypes reads it back to find the
                    // element.
                    var addDisableContextMenu = CreateTaggedMenuItem(null, MapResources.ContextMenu_Alarms_DisableAdd, null, DisableContextMenu_Click, false, true, control, control);
                    disableTopContextMenu.Items.Add(addDisableContextMenu);

                    var manageDisableContextMenu = CreateTaggedMenuItem(null, MapResources.ContextMenu_Alarms_DisableManage, null, DisableContextMenu_Click, false, control_window_exists, control, control);
                    disableTopContextMenu.Items.Add(manageDisableContextMenu);
                }
                // Status suppression needs no permission of its own, only the version test.
                BitmapImage resIconStatusSuppression = TryFindImageFromResources(control, "ImgSuppressStatus");
                MenuItem statusSuppressionMenu = CreateMenuItem(menu, MapResources.ContextMenu_Status_Suppress, null, null, resIconStatusSuppression, null, false, true, control);
                bool controlWindowExists = false;
                // As with disabling, manage is enabled only when the element already has
                // suppression entries.
                if (control != null && control.SuppressObjectState != null)
                {
                    var suppressObjectState = control.SuppressObjectState;
                    if (suppressObjectState.Items != null && suppressObjectState.Items.Length > 0)
                    {
                        controlWindowExists = true;
                    }
                }

                // Both suppression children are tagged with the control, which
                // SuppressContextMenu_Click reads back.
                var addStatusSuppressionMenu = CreateTaggedMenuItem(null, MapResources.ContextMenu_Status_SuppressAdd, null, SuppressContextMenu_Click, false, true, control, control);
                statusSuppressionMenu.Items.Add(addStatusSuppressionMenu);

                var manageStatusSuppressionMenu = CreateTaggedMenuItem(null, MapResources.ContextMenu_Status_SuppressManage, null, SuppressContextMenu_Click, false, controlWindowExists, control, control);
                statusSuppressionMenu.Items.Add(manageStatusSuppressionMenu);

            }

            // The separator is added even when no alarm item was added, which still sets the
            // default section apart.
            menu.Items.Add(new Separator());
            return menu;
        }

        private static MenuItem CreateTaggedMenuItem(ContextMenu contextMenu, string header, Uri iconUri, RoutedEventHandler clickHandler, bool checkmarkValue, bool isEnabled, object tag, MapContentControl control)
        {
            // Only an icon URI can be given through this helper. Passing a null ContextMenu
            // creates a detached item that the caller adds to a submenu.
            MenuItem menuItem = CreateMenuItem(contextMenu, header, iconUri, null, null, clickHandler, checkmarkValue, isEnabled, control);
            menuItem.Tag = tag;
            return menuItem;
        }

        /// <summary>
        /// Does contextMenu != null -> contextMenu.Items.Add(item)
        /// </summary>
        private static MenuItem CreateMenuItem(ContextMenu contextMenu, string header, Uri iconUri, Uri imageUri, ImageSource imageSource, RoutedEventHandler clickHandler, bool checkmarkValue, bool isEnabled, MapContentControl control)
        {
            // Creating the right click menu item
            MenuItem resultItem = new MenuItem();
            // The header doubles as the action key for most click handlers, which compare it with
            // resource strings.
            resultItem.Header = header;

            if (clickHandler != null)
            {
                // The collapse handler is attached before the given handler, so the menu is
                // collapsed before the action runs, including actions that open modal dialogs.
                resultItem.Click += new RoutedEventHandler(CollapseContextMenuOn_Click);
                resultItem.Click += clickHandler;
            }

            // Only one icon source is used, in this order: icon URI, image URI, image source,
            // checkmark. A checked item that also has an icon therefore shows the icon, not the
            // checkmark.
            if (iconUri != null)
            {
                ImageSource icon = Constants.LoadIcon(0, iconUri, false, "MAP: An icon could not be retrieved for context menu.");
                resultItem.Icon = new Image() { Width = 16, Height = 16 };
                ((Image)resultItem.Icon).Source = icon;
            }
            else if (imageUri != null)
            {
                ImageSource image = Constants.LoadBitmap(imageUri);
                resultItem.Icon = new Image() { Width = 16, Height = 16 };
                ((Image)resultItem.Icon).Source = image;
            }
            else if (imageSource != null)
            {
                resultItem.Icon = new Image() { Width = 16, Height = 16 };
                ((Image)resultItem.Icon).Source = imageSource;
            }
            else if (checkmarkValue)
            {
                // The checkmark image is looked up through the given control. A null control
                // leaves the Image empty.
                BitmapImage img = TryFindImageFromResources(control, "ImgMapCheckmark");
                Image item = new Image() { Width = 16, Height = 16 };
                item.Source = img;
                resultItem.Icon = item;
            }
            resultItem.IsEnabled = isEnabled;

            // A null ContextMenu leaves the item unattached.
            if (contextMenu != null)
            {
                contextMenu.Items.Add(resultItem);
            }

            return resultItem;
        }

        /// <summary>
        /// Recursive. Builds the item, its icon or checkmark, and a ContextMenuPlugInItemData tag
        /// that carries the plug-in type, the element id and the menu item id, then does the same
        /// for each sub-item. Every level uses PlugIn_Click.
        /// </summary>
        private MenuItem CreatePlugInMenuItem(MapPlugInContextMenuItem item, Guid typeID, string itemID, MapContentControl control)
        {
            MenuItem newItem = new MenuItem();
            newItem.Header = item.Text;
            newItem.Click += new RoutedEventHandler(CollapseContextMenuOn_Click);
            newItem.Click += new RoutedEventHandler(PlugIn_Click);

            if (item.Icon != null)
            {
                Image iconImage = new Image();
                // Icons are cached by the plug-in menu item id, so menus built later reuse the
                // cached image.
                iconImage.Source = Constants.GetCachedIcon(0, item.ContextMenuID, "MAP: An item in the Context Menu could not get an icon.", true);

                // If the icon is not cached, cache it and retrieve it again
                if (iconImage.Source == null)
                {
                    // On a cache miss the item's own icon is cached and then read again, so later
                    // menus hit the cache.
                    Constants.CacheIcon(item.Icon, item.ContextMenuID, false, "MAP: Map Context Menu cache of icon failure - ");
                    iconImage.Source = Constants.GetCachedIcon(0, item.ContextMenuID, "MAP: An item in the Context Menu could not get an icon.", true);
                }

                int iconSize = 16;
                iconImage.Width = iconSize;
                iconImage.Height = iconSize;

                newItem.Icon = iconImage;
            }
            else if (item.IsCheckable)
            {
                // Checkable items always get an Image icon. Its source is the checkmark only when
                // checked, so unchecked items keep an empty 16x16 space.
                Image img = new Image() { Width = 16, Height = 16 };
                if (item.Checked)
                {
                    BitmapImage bitmapImage = TryFindImageFromResources(control, "ImgMapCheckmark");
                    img.Source = bitmapImage;
                }
                newItem.Icon = img;
            }

            // The element's ids travel with the item, because PlugIn_Click receives only the item.
            ContextMenuPlugInItemData data = new ContextMenuPlugInItemData();
            data.typeID = typeID;
            data.itemID = itemID;
            data.menuItemID = item.ContextMenuID;
            newItem.Tag = data;
            // The plug-in decides whether its item is enabled.
            newItem.IsEnabled = item.Enabled;

            foreach (MapPlugInContextMenuItem subItem in item.SubMenuItems)
            {
                MenuItem newMenuItem = CreatePlugInMenuItem(subItem, typeID, itemID, control);
                newItem.Items.Add(newMenuItem);
            }

            return newItem;
        }

        private MenuItem CreateSubMenuItem(string header, Uri iconUri, RoutedEventHandler clickHandler)
        {
            // Detached item with an optional 16x16 icon, the collapse handler and the given click
            // handler. The caller adds it to a parent.
            MenuItem newSubMenuItem = new MenuItem();

            newSubMenuItem.Header = header;
            if (iconUri != null)
            {
                ImageSource icon = Constants.LoadIcon(0, iconUri, false, "MAP: An icon could not be retrieved for context menu.");
                newSubMenuItem.Icon = new Image() { Width = 16, Height = 16 };
                ((Image)newSubMenuItem.Icon).Source = icon;
            }
            newSubMenuItem.Click += new RoutedEventHandler(CollapseContextMenuOn_Click);
            newSubMenuItem.Click += clickHandler;
            return newSubMenuItem;
        }

        /// <summary>
        /// Fills a send-to submenu in this order: the main window, each secondary screen, each
        /// floating window that shows a view, a separator and a new floating window entry. Each
        /// entry's Tag is a ContextMenuSendToWindowData that tells SendCamerasTo where to go. The
        /// screen, floating and new-window entries are enabled only when the floating window action
        /// is registered.
        /// </summary>
        private void CreateWindowSubItem(MenuItem menuItem, RoutedEventHandler clickHandler)
        {
            View mainView = _controllerManager.MultiWindowController.GetMainWindowDisplayedView();
            // The main window entry appears only while the main window shows a view, and it is
            // never disabled.
            if (mainView != null)
            {
                string headerSendToMain = MapResources.ContextMenu_CameraLive_SendMain;
                MenuItem subMenuItemSendMain = CreateSubMenuItem(headerSendToMain, null, clickHandler);
                // A fixed id marks the main window rather than a real window id.
                subMenuItemSendMain.Tag = new ContextMenuSendToWindowData() { windowID = Constants.ConvertStringToGuid(Constants.ContextMenuOpenMain) };
                menuItem.Items.Add(subMenuItemSendMain);
            }

            bool isEnabled = FloatingWindowsAllowed();

            foreach (var secondaryScreenInfo in _controllerManager.MultiWindowController.SecondaryScreens)
            {
                MenuItem subMenuItemSend = CreateSubMenuItem(secondaryScreenInfo.DisplayName, null, clickHandler);
                // A screen with an empty window id routes to a full-screen window on that screen.
                subMenuItemSend.Tag = new ContextMenuSendToWindowData() { screenInfo = secondaryScreenInfo, windowID = Guid.Empty };
                subMenuItemSend.IsEnabled = isEnabled;
                menuItem.Items.Add(subMenuItemSend);
            }

            foreach (var floatingWindowId in _controllerManager.MultiWindowController.GetFloatingWindowIds())
            {
                View floatingWindowView = _controllerManager.MultiWindowController.GetDisplayedView(floatingWindowId);
                // Floating windows that show no view are left out of the list.
                if (floatingWindowView != null)
                {
                    // The header joins the send-to-floating text with the view name and its
                    // shortcut.
                    string id = MapResources.ContextMenu_CameraLive_SendFloating + " - " +
                        Application.Common.Utilities.BuildDisplayNameWithShortcut(floatingWindowView.DisplayName, floatingWindowView.Shortcut);
                    MenuItem subMenuItemSendFloating = CreateSubMenuItem(id, null, clickHandler);
                    subMenuItemSendFloating.Tag = new ContextMenuSendToWindowData() { windowID = floatingWindowId, screenInfo = null };
                    subMenuItemSendFloating.IsEnabled = isEnabled;
                    menuItem.Items.Add(subMenuItemSendFloating);
                }
            }

            menuItem.Items.Add(new Separator());

            MenuItem subMenuItemNewWindow = CreateSubMenuItem(MapResources.ContextMenu_CameraLive_FloatingWindow,
                null, clickHandler);
            // A second fixed id marks the new floating window entry. SendCamerasTo compares
            // against it.
            subMenuItemNewWindow.Tag = new ContextMenuSendToWindowData() { windowID = Constants.ConvertStringToGuid(Constants.ContextMenuOpenFloating), screenInfo=null };
            subMenuItemNewWindow.IsEnabled = isEnabled;
            menuItem.Items.Add(subMenuItemNewWindow);
        }

        /// <summary>
        /// One entry per configured matrix monitor, each with the monitor as Tag for
        /// MatrixViewLive_Click. With none configured, the parent item is disabled instead.
        /// </summary>
        private void CreateMatrixMonitors(MenuItem matrixItem)
        {
            if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllMatrixMonitors.Count > 0)
            {
                foreach (MatrixMonitor matrixMonitor in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllMatrixMonitors)
                {
                    // The monitor name is put into a localized format string using the current
                    // culture.
                    MenuItem subMenuItem = CreateSubMenuItem(
                        string.Format(CultureInfo.CurrentCulture, MapResources.ContextMenu_CameraLive_MatrixSendToView, matrixMonitor.Name),
                        null,
                        MatrixViewLive_Click);
                    subMenuItem.Tag = matrixMonitor;

                    if (matrixItem != null)
                    {
                        matrixItem.Items.Add(subMenuItem);
                    }
                }
            }
            else
            {
                if (matrixItem != null)
                {
                    matrixItem.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Returns null for a null control, a blank name, or a resource that is missing or is not a
        /// BitmapImage. Callers then create items without an icon.
        /// </summary>
        private static BitmapImage TryFindImageFromResources(MapContentControl controlToFindImageFrom, string imageName)
        {
            if (controlToFindImageFrom != null && !string.IsNullOrWhiteSpace(imageName))
            {
                return controlToFindImageFrom.TryFindResource(imageName) as BitmapImage;
            }
            return null;
        }

        /// <summary>
        /// True when the action manager has the action for opening floating windows registered. It
        /// enables every send target except the main window.
        /// </summary>
        private static bool FloatingWindowsAllowed()
        {
            IActionPlugin action = ActionsManager.GetAction(typeof(MultiWindowOpenFloatingWindowAction));
            return action != null;
        }

        #endregion

        #region Handle Context Menus events

        /// <summary>
        /// Acts on the header text. The first chain handles centering and zoom, and the second
        /// handles home, back and forward. Both chains are checked, but each header matches at most
        /// one.
        /// </summary>
        private void DefaultSection_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                // Most click handlers here set these two map flags before acting, even when the
                // header then matches no action.
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_Common_CenterMapHere))
                {
                    MenuItem item = sender as MenuItem;
                    // The Tag holds the canvas point captured when the menu was built.
                    if (item != null && item.Tag is Point)
                    {
                        Point p = (Point)item.Tag;
                        _mapUserControl.CenterOnMouseClick(p);
                    }
                }
                else if (menuText.Equals(MapResources.ContextMenu_Common_ZoomIn))
                {
                    // Zoom centres on the current mouse position over the map control. Zoom out
                    // passes the same factor negated.
                    Point mousePosition = Mouse.GetPosition(_mapUserControl);
                    _mapUserControl.ZoomOnMap(mousePosition, Constants.ContextMenuZoomFactor);
                }
                else if (menuText.Equals(MapResources.ContextMenu_Common_ZoomOut))
                {
                    Point mousePosition = Mouse.GetPosition(_mapUserControl);
                    _mapUserControl.ZoomOnMap(mousePosition, -Constants.ContextMenuZoomFactor);
                }
                else if (menuText.Equals(MapResources.ContextMenu_Common_ZoomToStandardSize))
                {
                    _mapUserControl.ResetZoomLevels();
                }

                if (menuText.Equals(MapResources.ContextMenu_Common_Home))
                {
                    // The map's own button handlers are reused with a fresh RoutedEventArgs, so
                    // the menu item behaves exactly like the buttons.
                    RoutedEventArgs evt = new RoutedEventArgs();
                    _mapUserControl.buttonHome_Click(this, evt);
                }
                else if (menuText.Equals(MapResources.ContextMenu_Common_Back))
                {
                    RoutedEventArgs evt = new RoutedEventArgs();
                    _mapUserControl.ButtonBack_Click(this, evt);
                }
                else if (menuText.Equals(MapResources.ContextMenu_Common_Forward))
                {
                    RoutedEventArgs evt = new RoutedEventArgs();
                    _mapUserControl.ButtonForward_Click(this, evt);
                }
            }
        }
        
        /// <summary>
        /// Shows or acknowledges alarms for the element behind the clicked item, depending on the
        /// header text.
        /// </summary>
        private void AlarmContextMenu_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_Alarms_Show))
                {
                    ShowAlarms(sender);
                }
                else if (menuText.Equals(MapResources.ContextMenu_Alarms_Acknowledge))
                {
                    AcknowledgeAlarms(sender);
                }
            }
        }

        /// <summary>
        /// Add and manage both start the same asynchronous event type request. manageWin selects
        /// which callback handles the reply.
        /// </summary>
        private void DisableContextMenu_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                // The item's Tag holds the clicked control, set when the alarm section was built.
                MenuItem menuItem = sender as MenuItem;

                if (menuText.Equals(MapResources.ContextMenu_Alarms_DisableAdd))
                {
                    BeginGetEventTypes(menuItem, false);
                }
                else if (menuText.Equals(MapResources.ContextMenu_Alarms_DisableManage))
                {
                    BeginGetEventTypes(menuItem, true);
                }
            }
        }

        /// <summary>
        /// Prepares a DisableAlarmListItem for the element, with a new id, the current UTC time and
        /// empty event type lists. It then subscribes the reply handler and sends a get-event-types
        /// request under a fresh request id. The item is stored in _waitingItems under that id. For
        /// manage, the element's DisableObjectState and control are stored too. Without an event
        /// server connection nothing is sent.
        /// </summary>
        private void BeginGetEventTypes(MenuItem menuItem, bool manageWin)
        {
            if (menuItem != null)
            {
                MapContentControl control = menuItem.Tag as MapContentControl;
                if (control != null)
                {
                    VisualElement ve = control.Tag as VisualElement;
                    if (ve != null && ve.ID != null)
                    {
                        DisableAlarmListItem disableAlarmListItem = new DisableAlarmListItem();
                        disableAlarmListItem.SourceId = Constants.ConvertStringToGuid(ve.ID.ID);
                        disableAlarmListItem.SourceName = ve.Name;
                        // Starts with empty selected and available lists. The reply fills both in.
                        disableAlarmListItem.SetEventTypes(new Collection<string>(), new Collection<string>());
                        disableAlarmListItem.DisableAlarmItemId = Guid.NewGuid();
                        disableAlarmListItem.Time = DateTime.UtcNow;

                        //Note! Should be able to handle no event server (use some defined local setting even)
                        if (_mapUserControl.EvsCommunication != null)
                        {
                            if (manageWin)
                            {
                                // Subscribed per request. The reply handler removes it once it
                                // finds a stored request.
                                _mapUserControl.EvsCommunication.GetEventTypesForUserEvent += EVS_GetEventTypesForManageDisable;
                            }
                            else
                            {
                                _mapUserControl.EvsCommunication.GetEventTypesForUserEvent += EVS_GetEventTypesForUserEvent;
                            }

                            // Event type texts are requested in the UI language, with en-US when
                            // no language is selected.
                            string language = "en-US";
                            if (LanguageControl.SelectedLanguage != null)
                            {
                                language = LanguageControl.SelectedLanguage.Name;
                            }
                            int requestID = _mapUserControl.EvsCommunication.NextRequestId();
                            // Stored under the same id the request is sent with, so the reply
                            // handler can find the item by that id.
                            _waitingItems.Add(requestID, disableAlarmListItem);
                            _mapUserControl.EvsCommunication.BeginGetEventTypesForUser(requestID, disableAlarmListItem.SourceId, language);
                            if (manageWin)
                            {
                                // The stored state is the one current when the request is sent,
                                // not when the reply arrives.
                                _waitingDisableObjectStates.Add(requestID, control.DisableObjectState);
                                _waitingControls.Add(requestID, control);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pending disable requests, keyed by request id.
        /// </summary>
        private Dictionary<int, DisableAlarmListItem> _waitingItems = new Dictionary<int, DisableAlarmListItem>();

        /// <summary>
        /// Reply for the add path, run through the map control's dispatcher. It saves the event
        /// types in _savedEventTypes, preselects the only type when exactly one comes back, and
        /// shows the disable setup dialog modally. Replies whose id is not in _waitingItems are
        /// ignored.
        /// </summary>
        private void EVS_GetEventTypesForUserEvent(int requestId, EventType[] eventTypes)
        {
            _mapUserControl.Dispatcher.InvokeOrCall(DispatcherPriority.Normal, new Action(() =>
            {
                DisableAlarmListItem disableAlarmListItem;
                if (_waitingItems != null)
                {
                    if (_waitingItems.TryGetValue(requestId, out disableAlarmListItem))
                    {
                        //Note! Should be able to handle no event server (use some defined local setting even)
                        if (_mapUserControl.EvsCommunication != null)
                        {
                            // Unsubscribing here means later replies for other requests no longer
                            // reach this handler.
                            _mapUserControl.EvsCommunication.GetEventTypesForUserEvent -= EVS_GetEventTypesForUserEvent;
                            // The map's server guid is resolved against the configured items to
                            // the ServerId the dialog needs.
                            ServerId serverId = Constants.GetServerIdFromGuid(_mapUserControl.GuidMapServerID, VideoOS.Platform.Configuration.Instance.GetItems());

                            // Kept so DisableWindowCallbackHandler can turn the chosen messages
                            // back into EventType objects.
                            _savedEventTypes = eventTypes;

                            Collection<string> eventTypesMessages = ConvertToStringTypes(eventTypes);
                            // Example: one returned type gives a preselection of that single
                            // message. Zero or several types give an empty preselection. A null
                            // array counts as zero types.
                            Collection<string> preselectedEventTypes = ((eventTypes?.Length == 1) ? eventTypesMessages : new Collection<string>());

                            disableAlarmListItem.SetEventTypes(preselectedEventTypes, eventTypesMessages);
                            // The dialog reports its result through DisableWindowCallbackHandler
                            // and converts displayed times through
                            // WindowConvertTimeCallbackHandler.
                            DisableSetupWindow disableWin = new DisableSetupWindow(disableAlarmListItem, serverId, false, DisableWindowCallbackHandler, WindowConvertTimeCallbackHandler);
                            // Registered with the theme controller before it is shown so it takes
                            // the client's theme.
                            _controllerManager.ThemeController.AddWpfControl(disableWin, true);
                            disableWin.ShowDialog();
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Element disable states stored for manage requests, keyed by the same request id.
        /// </summary>
        private Dictionary<int, DisableObjectState> _waitingDisableObjectStates = new Dictionary<int, DisableObjectState>();
        /// <summary>
        /// Controls stored for manage requests, so the open manage window can be attached to them.
        /// </summary>
        private Dictionary<int, MapContentControl> _waitingControls = new Dictionary<int, MapContentControl>();

        /// <summary>
        /// Reply for the manage path, queued on the map control's dispatcher. When all three stored
        /// entries exist, it converts the element's disable entries into list items and shows the
        /// manage dialog modally. Each item gets its own selected types plus all returned types.
        /// Afterwards the entries for this id are removed from all three dictionaries, whether or
        /// not they matched.
        /// </summary>
        private void EVS_GetEventTypesForManageDisable(int requestId, EventType[] eventTypes)
        {
            DispatcherExtension.BeginInvoke(_mapUserControl.Dispatcher, DispatcherPriority.Normal, new Action(() =>
            {
                DisableAlarmListItem disableAlarmListItem;
                if (_waitingItems != null)
                {
                    if (_waitingItems.TryGetValue(requestId, out disableAlarmListItem))
                    {
                        if (_waitingDisableObjectStates != null)
                        {
                            DisableObjectState disableObjectState;
                            if (_waitingDisableObjectStates.TryGetValue(requestId, out disableObjectState))
                            {
                                if (_waitingControls != null)
                                {
                                    MapContentControl control;
                                    if (_waitingControls.TryGetValue(requestId, out control))
                                    {
                                        //Note! Should be able to handle no event server (use some defined local setting even)
                                        if (_mapUserControl.EvsCommunication != null)
                                        {
                                            // Unsubscribed only after all three lookups succeed.
                                            _mapUserControl.EvsCommunication.GetEventTypesForUserEvent -= EVS_GetEventTypesForManageDisable;
                                            ServerId serverId = Constants.GetServerIdFromGuid(_mapUserControl.GuidMapServerID, VideoOS.Platform.Configuration.Instance.GetItems());

                                            Collection<string> eventTypesMessages = ConvertToStringTypes(eventTypes);
                                            // Saved for DisableWindowCallbackHandler, as in the
                                            // add path.
                                            _savedEventTypes = eventTypes;

                                            DisableWindow disableManageWin = new DisableWindow(new DisableWindowCallback(DisableWindowCallbackHandler), new DisableWindowDeleteCallback(DisableWindowDeleteCallbackHandler), WindowConvertTimeCallbackHandler);
                                            if (disableObjectState != null &&
                                                disableObjectState.Items != null)
                                            {
                                                // One list item per stored disable entry, in the
                                                // same order, all tagged with the same resolved
                                                // server id.
                                                DisableAlarmListItem[] disables = new DisableAlarmListItem[disableObjectState.Items.Length];
                                                for (int i = 0; i < disables.Length; i++)
                                                {
                                                    StatusCommandToken.DisableAlarmItem disableAlarmItem = disableObjectState.Items[i];
                                                    DisableAlarmListItem disableAlarmListItemMange = new DisableAlarmListItem();
                                                    disableAlarmListItemMange.Comment = disableAlarmItem.Comment;
                                                    disableAlarmListItemMange.DisableAlarmItemId = disableAlarmItem.DisableAlarmItemId;
                                                    // The entry's own types become the selection, and
                                                    // the full reply list becomes the available choices.
                                                    disableAlarmListItemMange.SetEventTypes(ConvertToStringTypes(disableAlarmItem.EventTypes), eventTypesMessages);
                                                    disableAlarmListItemMange.SourceId = disableAlarmItem.SourceId;
                                                    disableAlarmListItemMange.SourceName = disableAlarmItem.SourceName;
                                                    disableAlarmListItemMange.Time = disableAlarmItem.Time;
                                                    disableAlarmListItemMange.ServerId = serverId;
                                                    disables[i] = disableAlarmListItemMange;
                                                }
                                                // The control keeps a reference to the open manage
                                                // window. This happens only when the state has
                                                // items.
                                                control.DisableManageWindow = disableManageWin;
                                                disableManageWin.Update(disables);
                                            }
                                            // Shown even when the element had no stored entries,
                                            // in which case the list is not filled.
                                            _controllerManager.ThemeController.AddWpfControl(disableManageWin, true);
                                            disableManageWin.ShowDialog();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Cleanup runs whenever _waitingItems exists, so an unmatched reply also
                    // clears its id.
                    _waitingItems.Remove(requestId);
                    _waitingDisableObjectStates.Remove(requestId);
                    _waitingControls.Remove(requestId);
                }
            }));
        }

        /// <summary>
        /// Converts the dialog's list item into a DisableAlarmItem and sends either an add or a
        /// modify request under a fresh id. Each preselected message is turned back into an
        /// EventType by matching its Message against _savedEventTypes. It always returns true to
        /// the dialog, without waiting for the server.
        /// </summary>
        private bool DisableWindowCallbackHandler(DisableAlarmListItem disableAlarmListItem, object serverId, bool isModifying)
        {
            //Note! Should be able to handle no event server (use some defined local setting even)
            if (_mapUserControl.EvsCommunication != null && disableAlarmListItem != null)
            {
                DisableAlarmItem disableAlarmItem = new DisableAlarmItem();
                disableAlarmItem.Comment = disableAlarmListItem.Comment;
                disableAlarmItem.DisableAlarmItemId = disableAlarmListItem.DisableAlarmItemId;
                if (disableAlarmListItem.PreselectedEventTypes != null)
                {
                    // The array has one slot per preselected message and keeps their order.
                    EventType[] eventTypes = new EventType[disableAlarmListItem.PreselectedEventTypes.Count];
                    for (int i = 0; i < eventTypes.Length; i++)
                    {
                        string preselectedEventType = disableAlarmListItem.PreselectedEventTypes[i];
                        foreach (EventType eventType in _savedEventTypes)
                        {
                            // The first saved type with an equal message wins.
                            if (preselectedEventType.Equals(eventType.Message))
                            {
                                eventTypes[i] = eventType;
                                break;
                            }
                        }
                    }
                    disableAlarmItem.EventTypes = eventTypes;
                }
                disableAlarmItem.SourceId = disableAlarmListItem.SourceId;
                disableAlarmItem.SourceName = disableAlarmListItem.SourceName;
                disableAlarmItem.Time = disableAlarmListItem.Time;

                // Each send gets a fresh request id. No reply handler is attached here.
                int requestId = _mapUserControl.EvsCommunication.NextRequestId();
                if (isModifying)
                {
                    // isModifying is decided by the dialog. An add sends a one-element array.
                    _mapUserControl.EvsCommunication.BeginModifyDisableAlarmItem(requestId, disableAlarmItem);
                }
                else
                {
                    _mapUserControl.EvsCommunication.BeginAddDisableAlarmItems(requestId, new DisableAlarmItem[]{disableAlarmItem});
                }
            }
            return true;
        }

        private bool DisableWindowDeleteCallbackHandler(Guid disableItemId, Guid sourceId, object serverId)
        {
            //Note! Should be able to handle no event server (use some defined local setting even)
            int requestId = _mapUserControl.EvsCommunication.NextRequestId();
            // Sends a delete request for one disable entry of one source and returns true without
            // waiting for the result.
            _mapUserControl.EvsCommunication.BeginDeleteDisableAlarmItem(requestId, sourceId, disableItemId);
            return true;
        }

        /// <summary>
        /// Converts a time into the time zone selected in the client, using the Kind of the
        /// DateTime as the source zone. Example: 12:00 UTC with a selected zone of UTC+2 becomes
        /// 14:00. Without a controller manager the time is returned unchanged.
        /// </summary>
        private DateTime WindowConvertTimeCallbackHandler(DateTime dateTime)
        {
            if (_controllerManager != null)
            {
                var selectedTimeZone = _controllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
                return TimeZoneInfo.ConvertTime(dateTime, selectedTimeZone);
            }
            return dateTime;
        }

        /// <summary>
        /// Add opens a setup dialog for a new suppression entry for the element, with a new id and
        /// the current UTC time. Manage converts the control's existing SuppressObjectState entries
        /// and opens the manage dialog. Unlike disabling alarms, no event server request is needed
        /// before the dialogs open.
        /// </summary>
        private void SuppressContextMenu_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                MenuItem item = sender as MenuItem;

                if (menuText.Equals(MapResources.ContextMenu_Status_SuppressAdd))
                {
                    if (item != null)
                    {
                        MapContentControl control = item.Tag as MapContentControl;
                        if (control != null)
                        {
                            VisualElement ve = control.Tag as VisualElement;
                            if (ve != null && ve.ID != null)
                            {
                                SuppressStatusListItem newSuppressStatusListItem = new SuppressStatusListItem();
                                newSuppressStatusListItem.SourceId = Constants.ConvertStringToGuid(ve.ID.ID);
                                newSuppressStatusListItem.SourceName = ve.Name;
                                newSuppressStatusListItem.SuppressStatusItemId = Guid.NewGuid();
                                newSuppressStatusListItem.Time = DateTime.UtcNow;
                                // The map server's ServerId is passed to the dialog along with the
                                // new entry.
                                ServerId serverId = Constants.GetServerIdFromGuid(_mapUserControl.GuidMapServerID, VideoOS.Platform.Configuration.Instance.GetItems());

                                SuppressStatusSetupWindow suppressStatusSetupWindow = new SuppressStatusSetupWindow(newSuppressStatusListItem, serverId, false, SuppressStatusWindowCallbackHandler, WindowConvertTimeCallbackHandler);
                                _controllerManager.ThemeController.AddWpfControl(suppressStatusSetupWindow, true);
                                suppressStatusSetupWindow.ShowDialog();
                            }
                        }
                    }
                }
                else if (menuText.Equals(MapResources.ContextMenu_Status_SuppressManage))
                {
                    if (item != null)
                    {
                        MapContentControl control = item.Tag as MapContentControl;
                        if (control != null)
                        {
                            VisualElement ve = control.Tag as VisualElement;
                            if (ve != null && ve.ID != null)
                            {
                                // The manage window gets the same add or modify callback as the
                                // setup dialog, plus a delete callback.
                                SuppressStatusWindow manageSuppressStatusWindow = new SuppressStatusWindow(new SuppressStatusWindowCallback(SuppressStatusWindowCallbackHandler), new SuppressStatusWindowDeleteCallback(SuppressStatusWindowDeleteCallbackHandler), WindowConvertTimeCallbackHandler);
                                // With no stored entries, the manage window opens without an
                                // Update call.
                                if (control.SuppressObjectState != null &&
                                    control.SuppressObjectState.Items != null)
                                {
                                    ServerId serverId = Constants.GetServerIdFromGuid(_mapUserControl.GuidMapServerID, VideoOS.Platform.Configuration.Instance.GetItems());
                                    // One list item per stored suppression entry, in the same
                                    // order.
                                    SuppressStatusListItem[] SuppressStatusItems = new SuppressStatusListItem[control.SuppressObjectState.Items.Length];
                                    for (int i = 0; i < SuppressStatusItems.Length; i++)
                                    {
                                        StatusCommandToken.SuppressStatusItem suppressStatusItem = control.SuppressObjectState.Items[i];
                                        SuppressStatusListItem SuppressStatuslistItem = new SuppressStatusListItem();
                                        SuppressStatuslistItem.Comment = suppressStatusItem.Comment;
                                        SuppressStatuslistItem.SourceId = suppressStatusItem.SourceId;
                                        SuppressStatuslistItem.SourceName = suppressStatusItem.SourceName;
                                        SuppressStatuslistItem.SuppressStatusItemId = suppressStatusItem.SuppressStatusItemId;
                                        SuppressStatuslistItem.Time = suppressStatusItem.Time;
                                        SuppressStatusItems[i] = SuppressStatuslistItem;
                                    }
                                    manageSuppressStatusWindow.Update(SuppressStatusItems, serverId);
                                }
                                // Unlike the disable manage window, this reference is set whether
                                // or not entries were stored.
                                control.SuppressManageWindow = manageSuppressStatusWindow;
                                _controllerManager.ThemeController.AddWpfControl(manageSuppressStatusWindow, true);
                                manageSuppressStatusWindow.ShowDialog();
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Copies the dialog's fields into a SuppressStatusItem and sends either an add or a modify
        /// request. It returns true to the dialog in every case, also when there is no event server
        /// connection.
        /// </summary>
        private bool SuppressStatusWindowCallbackHandler(SuppressStatusListItem suppressStatusListItem, object serverId, bool isModifying)
        {

            // Note! Should be able to handle no event server (use some defined local setting even)
            if (_mapUserControl.EvsCommunication != null)
            {
                SuppressStatusItem suppressStatusItem = new SuppressStatusItem();
                suppressStatusItem.Comment = suppressStatusListItem.Comment;
                suppressStatusItem.SourceId = suppressStatusListItem.SourceId;
                suppressStatusItem.SourceName = suppressStatusListItem.SourceName;
                suppressStatusItem.SuppressStatusItemId = suppressStatusListItem.SuppressStatusItemId;
                suppressStatusItem.Time = suppressStatusListItem.Time;

                int requestId = _mapUserControl.EvsCommunication.NextRequestId();
                if (isModifying)
                {
                    _mapUserControl.EvsCommunication.BeginModifySuppressStatusItem(requestId, suppressStatusItem);
                }
                else
                {
                    // Adds are sent as a one-element array.
                    _mapUserControl.EvsCommunication.BeginAddSuppressStatusItems(requestId, new SuppressStatusItem[] { suppressStatusItem });
                }
            }
            return true;
        }

        private bool SuppressStatusWindowDeleteCallbackHandler(Guid suppressStatusItemId, Guid sourceId, object serverId)
        {
            // Note! Should be able to handle no event server (use some defined local setting even)
            int requestId = _mapUserControl.EvsCommunication.NextRequestId();
            // Fire-and-forget delete of one suppression entry for one source.
            _mapUserControl.EvsCommunication.BeginDeleteSuppressStatusItem(requestId, sourceId, suppressStatusItemId);
            return true;
        }

        /// <summary>
        /// Returns the Message of each event type, in order. A null array gives an empty
        /// collection.
        /// </summary>
        private static Collection<string> ConvertToStringTypes(EventType[] eventTypes)
        {
            Collection<string> stringTypes = new Collection<string>();
            if (eventTypes != null)
            {
                foreach (EventType eventType in eventTypes)
                {
                    stringTypes.Add(eventType.Message);
                }
            }
            return stringTypes;
        }

        /// <summary>
        /// The same conversion for the status client's event type. It is internal so other classes
        /// can use it too.
        /// </summary>
        internal static Collection<string> ConvertToStringTypes(StatusCommandToken.EventType[] eventTypes)
        {
            Collection<string> stringTypes = new Collection<string>();
            if (eventTypes != null)
            {
                foreach (StatusCommandToken.EventType eventType in eventTypes)
                {
                    stringTypes.Add(eventType.Message);
                }
            }
            return stringTypes;
        }

        /// <summary>
        /// Flips the tool window named by the header, reading its current shown state first. The
        /// map delete header is also handled here and deletes the map.
        /// </summary>
        private void ToolToggles_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_MapSetup_Delete))
                {
                    DeleteMap(sender);
                }
                else if (menuText.Equals(MapResources.ContextMenu_MapSetup_ShowToolBox))
                {
                    // A shown toolbox is hidden, and a hidden one is shown.
                    bool didContain = _mapUserControl.IsToolBoxShown();
                    if (didContain)
                    {
                        _mapUserControl.HideToolBox();
                    }
                    else
                    {
                        _mapUserControl.ShowToolBox();
                    }
                }
                else if (menuText.Equals(MapResources.ContextMenu_MapSetup_ShowMapOverview))
                {
                    if (_mapUserControl.IsMapOverviewShown())
                    {
                        _mapUserControl.HideMapOverview();
                    }
                    else
                    {
                        _mapUserControl.ShowMapOverview();
                    }
                }
                else if (menuText.Equals(MapResources.ContextMenu_MapSetup_ShowElementSelector))
                {
                    bool didContain = _mapUserControl.IsObjectSelectorShown();
                    if (didContain)
                    {
                        _mapUserControl.HideObjectSelector();
                    }
                    else
                    {
                        _mapUserControl.ShowSelector();
                    }
                }
                else if (menuText.Equals(MapResources.ContextMenu_MapSetup_ShowFontTool))
                {
                    bool didContain = _mapUserControl.IsFontToolShown();
                    if (didContain)
                    {
                        _mapUserControl.HideFontTool();
                    }
                    else
                    {
                        _mapUserControl.ShowFontTool();
                    }
                }
                else if (menuText.Equals(MapResources.ContextMenu_MapSetup_ShowColorTool))
                {
                    bool didContain = _mapUserControl.IsColorToolShown();
                    if (didContain)
                    {
                        _mapUserControl.HideColorTool();
                    }
                    else
                    {
                        _mapUserControl.ShowColorTool();
                    }
                }
                else if (menuText.Equals(MapResources.ContextMenu_MapSetup_ShowStatusVisualizationTool))
                {
                    bool didContain = _mapUserControl.IsStatusVisualizationToolShown();
                    if (didContain)
                    {
                        _mapUserControl.HideStatusVisualizationTool();
                    }
                    else
                    {
                        _mapUserControl.ShowStatusVisualizationTool();
                    }
                }
            }
        }

        /// <summary>
        /// Routes each object toggle by header. Live preview and status details are only ever
        /// shown, while name and view zone are toggled.
        /// </summary>
        private void ObjectToggles_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_CameraSetup_ShowLivePreview))
                {
                    ShowLivePreview(sender);
                }
                else if (menuText.Equals(MapResources.ContextMenu_CameraSetup_ShowStatusDetails))
                {
                    ShowStatusDetails(sender);
                }
                else if (menuText.Equals(MapResources.ContextMenu_Common_ShowName))
                {
                    DisplayNameForObject(sender);
                }
                else if (menuText.Equals(MapResources.ContextMenu_CameraSetup_ShowViewZones))
                {
                    ViewZoneOnCamera(sender);
                }
            }
        }

        /// <summary>
        /// Change map sets MapChanging before opening map selection in HomeMap mode. Rename and
        /// background use their own MapChange modes, and delete removes the map.
        /// </summary>
        private void MapSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_MapSetup_ChangeMap))
                {
                    _mapUserControl.MapChanging = true;
                    _mapUserControl.MapSelection(MapChange.HomeMap);
                }
                else if (menuText.Equals(MapResources.ContextMenu_MapSetup_RenameMap))
                {
                    _mapUserControl.MapSelection(MapChange.Rename);
                }
                else if (menuText.Equals(MapResources.ContextMenu_MapSetup_ChangeMapBackground))
                {
                    _mapUserControl.MapSelection(MapChange.BackgroundImage);
                }
                else if (menuText.Equals(MapResources.ContextMenu_MapSetup_Delete))
                {
                    DeleteMap(sender);
                }
            }
        }

        /// <summary>
        /// Both plain and PTZ camera deletes arrive here and also remove the camera's related
        /// objects.
        /// </summary>
        private void CameraSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_CameraSetup_DeleteCamera))
                {
                    DeleteObjectAndRelatedObjects(sender);
                }
            }
        }

        /// <summary>
        /// Go-to is matched by prefix because the header includes the preset name. Delete removes
        /// the resize handles before removing the element.
        /// </summary>
        private void PTZPresetSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null && _mapUserControl != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.StartsWith(MapResources.ContextMenu_PTZPresetSetup_GoToPreset))
                {
                    GotoPTZPresetFromPresetRightClick(sender);
                }
                if (menuText.Equals(MapResources.ContextMenu_PresetSetup_Delete))
                {
                    _mapUserControl.RemoveResizeDotThumbControls(true);
                    DeleteObject(sender);
                }
            }
        }

        /// <summary>
        /// Show and select work with the hotzone's target map. Delete removes the resize handles
        /// first, as for presets.
        /// </summary>
        private void HotzoneSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null && _mapUserControl != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_HotzoneSetup_ShowSubMap))
                {
                    MoveToSubMap(sender);
                }
                else if (menuText.Equals(MapResources.ContextMenu_HotzoneSetup_SelectSubMap))
                {
                    SelectSubMap(sender);
                }
                else if (menuText.Equals(MapResources.ContextMenu_HotZoneSetup_Delete))
                {
                    _mapUserControl.RemoveResizeDotThumbControls(true);
                    DeleteObject(sender);
                }
            }
        }

        /// <summary>
        /// Edit selects the text control, clearing other selections if it was not already selected,
        /// raises it to the selected Z index and starts inline editing through the template's Mover
        /// thumb. Delete removes a free text with its related objects. For a text tied to another
        /// element through RelationID, it removes that element's name label.
        /// </summary>
        private void TextSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null && _mapUserControl != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_TextSetup_Edit))
                {
                    MapContentControl control = GetControl(sender);
                    if (control != null)
                    {
                        if (!_mapUserControl.IsControlSelected(control))
                        {
                            _mapUserControl.UndoSelections(false, false, Guid.Empty, false);
                        }

                        Selector.SetIsSelected(control, true);
                        // Set Z value to the value used by the map. This is needed when the element that is right clicked is not yet selected.
                        //This prevents a selected item from being 'hidden' by being below a non-selected item.
                        _mapUserControl.AddSelectedObject(control);
                        Panel.SetZIndex(control, _mapUserControl.SelectedControlZindex);

                        // Find the Thumb
                        MoveThumb thumb = control.Template.FindName("Mover", control) as MoveThumb;
                        // FindName returns null if the template has no part named Mover, and then
                        // no editing starts.
                        if (thumb != null)
                        {
                            thumb.textbox_Edit(control);
                        }
                    }
                }
                else if (menuText.Equals(MapResources.ContextMenu_TextSetup_Delete))
                {
                    VisualElement ve = GetVisualElement(sender);
                    if (ve != null)
                    {
                        // A text without RelationID is a free text element.
                        if (ve.RelationID == null)
                        {
                            DeleteObjectAndRelatedObjects(sender);
                        }
                        else
                        {
                            // A text with RelationID is a name label, so the name element for the
                            // related id is what gets removed.
                            VisualElement visualElement = _mapUserControl.IsNameOnMap(ve.RelationID);
                            if (visualElement != null)
                            {
                                _mapUserControl.DeleteObjectFromMap(visualElement);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Speakers are deleted together with their related objects.
        /// </summary>
        private void SpeakerSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_SpeakerSetup_Delete))
                {
                    DeleteObjectAndRelatedObjects(sender);
                }
            }
        }

        /// <summary>
        /// Microphones are deleted together with their related objects.
        /// </summary>
        private void MicrophoneSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_MicrophoneSetup_Delete))
                {
                    DeleteObjectAndRelatedObjects(sender);
                }
            }
        }

        /// <summary>
        /// The select-icon parent item also uses this handler but matches no header.
        /// </summary>
        private void EventSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_EventSetup_Delete))
                {
                    DeleteObjectAndRelatedObjects(sender);
                }
            }
        }

        /// <summary>
        /// The icon sub-items sit under the select-icon item, so GetVisualElement is given the
        /// sub-item's parent MenuItem. That item's parent is the ContextMenu placed on the element.
        /// The header picks the icon type.
        /// </summary>
        private void EventSetupIcon_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                MenuItem menuItem = sender as MenuItem;
                if (menuItem != null)
                {
                    VisualElement ve = GetVisualElement(menuItem.Parent);
                    if (menuText.Equals(MapResources.ContextMenu_EventSetup_IconDoor))
                    {
                        _mapUserControl.UpdateOutputOrEventIcon(Constants.OutputIconType.Door, ve);
                    }
                    else if (menuText.Equals(MapResources.ContextMenu_OutputSetup_IconGate))
                    {
                        _mapUserControl.UpdateOutputOrEventIcon(Constants.OutputIconType.Gate, ve);
                    }
                    else if (menuText.Equals(MapResources.ContextMenu_OutputSetup_IconLamp))
                    {
                        _mapUserControl.UpdateOutputOrEventIcon(Constants.OutputIconType.Lamp, ve);
                    }
                    else if (menuText.Equals(MapResources.ContextMenu_OutputSetup_IconSwitch))
                    {
                        _mapUserControl.UpdateOutputOrEventIcon(Constants.OutputIconType.Switch, ve);
                    }
                }
            }
        }

        /// <summary>
        /// Outputs are deleted together with their related objects.
        /// </summary>
        private void OutputSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_OutputSetup_Delete))
                {
                    DeleteObjectAndRelatedObjects(sender);
                }
            }
        }

        /// <summary>
        /// As for events, the element is found through the select-icon parent item.
        /// </summary>
        private void OutputSetupIcon_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                MenuItem menuItem = sender as MenuItem;
                if (menuItem != null)
                {
                    VisualElement ve = GetVisualElement(menuItem.Parent);
                    if (menuText.Equals(MapResources.ContextMenu_OutputSetup_IconDoor))
                    {
                        _mapUserControl.UpdateOutputOrEventIcon(Constants.OutputIconType.Door, ve);
                    }
                    else if (menuText.Equals(MapResources.ContextMenu_OutputSetup_IconGate))
                    {
                        _mapUserControl.UpdateOutputOrEventIcon(Constants.OutputIconType.Gate, ve);
                    }
                    else if (menuText.Equals(MapResources.ContextMenu_OutputSetup_IconLamp))
                    {
                        _mapUserControl.UpdateOutputOrEventIcon(Constants.OutputIconType.Lamp, ve);
                    }
                    else if (menuText.Equals(MapResources.ContextMenu_OutputSetup_IconSwitch))
                    {
                        _mapUserControl.UpdateOutputOrEventIcon(Constants.OutputIconType.Switch, ve);
                    }
                }
            }
        }

        /// <summary>
        /// Recording servers are deleted together with their related objects.
        /// </summary>
        private void ServerSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_ServerSetup_Delete))
                {
                    DeleteObjectAndRelatedObjects(sender);
                }
            }
        }

        /// <summary>
        /// The view zone menu is placed on a Path shape whose Tag holds the camera's
        /// MapContentControl. A missing link anywhere in that chain ends the handler without doing
        /// anything. UpdateCameraViewZone is also what the view zone toggle calls.
        /// </summary>
        private void ViewZoneSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_ViewZoneSetup_Delete))
                {
                    var mi = sender as MenuItem;
                    if (mi == null)
                        return;

                    var cm = mi.Parent as ContextMenu;
                    if (cm == null)
                        return;

                    var path = cm.PlacementTarget as Path;
                    if (path == null)
                        return;

                    var mcc = path.Tag as MapContentControl;
                    if (mcc == null)
                        return;

                    _mapUserControl.UpdateCameraViewZone(mcc);
                }
            }
        }

        /// <summary>
        /// Interconnected hardware is deleted together with its related objects.
        /// </summary>
        private void InterconnectedHardwareSetup_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_InterconnectedHardwareSetup_Delete))
                {
                    DeleteObjectAndRelatedObjects(sender);
                }
            }
        }

        /// <summary>
        /// The 5-minute header starts timed recording. The Stopped and Started headers, which only
        /// enabled recording items carry, toggle manual recording for the element's camera. The
        /// matrix, preset and send parent items share this handler but match no header.
        /// </summary>
        private void CameraLive_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_CameraLive_StartRecordingFor5Min))
                {
                    RecordFor5Minutes(sender);
                }
                else if (menuText.Equals(MapResources.ContextMenu_CameraLive_StartRecordingXpcoStopped) || menuText.Equals(MapResources.ContextMenu_CameraLive_StartRecordingXpcoStarted))
                {
                    VisualElement ve = GetVisualElement(sender);

                    if (ve != null)
                    {
                        // The element id is converted to the camera Guid the recording manager
                        // expects.
                        Guid camid = Constants.ConvertStringToGuid(ve.ID.ID);
                        _controllerManager.ApplicationController.ManualRecordingManager.ToggleManualRecording(camid, false);
                    }
                }
            }
        }

        /// <summary>
        /// Preset entries sit in the preset submenu, so the element is found through
        /// menuItem.Parent. A Preset tag moves to that preset by name, and the Home entry with its
        /// null tag moves home.
        /// </summary>
        private void PTZCameraLive_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                VisualElement ve = null;
                if (menuItem.Parent != null)
                {
                    ve = GetVisualElement(menuItem.Parent);
                }

                if (ve != null)
                {
                    Preset preset = menuItem.Tag as Preset;
                    if (preset != null)
                    {
                        GotoPTZPreset(ve.ID.ID, preset.Name);
                    }
                    else
                    {
                        GotoPTZPreset(ve.ID.ID, null);
                    }
                }
            }
        }

        /// <summary>
        /// Live mode has only the go-to item, matched by prefix because its header ends with the
        /// preset name.
        /// </summary>
        private void PTZPresetLive_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.StartsWith(MapResources.ContextMenu_PTZPresetLive_GoToPreset))
                {
                    GotoPTZPresetFromPresetRightClick(sender);
                }
            }
        }

        /// <summary>
        /// Listen replaces the active incoming microphones with this one and unmutes incoming
        /// audio. If the microphone is not found, audio is still unmuted with the previous
        /// selection. Mute removes only this microphone from the active list and leaves the mute
        /// flag unchanged.
        /// </summary>
        private void MicrophoneLive_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null && _mapUserControl != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_MicrophoneLive_Listen))
                {
                    MenuItem menuItem = sender as MenuItem;
                    if (menuItem != null)
                    {
                        VisualElement ve = GetVisualElement(menuItem);
                        if (ve != null && ve.ID != null && ve.ID.ID != null)
                        {
                            Guid id = Constants.ConvertStringToGuid(ve.ID.ID);
                            Microphone incomingMic = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(id);
                            if (incomingMic != null)
                            {
                                _controllerManager.AudioController.ActiveIncomingMicrophones = new List<Microphone>() { incomingMic };
                            }
                            _controllerManager.AudioController.IncomingMicrophonesMute = false;
                        }
                    }
                }
                else if (menuText.Equals(MapResources.ContextMenu_MicrophoneLive_Mute))
                {
                    MenuItem menuItem = sender as MenuItem;
                    if (menuItem != null)
                    {
                        VisualElement ve = GetVisualElement(menuItem);
                        if (ve != null && ve.ID != null && ve.ID.ID != null)
                        {
                            Guid id = Constants.ConvertStringToGuid(ve.ID.ID);
                            Microphone incomingMic = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMicrophone(id);
                            if (incomingMic != null)
                            {
                                // A copy is edited and assigned back through the property instead
                                // of changing the controller's list in place.
                                List<Microphone> micList = new List<Microphone>(_controllerManager.AudioController.ActiveIncomingMicrophones);
                                if (micList.Contains(incomingMic))
                                {
                                    micList.Remove(incomingMic);
                                    _controllerManager.AudioController.ActiveIncomingMicrophones = micList;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prefers the notifying activate-event action and falls back to the plain one. The element
        /// id string is the action argument. With neither action registered, only an error is
        /// logged.
        /// </summary>
        private void EventLive_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_EventLive_Activate))
                {
                    MenuItem menuItem = sender as MenuItem;
                    if (menuItem != null)
                    {
                        VisualElement ve = GetVisualElement(menuItem);
                        if (ve != null && ve.ID != null && ve.ID.ID != null)
                        {
                            IAction action = ActionsManager.GetAction(typeof(ActivateEventNotifyAction));
                            if (action == null)
                            {
                                action = ActionsManager.GetAction(typeof(ActivateEventAction));
                            }
                            if (action != null)
                            {
                                ActionsManager.Invoke(action.Id,  ve.ID.ID );
                            }
                            else
                            {
                                _logger.LogError("MAP: Could not activate event - ActivateEventNotifyAction and ActivateEventAction missing");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The same fallback pattern as events, with the output actions.
        /// </summary>
        private void OutputLive_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_OutputLive_Activate))
                {
                    MenuItem menuItem = sender as MenuItem;
                    if (menuItem != null)
                    {
                        VisualElement ve = GetVisualElement(menuItem);
                        if (ve != null && ve.ID != null && ve.ID.ID != null)
                        {
                            IAction action = ActionsManager.GetAction(typeof(ActivateOutputNotifyAction));
                            if (action == null)
                            {
                                action = ActionsManager.GetAction(typeof(ActivateOutputAction));
                            }
                            if (action != null)
                            {
                                ActionsManager.Invoke(action.Id, ve.ID.ID );
                            }
                            else
                            {
                                _logger.LogError("MAP: Could not activate output - ActivateOutputNotifyAction and ActivateOutputAction missing");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Live hotzones move to their sub-map through the same path as in Setup.
        /// </summary>
        private void HotzoneLive_Click(object sender, RoutedEventArgs e)
        {
            string menuText = GetHeader(sender);
            if (menuText != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                if (menuText.Equals(MapResources.ContextMenu_HotzoneLive_ShowSubMap))
                {
                    MoveToSubMap(sender);
                }
            }
        }

        /// <summary>
        /// A sub-item of the matrix item, so the element comes from the parent item. It sends the
        /// camera to the monitor stored in the Tag.
        /// </summary>
        private void MatrixViewLive_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                VisualElement ve = null;
                if (menuItem.Parent != null)
                {
                    ve = GetVisualElement(menuItem.Parent);
                }
                MatrixMonitor matrixMonitor = menuItem.Tag as MatrixMonitor;
                if (matrixMonitor != null && ve != null)
                {
                    Guid id = Constants.ConvertStringToGuid(ve.ID.ID);
                    _controllerManager.ServerCommandController.AsyncMatrixMonitorActivateCamera(matrixMonitor.MatrixMonitorId, id);
                }
            }
        }

        /// <summary>
        /// The element comes from the parent send-to item. The direct cast of the Tag and any
        /// failure while sending are both caught and logged.
        /// </summary>
        private void SendCameraToViewLive_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                VisualElement ve = GetVisualElement(menuItem.Parent);
                if (ve != null)
                {
                    Guid id = Constants.ConvertStringToGuid(ve.ID.ID);

                    try
                    {
                        var sendToData = (ContextMenuSendToWindowData)menuItem.Tag;
                        SendCamerasTo(new List<Guid>(new Guid[] { id }), sendToData);
                    }
                    catch (Exception exception)
                    {
                        _logger.LogError(exception, "Failed to send Camera to View: {ExceptionMessage}", exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Passes the stored plug-in type, element id and menu item id to the map control.
        /// Exceptions from the plug-in side are logged, not rethrown.
        /// </summary>
        private void PlugIn_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                try
                {
                    ContextMenuPlugInItemData tag = item.Tag as ContextMenuPlugInItemData;
                    if (tag != null)
                    {
                        _mapUserControl.AtivatePlugInMenuItem(tag.typeID, tag.itemID, tag.menuItemID);
                    }
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, "Failed to activate plug-in menu item action: {ExceptionMessage}", exception.Message);
                }
            }
        }

        /// <summary>
        /// Collects the Guids of every selected control's element. CreateMultiSelect has already
        /// allowed sub-items only when all of them are cameras.
        /// </summary>
        private void MultiSelect_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                _mapUserControl.ShouldCenterOnPoint = true;
                _mapUserControl.ShouldPerformPan = true;

                List<Guid> cameraIDs = new List<Guid>();

                foreach (var control in _mapUserControl.SelectedControls)
                {
                    VisualElement ve = control.Tag as VisualElement;
                    if (ve != null && ve.ID != null && ve.ID.ID != null)
                    {
                        cameraIDs.Add(Constants.ConvertStringToGuid(ve.ID.ID));
                    }
                }
                try
                {
                    var sendToData = (ContextMenuSendToWindowData)menuItem.Tag;
                    SendCamerasTo(cameraIDs, sendToData);
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, "Failed to send Cameras to View: {ExceptionMessage}", exception.Message);
                }
            }
        }

        /// <summary>
        /// Collapses the ContextMenu that directly contains the clicked item. For a sub-item the
        /// parent is a MenuItem, so nothing is collapsed here.
        /// </summary>
        private static void CollapseContextMenuOn_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                ContextMenu contextMenu = menuItem.Parent as ContextMenu;
                if (contextMenu != null)
                {
                    contextMenu.Visibility = Visibility.Collapsed;
                }
            }
        }

        #endregion

        #region Handle DRARIVEL Events

        /// <summary>
        /// Registers the message id with the environment manager if needed, then sends the message
        /// synchronously to no destination. Returns true when any receiver returned a non-null
        /// result. No results, or only nulls, give false.
        /// </summary>
        private bool ShouldEnableAlarmMenuItem(string message)
        {
            Message messageToPost = new Message(message);
            if (!EnvironmentManager.Instance.MessageIdList.Contains(messageToPost.MessageId))
            {
                EnvironmentManager.Instance.MessageIdList.Add(messageToPost.MessageId);
            }
            Collection<object> objs = EnvironmentManager.Instance.SendMessage(messageToPost, null, null);
            if (objs != null)
            {
                foreach (object obj in objs)
                {
                    if (obj != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds an FQID from the map server guid, the related element id or Guid.Empty, the
        /// element id and its type. It posts a show message carrying the element name, with the
        /// retriever id appended to the message name.
        /// </summary>
        private void ShowAlarms(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null && ve.ID != null && ve.ID.ID != null)
            {
                // Only the guid identifies the server here. The host fields are empty and the port
                // is 0.
                ServerId serverId = new ServerId("", "", 0, _mapUserControl.GuidMapServerID);

                Guid relationGuid = Guid.Empty;
                if (ve.RelationID != null && ve.RelationID.ID != null)
                {
                    // The related id, when present, becomes the FQID's parent id.
                    relationGuid = new Guid(ve.RelationID.ID);
                }

                FQID fqid = new FQID(serverId, relationGuid, new Guid(ve.ID.ID), FolderType.No, ve.ID.Type);
                Message message = new Message("Map.AlarmShow" + _alarmManagementMessageRetrieverId, ve.Name);

                if (!EnvironmentManager.Instance.MessageIdList.Contains(message.MessageId))
                {
                    EnvironmentManager.Instance.MessageIdList.Add(message.MessageId);
                }
                EnvironmentManager.Instance.PostMessage(message, fqid, null);
            }
        }

        /// <summary>
        /// Same FQID as ShowAlarms, but the message has a fixed name and no payload.
        /// </summary>
        private void AcknowledgeAlarms(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null && ve.ID != null && ve.ID.ID != null)
            {
                ServerId serverId = new ServerId("", "", 0, _mapUserControl.GuidMapServerID);

                Guid relationGuid = Guid.Empty;
                if (ve.RelationID != null && ve.RelationID.ID != null)
                {
                    relationGuid = new Guid(ve.RelationID.ID);
                }

                FQID fqid = new FQID(serverId, relationGuid, new Guid(ve.ID.ID), FolderType.No, ve.ID.Type);
                Message message = new Message("Map.AlarmAcknowledge");

                if (!EnvironmentManager.Instance.MessageIdList.Contains(message.MessageId))
                {
                    EnvironmentManager.Instance.MessageIdList.Add(message.MessageId);
                }
                EnvironmentManager.Instance.PostMessage(message, fqid, null);
            }
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Creates a view holding the cameras, then routes it. Screen info opens a full-screen
        /// window on that screen. Otherwise the main id goes to the main window, the floating id
        /// opens a new floating window in the current live or playback mode, and any other id goes
        /// to that window's selected workroom. A null target returns once the view is created.
        /// </summary>
        private void SendCamerasTo(List<Guid> cameraIDs, ContextMenuSendToWindowData sendToData)
        {
            View view = CreateViewHandling.CreateView(cameraIDs, _controllerManager );

            if (sendToData == null)
                return;

            if (sendToData.screenInfo == null)
            {
                if (sendToData.windowID.Equals(Constants.ConvertStringToGuid(Constants.ContextMenuOpenMain)))
                {
                    IRegularWindowManager mainWindowManager = _controllerManager.MultiWindowController.MainUIWindowManager;
                    SendCameraToWindow(mainWindowManager, view, false);
                }
                else if (sendToData.windowID.Equals(Constants.ConvertStringToGuid(Constants.ContextMenuOpenFloating)))
                {
                    (Guid workroomId, WorkSpaceMode workspaceMode) = WorkSpaceController.GetLiveOrPlaybackSelection(_workroom);
                    _controllerManager.MultiWindowController.OpenFloatingWindow(view, workroomId, workspaceMode);
                }
                else
                {
                    // An id that matches no window manager leaves the view unused.
                    IRegularWindowManager winMgrInfo = _controllerManager.MultiWindowController.GetWindowManager(sendToData.windowID);
                    if (winMgrInfo != null)
                    {
                        SendCameraToWindow(winMgrInfo, view, true);
                    }
                }
            }
            else
            {
                _controllerManager.MultiWindowController.OpenFullScreenWindow(view, sendToData.screenInfo);
            }
        }

        private void SendCameraToWindow(IRegularWindowManager windowManager, View view,
          bool useSelectedWorkroom)
        {
            // For the main window the master workroom is switched to the workspace view. Other
            // windows use their selected workroom.
            ITabWorkroom destWorkroom = useSelectedWorkroom ? windowManager.WorkroomController.SelectedWorkroom : windowManager.WorkroomController.TrySwitchMasterWorkroom(WorkSpaceController.WsViewId);
            if (destWorkroom != null) destWorkroom.ViewSelector.SetSelectedView(null, false, SelectionSetterLevel.Window);
            if (destWorkroom != null) destWorkroom.ViewSelector.SetSelectedView(view, false, SelectionSetterLevel.Window);
        }

        /// <summary>
        /// Centres on the middle of the element: its stored upper-left position plus half its
        /// rendered size. Latitude is used as X and Longitude as Y. Example: position (100, 40)
        /// with a 32x32 control centres on (116, 56).
        /// </summary>
        private void CenterMapOnObject(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null)
            {
                MapContentControl objectOnMap = _mapUserControl.GetObjectOnMap(ve);
                if (objectOnMap != null)
                {
                    Point p = new Point();
                    p.X = ve.Bounds.UpperLeftOrCenterPosition.Latitude + (objectOnMap.ActualWidth / 2.0);
                    p.Y = ve.Bounds.UpperLeftOrCenterPosition.Longitude + (objectOnMap.ActualHeight / 2.0);

                    _mapUserControl.CenterOnMouseClick(p);
                }
            }
        }
        
        /// <summary>
        /// The preset element's RelationID holds the camera id. PTZPresetUtil.ShouldCallMoveTo
        /// decides whether to move to the preset named by the element or to move home.
        /// </summary>
        private void GotoPTZPresetFromPresetRightClick(object sender)
        {          
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null)
            {
                VisualElement visualElement = null;
                visualElement = GetVisualElement(menuItem);
                if (visualElement != null)
                {
                    var isPresetThumb = Util.PTZPresetUtil.ShouldCallMoveTo(visualElement);
                    if (isPresetThumb)
                    {
                        GotoPTZPreset(visualElement.RelationID.ID, visualElement.Name);
                    }
                    else
                    {
                        GotoPTZPreset(visualElement.RelationID.ID, null);
                    }
                }
            }
        }

        /// <summary>
        /// Requires preset control rights and a PTZ-enabled camera without Ipix or panoramic lens.
        /// Otherwise nothing happens. A null name moves home, a non-empty name moves to that
        /// preset, and an empty name throws, which the catch logs. Blank camera ids are ignored.
        /// </summary>
        private void GotoPTZPreset(string cameraId, string presetName)
        {
            if (!string.IsNullOrWhiteSpace(cameraId))
            {
                try
                {
                    Guid cameraGuid = Constants.ConvertStringToGuid(cameraId);
                    Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraGuid);
                    if (camera != null && camera.CameraAccess.PtzSecurity.PresetControl && camera.PtzSettings.PtzEnabled && !camera.IpixSettings.IpixEnabled && !camera.PanoramicLensSettings.PanoramicLensEnabled)
                    {
                        // The target camera is stored on MapContentHolder before the command is
                        // sent.
                        MapContentHolder.Camera = camera;

                        if (presetName == null)
                        {
                            _controllerManager.ServerCommandController.AsyncPtzMoveHome(cameraGuid, null);
                        }
                        else if (!string.IsNullOrEmpty(presetName))
                        {
                            _controllerManager.ServerCommandController.AsyncPtzPresetMoveTo(cameraGuid, presetName);
                        }
                        else
                        {
                            throw new Exception("The preset did not have a name.");
                        }
                    }
                }
                catch (Exception exception)
                {
                    _logger.LogError("MAP: GotoPTZPreset could not be used due to a critical failure. This was the error message: {ExceptionMessage}", exception.Message);
                }
            }
        }

        /// <summary>
        /// Toggles the name label. If a name element exists for the element id it is deleted.
        /// Otherwise a label with the element's name is added below it, at its stored position
        /// shifted by NameOffset on Y. Example: at (100, 40) with NameOffset 30, the label goes to
        /// (100, 70). Elements without a name are left alone.
        /// </summary>
        private void DisplayNameForObject(object sender)
        {
            TypeID tickedID = GetID(sender);
            string displayName = GetName(sender);
            if (tickedID != null && displayName != null)
            {
                VisualElement visualElement = _mapUserControl.IsNameOnMap(tickedID);
                if (visualElement != null)
                {
                    _mapUserControl.DeleteObjectFromMap(visualElement);
                }
                else
                {
                    VisualElement ve = GetVisualElement(sender);
                    if (ve != null)
                    {
                        Point p = new Point();
                        p.X = ve.Bounds.UpperLeftOrCenterPosition.Latitude;
                        p.Y = ve.Bounds.UpperLeftOrCenterPosition.Longitude + _mapUserControl.NameOffset;

                        _mapUserControl.AddNameToObject(tickedID, displayName, p);
                    }
                }
            }
        }

        /// <summary>
        /// The false argument is passed through unchanged to the map control's DeleteMap.
        /// </summary>
        private void DeleteMap(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null)
            {
                _mapUserControl.DeleteMap(ve, false);
            }
        }

        /// <summary>
        /// Removes only this element. Callers use DeleteObjectAndRelatedObjects when related items
        /// must go too.
        /// </summary>
        private void DeleteObject(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null)
            {
                _mapUserControl.DeleteObjectFromMap(ve);
            }
        }

        /// <summary>
        /// The map control decides which objects count as related.
        /// </summary>
        private void DeleteObjectAndRelatedObjects(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null)
            {
                _mapUserControl.DeleteObjectAndRelatedObjectsFromMap(ve);
            }
        }

        /// <summary>
        /// In Setup, a hotzone that points to a map on another server (non-empty ServerID) shows a
        /// message instead of moving. Otherwise the current map is cached and saved before the
        /// target map loads.
        /// </summary>
        private void MoveToSubMap(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null)
            {
                if (ve.RelationID != null && ve.RelationID.ID != null)
                {

                    if (_workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup && ve.RelationID.ServerID != Guid.Empty)
                    {
                        WpfMessageBox.Show(_mapUserControl, MapResources.MapChangeToSlaveNotAllowed, MapResources.MapChangeToSlaveNotAllowed_Title);
                    }
                    else
                    {
                        _mapUserControl.CacheMap(true);
                        _mapUserControl.SaveMapInfo(false, false);
                        _mapUserControl.LoadMap(new Guid(ve.RelationID.ID), ve.RelationID.ServerID);
                    }
                }
            }
        }

        /// <summary>
        /// Registers the clicked hotzone control as the one to update, with index -1, then opens
        /// map selection in hotzone mode.
        /// </summary>
        private void SelectSubMap(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null)
            {
                MapContentControl visualControl = GetControl(sender);
                if (visualControl != null)
                {
                    MapUserControl.HotzoneToUpdate hotZonetoUpdate = new MapUserControl.HotzoneToUpdate(-1, visualControl, false);
                    _mapUserControl.SetHotZoneToUpdate(hotZonetoUpdate);

                    _mapUserControl.MapSelection(MapChange.HotzoneMap);
                }
            }
        }

        /// <summary>
        /// Same call as the view zone delete in Setup, reached here from the camera's toggle.
        /// </summary>
        private void ViewZoneOnCamera(object sender)
        {
            MapContentControl visualControl = GetControl(sender);
            if (visualControl != null)
            {
                _mapUserControl.UpdateCameraViewZone(visualControl);
            }
        }

        /// <summary>
        /// Only shows the preview and never hides it, so clicking a checked toggle leaves the
        /// preview open.
        /// </summary>
        private void ShowLivePreview(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null)
            {
                if (ve.ID != null && ve.ID.ID != null)
                {
                    MapContentControl visualControl = GetControl(sender);
                    if (visualControl != null)
                    {
                        if (visualControl.FloatingPreviewController != null &&
                            !visualControl.FloatingPreviewController.PreviewShown)
                        {
                            visualControl.FloatingPreviewController.ToggleShowPreview(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like ShowLivePreview, this only ever opens the status details preview.
        /// </summary>
        private void ShowStatusDetails(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null)
            {
                if (ve.ID != null && ve.ID.ID != null)
                {
                    MapContentControl visualControl = GetControl(sender);
                    if (visualControl != null)
                    {
                        if (visualControl.FloatingStatusDetailsController != null &&
                            !visualControl.FloatingStatusDetailsController.PreviewShown)
                        {
                            visualControl.FloatingStatusDetailsController.ToggleShowPreview(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The duration comes from the recorder's default recording time in seconds, multiplied by
        /// 1,000,000. Example: 300 seconds gives 300,000,000. Requires start-recording rights and a
        /// positive value. Failures are logged with the element id and the computed time.
        /// </summary>
        private void RecordFor5Minutes(object sender)
        {
            if (_controllerManager != null)
            {
                VisualElement ve = GetVisualElement(sender);
                if (ve != null)
                {
                    long time = 0;
                    try
                    {
                        Guid cameraId = Constants.ConvertStringToGuid(ve.ID.ID);
                        Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);

                        if (camera != null)
                        {
                            time = camera.Recorder.DefaultRecordingTimeSeconds * 1000000L;
                            if (camera.CameraAccess.StartRecording && time > 0)
                            {
                                _controllerManager.ServerCommandController.AsyncStartRecording(camera.DeviceId, time);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        _logger.LogError("MAP: Recording for a period of time could not be started. The id was: {VisualElementId} The time that recording was to last: {RecordingTime}. The error message was: {ExceptionMessage}", ve.ID.ID, time, exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Null for non-MenuItem senders and for headers that are not strings, which makes every
        /// header-based handler do nothing.
        /// </summary>
        private string GetHeader(object sender)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                string header = item.Header as string;
                return header;
            }
            return null;
        }

        /// <summary>
        /// Null when the sender does not lead to an element.
        /// </summary>
        private TypeID GetID(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null)
            {
                return ve.ID;
            }
            return null;
        }

        /// <summary>
        /// Empty names count as missing, so DisplayNameForObject adds no label for them.
        /// </summary>
        private string GetName(object sender)
        {
            VisualElement ve = GetVisualElement(sender);
            if (ve != null && !string.IsNullOrEmpty(ve.Name))
            {
                return ve.Name;
            }
            return null;
        }

        /// <summary>
        /// Walks from the item to its ContextMenu and then to the PlacementTarget control's Tag.
        /// This works only for top-level items, so handlers of sub-items pass the parent MenuItem
        /// instead.
        /// </summary>
        private VisualElement GetVisualElement(object sender)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                var parent = item.Parent as ContextMenu;
                if (parent != null)
                {
                    var placementTarget = parent.PlacementTarget as MapContentControl;
                    if (placementTarget != null)
                    {
                        VisualElement ve = placementTarget.Tag as VisualElement;
                        if (ve != null)
                        {
                            return ve;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The same walk as GetVisualElement, returning the control itself.
        /// </summary>
        private MapContentControl GetControl(object sender)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                var parent = item.Parent as ContextMenu;
                if (parent != null)
                {
                    var placementTarget = parent.PlacementTarget as MapContentControl;
                    if (placementTarget != null)
                    {
                        return placementTarget;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True when the map already has a name element for this element's id. A null element gives
        /// false.
        /// </summary>
        private bool IsNameVisible(VisualElement ve)
        {
            bool isChecked = false;
            if (ve != null)
            {
                TypeID tickedID = ve.ID;
                VisualElement visualElement = _mapUserControl.IsNameOnMap(tickedID);
                if (visualElement != null)
                {
                    isChecked = true;
                }
            }
            return isChecked;
        }

        #endregion

        #region Private members

        /// <summary>
        /// The open PTZ camera menu. It is set in CreatePTZCameraLive and cleared when that menu
        /// closes.
        /// </summary>
        private System.Windows.Controls.ContextMenu parentMenu;
        /// <summary>
        /// Camera of the open PTZ menu, or null when none is open. Every PTZ click handler returns
        /// early when it is null.
        /// </summary>
        private Camera activeCamera;

        /// <summary>
        /// The clicked control of the last PTZ menu. It is the resource lookup root for icons and
        /// is used to rebuild the presets.
        /// </summary>
        private MapContentControl mapControl;

        #endregion

        #region MenuItemTagInfo class

        /// <summary>
        /// Pairs an index with any object. patrollingProfileMenuItem_Click reads the object as the
        /// patrolling profile.
        /// </summary>
        private class MenuItemTagInfo
        {
            private int _index;
            private object _tag;

            public MenuItemTagInfo(int index, object tag)
            {
                _index = index;
                _tag = tag;
            }

            public int Index
            {
                get
                {
                    return _index;
                }
            }

            public object Tag
            {
                get
                {
                    return _tag;
                }
            }
        }

        #endregion

        /// <summary>
        /// A non-null screenInfo means a full-screen window on that screen. Otherwise windowID
        /// names the main window, a new floating window or an existing window.
        /// </summary>
        internal class ContextMenuSendToWindowData
        {
            internal MultiWindowController.ScreenInfo screenInfo;
            internal Guid windowID;
        }

        /// <summary>
        /// Carried as the Tag of plug-in menu items so PlugIn_Click can name the plug-in type,
        /// element and item.
        /// </summary>
        internal class ContextMenuPlugInItemData
        {
            internal Guid typeID;
            internal string itemID;
            internal string menuItemID;
        }
    }
}
