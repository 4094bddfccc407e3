using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    public interface IToolBarItemSmartSearchProvider
    {
        void SmartSearchSetToolBarItem(ToolBarItemSmartSearch toolBarItem);
    }

    /// <summary>
    /// SmartSearch item which should be placed on content holder toolbar.
    /// </summary>
    public class ToolBarItemSmartSearch : ContentHolderToolbarItemBase
    {
        private static readonly ImageSource _darkIcon = LoadImage("Data.ContentHolderToolbar.resources.icn_smart_search_16x16_dark.png");
        private static readonly ImageSource _lightIcon = LoadImage("Data.ContentHolderToolbar.resources.icn_smart_search_16x16_light.png");

        IControllerManager _deviceControllerManager;
        System.Guid _deviceId;

        /// <summary>
        /// Setup toolbar item for display.
        /// </summary>
        /// <param name="appState">Interface for getting current application state.</param>
        public ToolBarItemSmartSearch(VideoOS.RemoteClient.Application.UI.ContentHolderToolbar.IToolbarAppState appState)
            : base(appState)
        {
            ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;

            Title = VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources.Strings.ToolbarItemSmartSearchTitle;
            Tooltip = VideoOS.RemoteClient.Application.Data.ContentHolderToolbar.resources.Strings.ToolbarItemSmartSearchTooltip;
            Action = SmartSearchAction;

            UpdateIcon();

            // Registration is optional. A content holder that does not implement the provider
            // interface simply never learns about this item.
            IToolBarItemSmartSearchProvider smartSearchProvider = appState.ContentHolder as IToolBarItemSmartSearchProvider;
            if (smartSearchProvider != null)
            {
                smartSearchProvider.SmartSearchSetToolBarItem(this);
            }
        }

        /// <summary>
        /// Base class implementation of IDisposable.
        /// </summary>
        /// <param name="isDisposing">If true do dispose, if false do nothing.</param>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            // The handler is removed after base disposal. The static theme controller would
            // otherwise keep this item alive.
            ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
        }

        private void ThemeController_ThemeChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.Theme.ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        private void UpdateIcon()
        {
            Icon = (ControllerManager.ThemeController.Theme == VideoOS.RemoteClient.Application.Controllers.Theme.ThemeType.Light) ? _lightIcon : _darkIcon;
        }

        /// <summary>
        /// Smart search item action.
        /// </summary>
        public void SmartSearchAction()
        {
            // Does nothing until UpdateItemState has returned Enabled at least once, because only
            // that call sets _deviceControllerManager and _deviceId. The camera used is the one
            // from the most recent Enabled result.
            if (_deviceControllerManager != null && Application.ControllerManager != null)
            {
                WorkSpaceItem seWorkSpaceItem = _deviceControllerManager.WorkSpaceController.GetWorkSpace(WorkSpaceController.WsSequenceExplorerId);
                if (seWorkSpaceItem != null)
                {
                    // Open up a SE window in a new view in floating window in the same size and position as the current main windows
                    // It has to be floating because it can not move into the png of the planar viewitem

                    System.Windows.Size size = Application.ControllerManager.ApplicationController.PersistWindowState.RestoreSize;

                    // The window that opens up should have room for everything that is necessary (64 pixels for the camera name)
                    size.Height -= 65;

                    // should be a proper minimum size
                    size.Width = Math.Max(400, size.Width);
                    // The minimum is applied before the maximum, so a restore size of 200x200
                    // becomes 400x300 and a 3000x2000 size becomes 2048x1536.
                    size.Height = Math.Max(300, size.Height);

                    // should not be able to go too big
                    size.Width = Math.Min(2048, size.Width);
                    size.Height = Math.Min(1536, size.Height);

                    // Truncates toward zero. After clamping, the values lie between 400 and 2048
                    // wide and between 300 and 1536 high.
                    System.Drawing.Size sizeInt = new System.Drawing.Size((int)size.Width, (int)size.Height);
                    // Centres the window on the primary screen using Bounds.Right and Bottom
                    // rather than Width and Height. For a primary screen at origin 0,0 with
                    // 1920x1080 and a 1024x700 window, this gives (448, 190).
                    System.Drawing.Point pointWorkArea = new System.Drawing.Point((_deviceControllerManager.MultiWindowController.PrimaryScreen.Screen.Bounds.Right - sizeInt.Width) / 2, (_deviceControllerManager.MultiWindowController.PrimaryScreen.Screen.Bounds.Bottom - sizeInt.Height) / 2);

                    // The state has to be built after the size is computed but before the window
                    // opens, because OpenFloatingWindow takes the serialized state list as its
                    // restore data.
                    var restoreStateString = CreateSmartSearchState();
                    var stateList = new List<string> { restoreStateString };
                    _deviceControllerManager.MultiWindowController.OpenFloatingWindow(null, seWorkSpaceItem.Id, pointWorkArea, sizeInt, stateList, true, true, false);
                }
            }
        }

        /// <summary>
        /// Update state for content holder item.
        /// </summary>
        /// <param name="controllerManager">Controller manager for getting application state.</param>
        /// <param name="camera">Camera item for which state need to be changed.</param>
        /// <returns>Toolbar item state.</returns>
        public State UpdateItemState(IControllerManager controllerManager, Camera camera)
        {
            // CameraAccess is dereferenced without a null check, so a camera must always carry it.
            // Any failed condition hides the item, and the previously stored manager and device
            // remain unchanged.
            if (controllerManager != null && camera != null && camera.CameraAccess.SmartSearch)
            {
                ServerTypes serverType = controllerManager.ServerCommandController.GetMasterServerType();
                int masterProtocolVersion = controllerManager.ServerCommandController.GetMasterServerProtocolVersion();

                // if we are in playback mode
                if (serverType == ServerTypes.Corporate  && masterProtocolVersion > 7 && controllerManager.WorkSpaceController.WorkSpaceState == WorkSpaceController.WorkSpaceStates.PlaybackSingle)
                {
                    // This caches the manager and device for SmartSearchAction, so the action
                    // always targets the camera from the last Enabled check.
                    _deviceControllerManager = controllerManager;
                    _deviceId = camera.DeviceId;
                    return State.Enabled;
                }
            }

            return State.Hidden;
        }

        private string CreateSmartSearchState()
        {
            // This changes the shared state object that StateManager returns in place, so the
            // smart-search fields stay set after this call.
            SequencePreviewState smartSearchState = (SequencePreviewState)_deviceControllerManager.ApplicationController.StateManager.GetState(StateTypes.SequencePreviewState);
            smartSearchState.SmartSearchSelectedCamera = _deviceId;
            smartSearchState.SearchMode = SequenceExplorerViewModel.SESmartSearchId.ToString();
            // The search window is 24 units either side of CurrentTime. In any mode other than
            // browse or live, CurrentTime keeps whatever value it already had.
            smartSearchState.SmartSearchFutureScope = 24;
            smartSearchState.SmartSearchPastScope = -24;
            smartSearchState.SmartSearchNavigateTime = DateTime.MinValue;

            if (_deviceControllerManager.ApplicationController.ApplicationMode == Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode)
            {
                smartSearchState.CurrentTime = _deviceControllerManager.BrowseController.BrowseTime;
            }
            else if (_deviceControllerManager.ApplicationController.ApplicationMode == Controllers.ApplicationController.ApplicationController.ApplicationModeType.LiveMode)
            {
                smartSearchState.CurrentTime = DateTime.UtcNow;
            }

            // Store the state without losing any of the information
            using (var memoryStream = new MemoryStream())
            {
                // The writer is flushed but never disposed. That is harmless here because the
                // stream is in memory, and Flush must run before Position is reset or the document
                // would be truncated.
                var xmlMemoryWriter = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
                xmlMemoryWriter.WriteStartDocument(true);
                xmlMemoryWriter.WriteStartElement("root");
                smartSearchState.Serialize(xmlMemoryWriter);
                xmlMemoryWriter.WriteEndElement();
                xmlMemoryWriter.WriteEndDocument();
                xmlMemoryWriter.Flush();
                memoryStream.Position = 0;
                XmlDocument xmlAllViews = new XmlDocument();
                // Reloading the bytes into XmlDocument produces a string without the byte order
                // mark that the UTF-8 writer emits.
                xmlAllViews.Load(memoryStream);
                return xmlAllViews.OuterXml;
            }
        }
    }
}
