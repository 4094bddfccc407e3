/*
 * Keeps search highlights, navigation button states, floating-window creation and navigation-bar
 * clicks in step for the map control. Each keystroke in the search box first removes the previous
 * highlight rectangles, then adds a blue rectangle behind every element on the map whose name or
 * ID matches. The rectangles are tracked in _searchRectangles, so the next change can remove
 * exactly those. The floating-window handler walks the same _controlsOnTheMap dictionary,
 * collecting camera IDs for the controller manager.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map
{
    internal partial class MapUserControl : UserControl
    {
        /// <summary>
        /// Returns true only while a text search is active and either the element's name contains
        /// the search text anywhere, ignoring case, or its ID equals the text exactly, ignoring
        /// case. For example, "door" matches the name "Back Door 2".
        /// </summary>
        private bool IsObjectSelected(VisualElement ve)
        {
            if (ve == null)
                return false;

            if (!IsTextSearchActive())
                return false;

            if (String.IsNullOrEmpty(ve.Name) == false)
            {
                int index = ve.Name.IndexOf(_searchObject.Text ?? "", StringComparison.InvariantCultureIgnoreCase);
                if (index >= 0)
                    return true;
            }

            // Unlike the name, the ID has to match as a whole, so a partial ID typed by the user
            // does not select the element.
            if (ve.ID != null && ve.ID.ID != null && string.Compare(ve.ID.ID, _searchObject.Text, true, CultureInfo.InvariantCulture) == 0)
                return true;

            return false;
        }

        /// <summary>
        /// A user has typed text in the Search text box
        /// </summary>
        internal void searchTextChanged(object sender, RoutedEventArgs e)
        {
            // Clearing comes first so that rectangles from earlier keystrokes do not pile up. When
            // the search is inactive, the handler does nothing but this clearing.
            foreach (var rectangle in _searchRectangles)
            {
                _canvasMap.Children.Remove(rectangle);
            }
            _searchRectangles.Clear();

            if (IsTextSearchActive())
            {
                foreach (var mapContentControl in _controlsOnTheMap.Values)
                {
                    // Element sizes are converted against the map image, so no element is
                    // highlighted while no image is loaded.
                    if (_mapImage == null)
                        continue;
                    var ve = mapContentControl.Tag as VisualElement;
                    if (ve != null && IsObjectSelected(ve))
                    {
                        // Add highlight rectangle
                        double width;
                        DisplayXmlUtil.ConvertWidth(ve, _mapImage, out width);
                        double height;
                        DisplayXmlUtil.ConvertHeight(ve, _mapImage, out height);
                        Rectangle rectangle = new Rectangle();
                        rectangle.Fill = Brushes.Blue;
                        // The rectangle is 3 units larger on each side. A 40-wide element gives a
                        // 46-wide rectangle whose left edge is at the element's position minus 3,
                        // framing the element.
                        rectangle.Width = width + 6;
                        rectangle.Height = height + 6;
                        // The upper-left position's Latitude is used as the canvas left and its
                        // Longitude as the canvas top.
                        rectangle.SetValue(Canvas.LeftProperty, ve.Bounds.UpperLeftOrCenterPosition.Latitude - 3);
                        rectangle.SetValue(Canvas.TopProperty, ve.Bounds.UpperLeftOrCenterPosition.Longitude - 3);
                        _searchRectangles.Add(rectangle);
                        _canvasMap.Children.Add(rectangle);
                    }
                }
            }
        }

        /// <summary>
        /// Only disables buttons. Back and forward are disabled when their history lists exist and
        /// are empty, and Home is disabled when home is the current map or unset. A null list
        /// leaves its button unchanged, and nothing here enables a button.
        /// </summary>
        private void SetNavigationButtonStates()
        {
            if (_navigationsBack != null && _navigationsBack.Count == 0)
            {
                SetButtonBackEnabled(false);
            }

            if (_navigationsForward != null && _navigationsForward.Count == 0)
            {
                SetButtonForwardEnabled(false);
            }

            if (NavigationHome.Equals(_loadMapGuid) || NavigationHome.Equals(Guid.Empty))
                SetButtonHomeEnabled(false);
        }

        /// <summary>
        /// Show the map overview dialog box
        /// </summary>
        internal void buttonMapOverview_Click(object sender, RoutedEventArgs e)
        {
            ShowMapOverview();
        }

        /// <summary>
        /// Open all cameras on the map in a floating window.
        /// </summary>
        private void buttonCreateFloatingWindow_Click(object sender, RoutedEventArgs e)
        {
            // Both plain and PTZ cameras count, compared through the string form of the element
            // type. Collection stops once Constants.MaxCamerasOnCreatedFloatingWindow IDs are
            // gathered, so extra cameras are left out.
            int count = 0;
            List<Guid> cameras = new List<Guid>();
            foreach (var mapContentControl in _controlsOnTheMap.Values)
            {
                var ve = mapContentControl.Tag as VisualElement;
                if (ve != null && ve.ID != null)
                {
                    string type = ve.ID.Type.ToString();
                    if (type.Equals(Constants.objectTypeCamera) || type.Equals(Constants.objectTypePTZCamera))
                    {
                        // The element ID string is parsed as a Guid, and new Guid throws if it is
                        // not in GUID format.
                        cameras.Add(new Guid(ve.ID.ID));
                        count++;
                        if (count >= Constants.MaxCamerasOnCreatedFloatingWindow)
                            break;
                    }
                }
            }

            // No window is opened when the map holds no cameras.
            if (count > 0)
            {
                View floatingWindowView = CreateViewHandling.CreateView(cameras, _controllerManager);
                _controllerManager.MultiWindowController.OpenFloatingWindow(floatingWindowView, Guid.Empty, WorkSpaceMode.Unspecificed);
            }
        }

        /// <summary>
        /// Handle double left click of left mouse button on the navigation bar window.
        /// Also handles click of the left mouse button on the navigation bar window.
        /// Will return focus to the map. 
        /// </summary>
        private void navigationBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A single click returns keyboard focus to the map image if it does not already have
            // it. A double click raises OnDoubleClickEvent with this control, and higher click
            // counts are ignored.
            if (e.ClickCount == 1)
            {
                if (_mapImage != null && !_mapImage.IsFocused)
                {
                    _mapImage.Focus();
                }
            }
            else if (e.ClickCount == 2)
            {
                if (OnDoubleClickEvent != null)
                    OnDoubleClickEvent(this);
            }
        }

    }
}
