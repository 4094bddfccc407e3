using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using CameraContentType = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Services.ControlPanel;
using VideoOS.RemoteClient.Application.Util;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Plugin.VideoWall.UIElements;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common;
using VideoOS.UI.Common.Interfaces;
using VideoOS.Utilities.Validation;
using Camera = VideoOS.Shared.ServerAPI.Camera;
using Color = System.Drawing.Color;
using Size = System.Windows.Size;
using Point = System.Windows.Point;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.Plugin.VideoWall.Util
{
    /// <summary>
    /// Places the wall's monitors on a canvas scaled to the drawing area and forwards cell and view
    /// drops to the video wall manager.
    /// </summary>
    internal class MonitorPositioning
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName);
        private Dictionary<Guid, MonitorLayout> _standardLayouts = new Dictionary<Guid, MonitorLayout>();
        [NotNull]
        private IWorkroom _workroom;
        [NotNull]
        private IControllerManager _controllerManager;
        [NotNull]
        private VideoWallViewItem _viewItem;

        private Style _monitorStyle;
        private Guid _masterServerId;
        
        internal Dictionary<Guid, MonitorLayout> StandardLayouts
        {
            get
            {
                return _standardLayouts;
            }
        }

        internal Canvas ArrangementLayout { get; set; }

        internal MonitorPositioning([NotNull] IWorkroom workroom, Style monitorStyle,[NotNull] VideoWallViewItem viewItem)
        {
            workroom.NullCheck(nameof(workroom));
            viewItem.NullCheck(nameof(viewItem));
            _workroom = workroom;
            _controllerManager = _workroom.WindowManager.ControllerManager;
            _masterServerId = _controllerManager.ServerCommandController.MasterServerInfo.Id;
            _monitorStyle = monitorStyle;
            _viewItem = viewItem;
        }

        #region Internal Methods

        /// <summary>
        /// Adds the monitors to the arrangement layout
        /// </summary>
        /// <param name="monitors"> List of monitors to be shown </param>
        private void AddMonitors(IList<VideoWallMonitor> monitors)
        {
            // Nothing is added until ArrangementLayout has been assigned; monitors passed before
            // that are dropped.
            if(ArrangementLayout == null || monitors == null || monitors.Count == 0)
            {
                return;
            }

            foreach(VideoWallMonitor monitor in monitors)
            {
                ArrangementLayout.Children.Add(monitor);
            }
            
        }

        /// <summary>
        /// This method sets up the monitors and their positions inside the arrangement layout
        /// </summary>
        /// <param name="wall"> This is the wall that has the list the monitors </param>
        /// <param name="drawingAreaWidth"></param>
        /// <param name="drawingAreaHeight"></param>
        internal void DisplayVideoWall(Data.VideoWall.VideoWall wall, double drawingAreaWidth, double drawingAreaHeight)
        {
            // Zero or negative drawing sizes are rejected here, so the ratios below never divide a
            // non-positive area.
            if (wall == null || wall.Monitors == null || drawingAreaWidth <= 0 || drawingAreaHeight <= 0)
            {
                return;
            }

            try
            {
                List<VideoWallMonitor> monitors = new List<VideoWallMonitor>();

                // Compute the bounds encompassing all monitors
                Rect totalArea = ToRect(wall.Monitors.FirstOrDefault()?.Rectangle) ?? new Rect();
                // Union of all monitor rectangles, starting from the first; with no monitors the
                // union stays an empty Rect and the loop below adds nothing.
                totalArea = wall.Monitors.Skip(1).Aggregate(totalArea, (current, monitor) => Rect.Union(current, ToRect(monitor.Rectangle).Value));

                // Store the top-left of the rectangle in order to shift positions to (0,0)
                var offset = new Point(-totalArea.Left, -totalArea.Top);

                // If every monitor has zero width or height this ratio is infinite or NaN, and
                // Math.Min then picks the other ratio or NaN.
                double widthRatio = drawingAreaWidth / totalArea.Width;
                double heightRatio = drawingAreaHeight / totalArea.Height;

                // Scale all positions and sizes to fit insize the draw area
                var scaling = (float)Math.Min(widthRatio, heightRatio);

                foreach (var monitor in wall.Monitors)
                {
                    var uiMonitor = new VideoWallMonitor(ArrangementLayout, this,monitor.AspectRatio,monitor.Permission,_workroom,_viewItem)
                    {
                        MonitorName = monitor.Name,
                        Style = _monitorStyle                       
                    };

                    // Apply shift to position rectangle in the canvas
                    var position = ToRect(monitor.Rectangle).Value;
                    // Moves the wall's top-left corner to (0,0) before scaling, so monitors at
                    // negative or large coordinates still land inside the canvas.
                    position.Offset(offset.X, offset.Y);

                    // Setting position and size of the monitor based on data from the plug-in
                    uiMonitor.SetTopLeft(new Point(position.Left * scaling, position.Top * scaling));
                    uiMonitor.SetWidthHeight(new Size(position.Width * scaling, position.Height * scaling));
                    // A view that is not a View throws InvalidCastException, caught below; the
                    // monitors built so far are then never added.
                    var view = (View)monitor.View;
                    var viewLayoutArray = view.ViewLayout.ViewLayoutArray;
                    var standardLayout = new MonitorLayout(viewLayoutArray, view.Id);
                    uiMonitor.SetupMonitor(standardLayout, monitor.Id, monitor.Parent.Id);
                    monitors.Add(uiMonitor);
                }

                // Monitors are added only after all of them were built, so a failure part way
                // leaves the canvas unchanged.
                AddMonitors(monitors);
            }
            catch (System.InvalidCastException ex)
            {                
                _logger.LogError(ex, "{SmartWallName}: A wall could not be displayed correctly because a monitor could not determine its view layout. This was the error message: {ExceptionMessage}", OemResourceController.Instance.SmartWallName, ex.Message);
            }
            catch (System.NullReferenceException ex)
            {                
                _logger.LogError(ex, "{SmartWallName}: A wall could not be displayed correctly because a value was null. This was the error message: {ExceptionMessage}", OemResourceController.Instance.SmartWallName, ex.Message);
            }
        }

        /// <summary>
        /// Checks if the camera exists.
        /// </summary>
        /// <param name="cameraID"> This is the hardware Guid of the camera you are getting the permissions of </param>
        /// <returns> True if the camera is found in the server configuration </returns>
        internal bool DoesCameraExist(Guid cameraID)
        {
            Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraID);
            return device != null;
        }

        /// <summary>
        /// Gets the drag cursor to be used when dragging or enters a monitor or view.
        /// </summary>
        /// <param name="objId"> The ID of the monitor or camera being dragged </param>
        /// <returns> The reference of the cursor </returns>
        internal string DragCursor(Guid objId)
        {
            var camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(objId);
            if(camera != null)
            {
                // The PTZ cursor requires both preset control permission and PTZ being enabled on
                // the camera; either one missing gives the fixed cursor.
                return camera.CameraAccess.PtzSecurity.PresetControl && camera.PtzSettings.PtzEnabled ? "PTZ Camera Drag To Smart Wall.cur" : "Fixed Camera Drag To Smart Wall.cur";
            }
            // An empty string means the dragged ID is not a known camera, such as a monitor or
            // view.
            return "";     
        }

        /// <summary>
        /// Sets a camera in a cell of the current view of a particular monitor
        /// </summary>
        /// <param name="videoWallID"> Video Wall Id associated with the monitor  </param>
        /// <param name="viewID">  ID to find the view of the monitor to set the new camera in </param>
        /// <param name="cameraID"> The ID of the camera to be put in the monitor </param>
        /// <param name="cellPosition"> The position the new camera should take up </param>
        /// <param name="viewItemXml"> The XML of the current camera who's XML is being replaced.  If one is different (different camera name) then it should not take those over. </param>
        internal void SetNewCameraInCell(Guid videoWallID, Guid viewID, Guid cameraID, int cellPosition, string viewItemXml)
        {

            // With no controller manager, application controller or video wall manager, the drop
            // is ignored.
            if (!(_controllerManager?.ApplicationController?.VideoWallManager is null))
            {
                ViewItemBase viewItem = null;
                // Without existing XML a fresh default camera item is made; otherwise the old
                // item's settings are kept and only the camera is replaced.
                if (string.IsNullOrEmpty(viewItemXml))
                {
                    var cvi = (CameraContentType.CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                    cvi.DefaultCameraId = cameraID;
                    cvi.CameraId = cameraID;
                    viewItem = cvi;
                }
                else
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(viewItemXml);

                    XmlNode node = doc.DocumentElement;
                    CameraContentType.CameraViewItem cvi = new CameraContentType.CameraViewItem(node);
                    cvi.DefaultCameraId = cameraID;
                    cvi.CameraId = cameraID;
                    viewItem = cvi;
                }
                var monitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(viewID);
                SetNewViewItemInCell(videoWallID, monitor, viewItem, cellPosition);
            }
        }

        internal void SetNewViewItemInCell(Guid videoWallID, Monitor monitor, ViewItemBase viewItem, int cellPosition)
        {
            // Cell positions arrive 1-based and the manager takes a 0-based index, so cell 1
            // becomes index 0.
            _controllerManager.ApplicationController.VideoWallManager.SetViewItem(videoWallID, monitor.Id, viewItem, cellPosition - 1);
        }

        internal void SetNewViewItemInCell(Guid videoWallID, Monitor monitor, string viewItemXml, int cellPosition)
        {
            _controllerManager.ApplicationController.VideoWallManager.SetViewItem(videoWallID, monitor.Id, cellPosition - 1, viewItemXml);
        }

        /// <summary>
        /// Sets a view in a monitor based on the view ID.
        /// </summary>
        /// <param name="videoWallID"> ID of the smart wall that is being edited </param>
        /// <param name="monitorID"> ID of the monitor to set the new view in </param>
        /// <param name="viewID"> ID of the new view that is being placed in the monitor </param>
        internal void SetNewViewInMonitor(Guid videoWallID, Guid monitorID, Guid viewID)
        {
            // An unknown monitor ID is passed on as Monitor.NotAnObject instead of null.
            Monitor monitor = _controllerManager.ApplicationController.VideoWallManager.GetMonitorById(monitorID) ?? Monitor.NotAnObject;
            _controllerManager.ApplicationController.VideoWallManager.SetView(videoWallID, monitor, viewID);
        }

        /// <summary>
        /// A monitor's area (kept as a drawing rectangle) as the canvas's rectangle.
        /// </summary>
        private static Rect? ToRect(RectangleF? rectangle)
        {
            return rectangle.HasValue ? new Rect(rectangle.Value.X, rectangle.Value.Y, rectangle.Value.Width, rectangle.Value.Height) : (Rect?)null;
        }

        internal VideoWallMonitor FindMonitor(Guid monitorID)
        {
            if (ArrangementLayout == null) return null;
            foreach (var uie in ArrangementLayout.Children)
            {
                if (uie is not VideoWallMonitor monitor)
                    continue;
                // Matches by the ViewId stored in the title grid's Tag, not by a monitor property;
                // this needs the template already applied and the Tag set.
                var grid = monitor.Template.FindName("PART_TitleGrid", monitor) as Grid;
                var data = grid.Tag as VideoWallMonitorCellData;
                if (data.ViewId == monitorID) return monitor;
            }

            return null;
        }
        #endregion
    }
}
