/*
 * Declares the container for the camera navigation view. It raises events for back, up and home
 * navigation, map changes, resizing of the two panels, view item clicks and title bar
 * double-clicks. It also offers setters for the title, the info text, related maps, the image
 * viewer and the state of the back and up buttons.
 */
using System;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Application.Data.ImageViewer;
using VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    internal interface ICameraNavigationContentHolder
    {
        event EventHandler NavigationBackEvent;

        event EventHandler NavigationUpEvent;

        event EventHandler NavigationHomeEvent;

        event EventHandler<MapChangedEventArgs> MapChangedEvent;

        event EventHandler RightPanelWidthChangedEvent;

        event EventHandler MapsListPanelHeightChangedEvent;

        event EventHandler ViewItemClickedEvent;

        event EventHandler TitlebarDoubleClickedEvent;

        int RightPanelWidth { get; set; }

        int MapsListPanelHeight { get; set; }

        Titlebar TitleBar { get; }

        HotzoneList HotZoneList { get; }

        void SetInfoTextVisible(bool isVisible, string text);

        void AddRelatedMaps(TypeForTree[] maps);

        void SetTitle(string title);
         
        void SetImageViewerControl(IImageViewerControlWithOverlay imageViewer);

        /// <summary>
        /// Back and up buttons are enabled separately, and no getter exposes either state.
        /// </summary>
        void SetBackButtonEnabled(bool isEnabled);

        void SetUpButtonEnabled(bool isEnabled);
    }
}
