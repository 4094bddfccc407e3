/*
 * Builds the offline map's camera entries from a devices.xml file in the offline data directory.
 * The file's canvas element gives two corner coordinates, which are stored as read and also
 * projected to Bing map coordinates. Each device's local X/Y, scaled as thousandths of that
 * projected extent, is turned back into a longitude/latitude. Only camera devices whose id matches
 * a camera in the server configuration produce an entry, paired with view-zone data for its field
 * of view. All the work runs in the constructor, which also fills the Canvas rectangle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.Content.Grid;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.Application.Util;
using VideoOS.RemoteClient.Data.MapsTable;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.Common.SharedComponent;
using VideoOS.RemoteClient.GisMapData.MapItems;
using System.Collections.ObjectModel;
using System.Windows;
using System.Xml.Linq;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.Data.Clients;
using VideoOS.RemoteClient.GisMapData.MapItems.Interests;
using VideoOS.RemoteClient.GisMapData.Windows;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.Application.Data.AlarmController;
using VideoOS.RemoteClient.Data.OfflineContract.VideoOS.GisMapData;
using VideoOS.RemoteClient.Data;
using VideoOS.Shared.ServerAPI;
using Position = VideoOS.GisMapSharedData.DataContracts.Position;
using VideoOS.RemoteClient.GisMaps.Positions;

namespace VideoOS.RemoteClient.GisMapData
{
    class OfflineConfiguration
    {
        /// <summary>
        /// Filled once in the constructor. In each pair both items use the camera's DeviceId as
        /// their Id, and the order follows the device elements in the file.
        /// </summary>
        public (CameraDeviceMapItemData, ViewZoneMapItemData)[] CameraOfflineConfigItems { get; private set; }

        /// <summary>
        /// Canvas corners exactly as read from the file; exposed through Canvas.
        /// </summary>
        private Rectangle _rectCanvas;
        /// <summary>
        /// The same corners after FromLatLongToBing; GetGpsPosition measures its offsets from this
        /// UpperLeft.
        /// </summary>
        private Rectangle _rectCanvasBing;
        /// <summary>
        /// Width and height of the projected canvas; the height is positive when the upper-left
        /// corner has the larger Y.
        /// </summary>
        private Size _size;

        public Rectangle Canvas => _rectCanvas;

        internal OfflineConfiguration()
        {
            // ToArray makes the iterator run here, because LoadDevices sets the canvas fields only
            // once enumeration starts; without it Canvas would stay unset after construction. Any
            // failure loading or parsing the file is thrown out of this constructor.
            CameraOfflineConfigItems = ReadOfflineConfig().ToArray();
        }

        private IEnumerable<(CameraDeviceMapItemData, ViewZoneMapItemData)> ReadOfflineConfig()
        {
            ReadOnlyCollection<Camera> cameras = Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras;
            string pathDevicesXml = Path.Combine(Application.Application.ControllerManager.ApplicationController.OfflineManager.DataDirectory, "Map", "devices.xml");
            return LoadDevices(pathDevicesXml, cameras);
        }
        private IEnumerable<(CameraDeviceMapItemData, ViewZoneMapItemData)> LoadDevices(string pathDevicesXml,ReadOnlyCollection<Camera> cameras)
        {
            // XElement.Load throws if the file is missing or is not well-formed XML; a missing
            // canvas element or corner attribute makes the Value reads below throw.
            XElement root = XElement.Load(pathDevicesXml);
            XElement xCanvas = root.Element("canvas");
            // InvariantCulture keeps '.' as the decimal separator whatever the client locale is.
            double x0 = double.Parse(xCanvas.Attribute("x0").Value,  CultureInfo.InvariantCulture);
            double y0 = double.Parse(xCanvas.Attribute("y0").Value, CultureInfo.InvariantCulture);
            double x1 = double.Parse(xCanvas.Attribute("x1").Value, CultureInfo.InvariantCulture);
            double y1 = double.Parse(xCanvas.Attribute("y1").Value, CultureInfo.InvariantCulture);
            _rectCanvas = new Rectangle
            {
                UpperLeft = new Position
                {
                    X = x0,
                    Y = y0,
                },
                LowerRight = new Position
                {
                    X = x1,
                    Y = y1
                },
            };

            // The projected corners give a space where offsets scale linearly. They must be set
            // before any device is converted, which is why they come before the device loop.
            var upperLeftBing = new MapPoint(x0, y0, 0).FromLatLongToBing();
            var lowerRightBing = new MapPoint(x1, y1, 0).FromLatLongToBing();

            _rectCanvasBing = new Rectangle
            {
                UpperLeft = new Position
                {
                    X = upperLeftBing.X,
                    Y = upperLeftBing.Y
                },
                LowerRight = new Position
                {
                    X = lowerRightBing.X,
                    Y = lowerRightBing.Y
                }
            };

            // Example: projected UpperLeft (1000, 5000) and LowerRight (3000, 4000) give a size of
            // 2000 × 1000.
            _size = new Size(_rectCanvasBing.LowerRight.X - _rectCanvasBing.UpperLeft.X, _rectCanvasBing.UpperLeft.Y - _rectCanvasBing.LowerRight.Y);

            // Elements with no type attribute or with any other type are skipped.
            foreach (var xDevice in root.Elements("device").Where((i) => i.Attribute("type")?.Value == "camera"))
            {
                Guid id = Guid.Parse(xDevice.Attribute("id")?.Value ?? "00000000-0000-0000-0000-000000000000");

                double x = double.Parse(xDevice.Attribute("X").Value, CultureInfo.InvariantCulture);
                double y = double.Parse(xDevice.Attribute("Y").Value, CultureInfo.InvariantCulture);

                // A camera device without an fov element, or with any of its three attributes
                // missing, throws here and stops the whole load.
                var xFov = xDevice.Element("fov");
                double direction = double.Parse(xFov.Attribute("direction").Value, CultureInfo.InvariantCulture);
                double depth = double.Parse(xFov.Attribute("depth").Value, CultureInfo.InvariantCulture);
                double width = double.Parse(xFov.Attribute("width").Value, CultureInfo.InvariantCulture);

                Point localPoint = new Point(x, y);

                MapPoint mapPointGpx = GetGpsPosition(localPoint);

                // Devices not found among the server's cameras are dropped without notice. If
                // several device elements share an id, each one yields its own pair.
                Camera camera = cameras.FirstOrDefault((i) => i.DeviceId == id);
                if (camera != null)
                {
                    // The name comes from the server camera, not from the file; Position stores
                    // longitude as X and latitude as Y.
                    CameraDeviceMapItemData item = new CameraDeviceMapItemData
                    {
                        Id = camera.DeviceId,
                        Name = camera.Name,
                        Position = new Position
                        {
                            X = mapPointGpx.Longitude,
                            Y = mapPointGpx.Latitude,
                            Z = 0
                        },
                        IconId = new Guid("C132C3B5-7947-4937-8518-3320F4F60BD2"),
                        DeviceId = camera.DeviceId,
                    };
                    // Depth uses the same thousandths-of-width scale as positions: a depth of 100
                    // on a projected canvas 2000 wide gives 200.
                    ViewZoneMapItemData viewZoneData = new ViewZoneMapItemData
                    {
                        Id = camera.DeviceId,
                        FieldOfView = width,
                        ViewDirection = direction,
                        ViewDepth = depth * _size.Width / 1000, // value based on Canvas definition
                    };

                    yield return (item, viewZoneData);
                }
            }
        }

        /// <summary>
        /// Reverses the mapping: local X grows rightward from the upper-left corner and local Y
        /// grows downward, so Y is subtracted. Example with the size above: local (250, 500) gives
        /// offsets (500, 500), then projected point (1500, 4500), which is converted back to
        /// latitude/longitude. Requires LoadDevices to have set _rectCanvasBing and _size first.
        /// </summary>
        private MapPoint GetGpsPosition(Point localPoint)
        {
            double minX = _rectCanvasBing.UpperLeft.X;
            double minY = _rectCanvasBing.UpperLeft.Y;
            double X = _size.Width * localPoint.X / 1000;
            double Y = _size.Height * localPoint.Y / 1000;
            double longitudeEpsg3857 = minX + X;
            double latitudeEpsg3857 = minY - Y;
            return new ThinkGeo.Core.PointShape(longitudeEpsg3857, latitudeEpsg3857).FromBingToLatLong();
        }
    }
}
