/*
 * Imports a map from the legacy map system as a new image layer. InitializeLegacyMapSelector must
 * run first: it creates the map content holder whose comm controller SaveAsync uses to open a comm
 * thread and request both the map object and every object placed on it. The map reply is written
 * as a PNG into a temp folder for this import and sets the map size. The device reply uses that
 * size to scale each device position and view zone to a 999-unit frame and stores the result as
 * XML. When both replies are in, the PNG and scaled previews are copied into a file repository
 * behind a new ImageMapLayer, and the map id is recorded as imported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Filtering;
using VideoOS.RemoteClient.Application.Windows.SearchControl;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Repositories;
using VideoOS.RemoteClient.GisMapData.Repositories.Enums;
using VideoOS.RemoteClient.Plugin.GisMap.Model;
using VideoOS.RemoteClient.Plugin.GisMap.Search;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer.AddLegacyMapFlow;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModel;
using VideoOS.RemoteClient.Plugin.Map;
using VideoOS.RemoteClient.Plugin.Map.Communication;
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.RemoteClient.SharedComponent.Service;

using PositionMapRemote = VideoOS.EventServer.Communication.Map.Client.Position;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;
using static VideoOS.RemoteClient.Plugin.GisMap.LayerTypes;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.AddLayer.LayerTypes;

public class AddImportLegacyMapLayerData : AddLayerDataBase
{
    #region SaveData
    /// <summary>
    /// Set to true only when this import added MapId to the imported-maps list. It stays false if
    /// the id was already recorded.
    /// </summary>
    public bool DidAddMapIdToImportedAlreadyMaps = false;

    public Guid ServerId { get; set; }
    private string _fileName = string.Empty;
    /// <summary>
    /// Changing the file name also sets SuggestedName to the name without its extension, so
    /// "Floor1.png" gives "Floor1". It then re-checks whether the data is ready. The same name is
    /// used for the exported PNG in the temp folder.
    /// </summary>
    public override string FileName
    {
        get
        {
            return _fileName;
        }

        set
        {
            if (SetProperty(ref _fileName, value))
            {
                SuggestedName = Path.GetFileNameWithoutExtension(value);
                UpdateIsDataReady();
            }
        }
    }

    private string _mapId = string.Empty;
    /// <summary>
    /// Id of the legacy map to export. SaveAsync sends it in both comm requests and records it in
    /// the imported-maps settings.
    /// </summary>
    public string MapId
    {
        get
        {
            return _mapId;
        }

        set
        {
            if (SetProperty(ref _mapId, value))
            {
                UpdateIsDataReady();
            }
        }
    }

    private XElement _devicesXML;
    /// <summary>
    /// Holds the devices XML built by GenerateXML from the device reply. It stays null until that
    /// reply has been handled.
    /// </summary>
    public XElement DevicesXML => _devicesXML;

    /// <summary>
    /// A new user control is created, bound to this instance, each time the property is read.
    /// </summary>
    public override UIElement UiForLayerType => new AddImportLegacyMapLayerUserControl(this);

    public override string NameOfMapType => Plugin.GisMap.resources.Strings.AddLayerImportLegacyMapTypeName;

    /// <summary>
    /// Builds a map content holder for a fresh MapViewItem in the selected workroom of the globally
    /// selected window manager. It keeps the holder so SaveAsync can reach its comm controller and
    /// Dispose can close it. This must be called before SaveAsync, which dereferences the holder.
    /// </summary>
    public void InitializeLegacyMapSelector()
    {
        MapViewItem mapViewItem = new MapViewItem();
        MapContentType mapContentType = new MapContentType();
        IRegularWindowManager regularWindowManager = Application.Application.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager();
        IWindowManager<ITabWorkroomController> mapTabWindowManager = regularWindowManager as IWindowManager<ITabWorkroomController>;
        ContentHolderBase gisContentHolder = mapContentType.GenerateContentHolder(mapViewItem, mapTabWindowManager.WorkroomController.SelectedWorkroom);

        _mapUserControlContentHolder = gisContentHolder as MapContentHolder;

        MapOverview.Instance.SelectMapUserControl(_mapUserControlContentHolder.MapUserControl);
    }

    /// <summary>
    /// Throws at once if the data is not ready. Otherwise it runs the export inside a busy dialog
    /// owned by the main window. The flags are reset before the requests go out, so
    /// UpdateExportProgress can detect the move from in progress to done. The result is null only
    /// if the action does not complete.
    /// </summary>
    public override async Task<IRepositionableMapLayer> SaveAsync()
    {
        if (!IsDataReady)
        {
            throw new InvalidOperationException($"{NameOfMapType} data cannot be saved because it is not ready.");
        }

        IRepositionableMapLayer result = null;

        //Run in a busy dialog
        MapImportBusyDialog dialog = new MapImportBusyDialog(Plugin.GisMap.resources.Strings.AddLegacyMapBusyImportingLayer)
        {
            Owner = System.Windows.Application.Current.MainWindow
        };
        await dialog.ShowDialogWhileActionAsync(async () =>
        {
            //Load commthread
            _exportInProgress = true;
            _mapImageExported = false;
            _devicesExported = false;
            _exportFailed = false;
            // Each save gets its own folder named after the file name and the current time. The
            // time uses dots rather than colons, because Windows paths cannot contain colons.
            // Example: "Floor1 05-03-2024 14.30.00".
            _exportDirectory = Path.Combine(Path.GetTempPath(), $"{FileName} {DateTime.Now.ToString("dd-MM-yyyy HH.mm.ss", CultureInfo.InvariantCulture)}");
            Directory.CreateDirectory(_exportDirectory);

            // The thread is created against ServerId. It is stored in a field so that Dispose can
            // unsubscribe from it and shut it down.
            _mapImportCommThread = _mapUserControlContentHolder.MapUserControl.CommController.CreateCommThread("MapImportCommThread", ServerId);

            if (_mapImportCommThread.Running)
            {
                // The handlers are attached before the requests are sent, so replies cannot arrive
                // unobserved.
                _mapImportCommThread.GetObjectEvent += MapImportCommThread_GetObjectEvent;
                _mapImportCommThread.GetAllObjectsOnVisualElementEvent += MapImportCommThread_GetAllObjectsOnVisualElementEvent;

                // Both requests carry the same request number. The handlers tell the replies apart
                // by which event fires, not by this id.
                int requestId = _mapImportCommThread.RequestNumber;
                _mapImportCommThread.BeginGetObject(requestId, MapId, VideoOS.RemoteClient.Plugin.Map.Constants.objectTypeMap, null, null, Guid.Empty);
                _mapImportCommThread.BeginGetAllObjectsOnVisualElement(requestId, MapId);
            }
            else
            {
                throw new InvalidOperationException($"{NameOfMapType} data cannot be saved because the map connection is not running.");
            }

            // Blocks this worker until UpdateExportProgress signals that both the image and the
            // devices have been handled.
            _saveWaitHandle.WaitOne();
            // _exportFailed is volatile because the comm handlers set it on another thread before
            // they signal the wait handle.
            if (_exportFailed)
            {
                throw new InvalidOperationException($"{NameOfMapType} data cannot be saved because the map export failed.");
            }

            // This point is reached only after the image handler has written the PNG this method
            // reads.
            result = await CreateImageLayerAndRepository();
        }, TimeSpan.FromSeconds(1));

        return result;
    }

    /// <summary>
    /// Copies the exported PNG into the new layer's file repository. Scaled previews are added when
    /// the image is large: an image whose longer side is over 2000 px gets a 1000 px medium and a
    /// 200 px small file. Example: 3000 px gives three files, 800 px gives the original plus small,
    /// and 400 px gives only the original. The layer's extent is placed at ClickedPoint using the
    /// image's pixel size, and its level comes from the building's selected level, if there is one.
    /// </summary>
    private async Task<ImageMapLayer> CreateImageLayerAndRepository()
    {
        //Create layer
        ImageMapLayer newImageMapLayer = new ImageMapLayer(GisMapModel);

        //Create repository and add exported files
        List<string> fileNames = new List<string>();
        // The cast assumes an ImageMapLayer creates a FileRepository. The first entry in FileNames
        // is the copied original.
        FileRepository repository = (FileRepository)newImageMapLayer.CreateRepository();
        string path = await FileCopy.CopyFileAsync(_exportDirectory + @"\" + FileName + ".png", repository.SourceDirectory);
        fileNames.Add(path);
        repository.Name = Path.GetFileName(Path.Combine(_exportDirectory, $"{FileName}.png"));
        repository.PrimaryFileName = Path.GetFileName(Path.Combine(_exportDirectory, $"{FileName}.png"));

        BitmapImage bitmap = new BitmapImage();
        bitmap.BeginInit();
        // OnLoad reads the whole file during EndInit, so the temp PNG is not held open afterward.
        // Freeze makes the bitmap usable across threads.
        bitmap.CacheOption = BitmapCacheOption.OnLoad;
        bitmap.UriSource = new Uri(Path.Combine(_exportDirectory, $"{FileName}.png"));
        bitmap.EndInit();
        bitmap.Freeze();

        if (Math.Max(bitmap.PixelWidth, bitmap.PixelHeight) > 2000)
        {
            RenderTargetBitmap mediumBitmap = GeneratePreviewImage(bitmap, 1000);
            string destinationFilePath = Path.Combine(repository.SourceDirectory, $"{Path.GetFileNameWithoutExtension(Path.Combine(_exportDirectory, $"{FileName}.png"))}_medium.png");
            SaveBitmapToPng(mediumBitmap, destinationFilePath);
            fileNames.Add(destinationFilePath);
        }

        if (Math.Max(bitmap.PixelWidth, bitmap.PixelHeight) > 500)
        {
            RenderTargetBitmap thumbnailBitmap = GeneratePreviewImage(bitmap, 200);
            string destinationFilePath = Path.Combine(repository.SourceDirectory, $"{Path.GetFileNameWithoutExtension(Path.Combine(_exportDirectory, $"{FileName}.png"))}_small.png");
            SaveBitmapToPng(thumbnailBitmap, destinationFilePath);
            fileNames.Add(destinationFilePath);
        }

        repository.FileNames = fileNames.ToArray();
        repository.OriginalPath = Path.GetDirectoryName(Path.Combine(_exportDirectory, $"{FileName}.png"));
        await newImageMapLayer.AddRepositoryDataAsync(repository, GisMapModel.UiContext);
        newImageMapLayer.RepositoryId = repository.Id;
        newImageMapLayer.Extent = GisMapViewModel.MapExtentManager.CreateExtentForNewImage(ClickedPoint, new Size(bitmap.PixelWidth, bitmap.PixelHeight));
        newImageMapLayer.Level = AddLayerViewModel.Building?.SelectedLevel;

        //Save _mapId to be able to avoid importing same map multiple times
        if (!MigrateLegacyMapSettings.ImportedAlreadyMaps.Contains(_mapId))
        {
            MigrateLegacyMapSettings.ImportedAlreadyMaps.Add(_mapId);
            MigrateLegacyMapSettings.SaveSettings();
            DidAddMapIdToImportedAlreadyMaps = true;
        }

        return newImageMapLayer;
    }

    /// <summary>
    /// The data is ready when FileName is not blank and MapId is not null. Both property setters
    /// call this, so IsDataReady tracks every change to either property.
    /// </summary>
    private void UpdateIsDataReady()
    {
        if (!string.IsNullOrWhiteSpace(FileName) && MapId != null)
        {
            IsDataReady = true;
        }
        else
        {
            IsDataReady = false;
        }
    }

    /// <summary>
    /// Draws the bitmap into a DrawingVisual at the size GetRenderSize gives and renders it into a
    /// frozen 96-DPI Pbgra32 bitmap. The width and height are truncated to integers, so 749.9
    /// becomes 749.
    /// </summary>
    public static RenderTargetBitmap GeneratePreviewImage(BitmapImage bitmap, int maxWidthHeight)
    {
        Size renderSize = GetRenderSize(bitmap, maxWidthHeight);
        RenderTargetBitmap renderTargetBitmap;
        DrawingVisual drawingVisual = new DrawingVisual();
        using (DrawingContext drawingContext = drawingVisual.RenderOpen())
        {
            drawingContext.DrawImage(bitmap, new Rect { Width = renderSize.Width, Height = renderSize.Height });
        }

        renderTargetBitmap = new RenderTargetBitmap((int)renderSize.Width, (int)renderSize.Height, DefaultPPIHorizontal, DefaultPPIVertical, PixelFormats.Pbgra32);
        renderTargetBitmap.Render(drawingVisual);
        renderTargetBitmap.Freeze();

        return renderTargetBitmap;
    }

    /// <summary>
    /// Scales the longer side to maxWidthHeight and keeps the aspect ratio. Example: 4000x3000 with
    /// a limit of 1000 gives a factor of 4, so 1000x750. Square images take the height branch, so
    /// 600x600 with a limit of 200 gives 200x200. Images smaller than the limit are scaled up.
    /// </summary>
    private static Size GetRenderSize(BitmapImage bitmap, int maxWidthHeight)
    {
        Size renderSize = new Size();
        if (bitmap.PixelWidth > bitmap.PixelHeight)
        {
            double factor = (double)bitmap.PixelWidth / maxWidthHeight;
            renderSize.Width = maxWidthHeight;
            renderSize.Height = bitmap.PixelHeight / factor;
        }
        else
        {
            double factor = (double)bitmap.PixelHeight / maxWidthHeight;
            renderSize.Height = maxWidthHeight;
            renderSize.Width = bitmap.PixelWidth / factor;
        }

        return renderSize;
    }
    /// <summary>
    /// File.OpenWrite does not truncate an existing file. The encoded PNG overwrites the existing
    /// file from its start.
    /// </summary>
    private static void SaveBitmapToPng(RenderTargetBitmap bitmap, string destinationFilePath)
    {
        PngBitmapEncoder encoder = new PngBitmapEncoder();
        BitmapFrame outputFrame = BitmapFrame.Create(bitmap);
        encoder.Frames.Add(outputFrame);

        using (FileStream file = File.OpenWrite(destinationFilePath))
        {
            encoder.Save(file);
        }
    }

    //Handle commthread export
    private readonly object _lockObject = new object();
    /// <summary>
    /// True from the start of SaveAsync until both replies are handled. UpdateExportProgress
    /// compares its old and new value so that the handle is signaled once, on that transition.
    /// </summary>
    private bool _exportInProgress;
    private string _exportDirectory;
    private bool _mapImageExported;
    private bool _devicesExported;
    private volatile bool _exportFailed;
    /// <summary>
    /// Map size in DIPs, set by SaveImage. CalculatePositionForExport and
    /// GetViewZoneFromVisualElement divide by it when scaling positions and view zones.
    /// </summary>
    private Size _mapSize;
    /// <summary>
    /// Device replies whose type string is in this list are dropped, not exported as plugin
    /// entries.
    /// </summary>
    private readonly List<string> _ignoredMapObjectIds = new List<string>
    {
        "d813a612-a715-4728-9a1f-dea3c5f2b510",
        "2453bc00-4d50-43c0-bf22-9f9eddd49e28",
        "fb908a91-c777-4b52-8ebc-b529b44093c4"
    };

    /// <summary>
    /// AutoResetEvent: one Set releases the single waiting SaveAsync worker and then resets.
    /// </summary>
    private AutoResetEvent _saveWaitHandle = new AutoResetEvent(false);

    private static readonly int DefaultPPIHorizontal = 96;
    private static readonly int DefaultPPIVertical = 96;

    /// <summary>
    /// Handles the map object reply by pulling the base64 image out of its display XML and saving
    /// it. On any error it marks the export failed and rethrows. The finally block still marks the
    /// image as handled, so the waiting save wakes up and reports the failure instead of blocking
    /// forever.
    /// </summary>
    private void MapImportCommThread_GetObjectEvent(MapCommandToken.VisualElement visualElement, int requestID)
    {
        try
        {
            //Save map image to file
            string imageString = XMLHandling.ReadSingleXMLElement(visualElement.DisplayXML, Constants.MapImageXMLElementName);
            SaveImage(imageString);
        }
        catch
        {
            _exportFailed = true;
            throw;
        }
        finally
        {
            // The lock keeps the two handlers from updating the flags and checking completion at
            // the same time. Without it, both could miss the moment when both flags are set.
            lock (_lockObject)
            {
                _mapImageExported = true;
                UpdateExportProgress();
            }
        }
    }

    /// <summary>
    /// Writes the decoded bytes as "{FileName}.png" in the export folder. It then converts the
    /// image size to DIPs by dividing by the stored resolution and multiplying by 96. Example: 1920
    /// px at 192 DPI gives 960 DIPs, and at 96 DPI it stays 1920.
    /// </summary>
    private void SaveImage(string imageString)
    {
        byte[] ImageBytes = Convert.FromBase64String(imageString);
        File.WriteAllBytes(Path.Combine(_exportDirectory, $"{FileName}.png"), ImageBytes);
        using (MemoryStream ms = new MemoryStream(ImageBytes))
        {
            System.Drawing.Image image = System.Drawing.Image.FromStream(ms);
            //Map size in legacy map is only based on image resolution
            //Convert from image pixels to device independent pixels (DIPs)
            float width = image.Width / image.HorizontalResolution * DefaultPPIHorizontal;
            float height = image.Height / image.VerticalResolution * DefaultPPIVertical;

            _mapSize = new Size(width, height);
        }
    }

    /// <summary>
    /// Turns every object on the legacy map into an exportable device and builds the devices XML.
    /// Elements with no ID are skipped. Cameras, microphones, outputs and access control units map
    /// to their own types. Any other type not in the ignore list becomes a plugin entry, with its
    /// type string as the plugin id. Errors and signaling follow the same pattern as the image
    /// handler.
    /// </summary>
    private void MapImportCommThread_GetAllObjectsOnVisualElementEvent(MapCommandToken.VisualElement[] response, int requestID)
    {
        try
        {
            //Convert map devices into PackagedDevices
            List<ExportableDevice> devices = new List<ExportableDevice>();
            foreach (MapCommandToken.VisualElement visualElement in response)
            {
                if (visualElement.ID == null)
                {
                    continue;
                }

                string visualElementId = visualElement.ID.Type.ToString();
                if (visualElementId.Equals(Constants.objectTypeCamera))
                {
                    ActiveViewZone activeViewZone = GetViewZoneFromVisualElement(visualElement);
                    PositionMapRemote position = CalculatePositionForExport(visualElement);

                    devices.Add(new ExportableCamera(visualElement.ID.ID, ServerId.ToString(), visualElement.Name, position, activeViewZone));
                }
                else if (visualElementId.Equals(Constants.objectTypeMicrophone))
                {
                    PositionMapRemote position = CalculatePositionForExport(visualElement);

                    devices.Add(new ExportableMicrophone(visualElement.ID.ID, ServerId.ToString(), visualElement.Name, position));
                }
                else if (visualElementId.Equals(Constants.objectTypeOutput))
                {
                    PositionMapRemote position = CalculatePositionForExport(visualElement);

                    devices.Add(new ExportableOutput(visualElement.ID.ID, ServerId.ToString(), visualElement.Name, position));
                }
                else if (visualElementId.Equals(Constants.objectTypeAccessControlUnit))
                {
                    PositionMapRemote position = CalculatePositionForExport(visualElement);

                    devices.Add(new ExportableAccessControlUnit(visualElement.ID.ID, ServerId.ToString(), visualElement.Name, position));
                }
                else if (!_ignoredMapObjectIds.Contains(visualElementId))
                {
                    PositionMapRemote position = CalculatePositionForExport(visualElement);

                    devices.Add(new ExportablePlugin(visualElement.ID.ID, visualElementId, ServerId.ToString(), visualElement.Name, position));
                }
            }

            GenerateXML(devices);
        }
        catch
        {
            _exportFailed = true;
            throw;
        }
        finally
        {
            lock (_lockObject)
            {
                _devicesExported = true;
                UpdateExportProgress();
            }
        }
    }

    /// <summary>
    /// Must be called inside the lock. It signals the wait handle only when the export was in
    /// progress and now both flags are set, so a second call after completion does nothing.
    /// </summary>
    private void UpdateExportProgress()
    {
        bool wasExporting = _exportInProgress;
        _exportInProgress = !_mapImageExported || !_devicesExported;

        if (wasExporting && !_exportInProgress)
        {
            _saveWaitHandle.Set();
        }
    }

    /// <summary>
    /// The legacy position's Longitude is scaled against the map height and becomes Y, stored as
    /// Latitude. Its Latitude is scaled against the width and becomes X, stored as Longitude.
    /// Example: Longitude 480 on a 960-high map gives Y 499.5.
    /// </summary>
    private PositionMapRemote CalculatePositionForExport(MapCommandToken.VisualElement visualElement)
    {
        PositionMapRemote position = visualElement.Bounds.UpperLeftOrCenterPosition;
        double featureLongitude = position.Longitude;
        double featureLatitude = position.Latitude;

        //Transform X and Y coordinates to a relative transformation where the map is 999 x 999,  with the top left corner as point of origin (0,0)
        double transformedY = CalculateRelativeLength(featureLongitude, _mapSize.Height);
        double transformedX = CalculateRelativeLength(featureLatitude, _mapSize.Width);

        return new PositionMapRemote
        {
            Latitude = transformedY,
            Longitude = transformedX
        };
    }

    /// <summary>
    /// Returns null when the view zone is hidden. bool.Parse throws if the element is missing or is
    /// not "True" or "False". Without a view path, the depth and width come from the icon size
    /// index. Example: index 2 gives depth 80 - 27.2 = 52.8 and width 2*3 + 2 = 8.
    /// </summary>
    private ActiveViewZone GetViewZoneFromVisualElement(MapCommandToken.VisualElement visualElement)
    {
        //Get active viewzone, if any
        string visibleString = XMLHandling.ReadSingleXMLElement(visualElement.DisplayXML, Constants.ViewzoneVisibleXMLElementName);
        bool viewzoneVisible = bool.Parse(visibleString);

        if (!viewzoneVisible)
        {
            return null;
        }
        
        string viewpathString = XMLHandling.ReadSingleXMLElement(visualElement.DisplayXML, Constants.ViewzonePathXMLElementName);
        //If no viewpath string
        //- Create an estimate packaged viewpath from the icon size
        double viewZoneDepthMRC;
        double viewZoneWidthMRC;
        if (!string.IsNullOrEmpty(viewpathString))
        {
            PathGeometry viewpath = XamlHandling.CreatePathGeometry(viewpathString);
            Rect bounds = viewpath.Bounds;
            viewZoneDepthMRC = bounds.Size.Height;
            viewZoneWidthMRC = bounds.Size.Width;
        }
        else
        {
            int iconSizeIndex = int.Parse(XMLHandling.ReadSingleXMLElement(visualElement.DisplayXML, Constants.IconSizeIndexXMLElementName), CultureInfo.InvariantCulture);

            viewZoneDepthMRC = 80 - 13.6 * iconSizeIndex;
            viewZoneWidthMRC = 2 * (5 - iconSizeIndex) + 2;
        }

        // This value is the view zone depth, scaled against the map width. It is passed as the
        // depth argument.
        double width = CalculateRelativeLength(viewZoneDepthMRC, _mapSize.Width);
        // Turns the legacy angle into radians measured the other way round, offset by 270 degrees.
        // Example: 270 gives 0, and 180 gives π/2.
        double direction = -(visualElement.Bounds.UpperLeftOrCenterPosition.Angle - 270) * Math.PI / 180;
        // The full opening angle in radians from the zone's width and depth. Example: width 8 and
        // depth 52.8 give 2*atan(0.0758), about 0.151. It is stored as the view zone's Width.
        double angle = 2 * Math.Atan(viewZoneWidthMRC * 0.5 / viewZoneDepthMRC);

        return new ActiveViewZone(direction, width, angle);
    }

    /// <summary>
    /// Maps a DIP length onto the 999-unit frame. Example: 480 of 960 gives 499.5. A reference
    /// length of zero gives infinity or NaN rather than an exception.
    /// </summary>
    private double CalculateRelativeLength(double actualLength, double referenceLength)
    {
        //As width/height of the map is 999 x 999, (0,0) is top left
        return actualLength * 999 / referenceLength;
    }

    /// <summary>
    /// Writes one device element per device, with X taken from Position.Longitude and Y from
    /// Position.Latitude. LINQ to XML drops null content, so the fov element appears only for
    /// cameras with a visible view zone. The pluginId attribute appears only for plugin entries.
    /// </summary>
    private void GenerateXML(List<ExportableDevice> devices)
    {
        _devicesXML = new XElement("devices",
                    from device in devices
                    select new XElement("device",
                        new XAttribute("id", device.Id),
                        new XAttribute("serverId", device.ServerId),
                        new XAttribute("type", device.DeviceTypeName),
                        new XAttribute("name", device.Name),
                        new XAttribute("X", device.Position.Longitude),
                        new XAttribute("Y", device.Position.Latitude),
                        device is ExportableCamera exportableCamera && exportableCamera.ActiveViewZone != null ? new XElement("fov",
                            new XAttribute("direction", exportableCamera.ActiveViewZone.Direction),
                            new XAttribute("depth", exportableCamera.ActiveViewZone.Depth),
                            new XAttribute("width", exportableCamera.ActiveViewZone.Width))
                        : null,
                        device is ExportablePlugin exportablePlugin && exportablePlugin.PluginId != null ? new XAttribute("pluginId", exportablePlugin.PluginId)
                        : null));
    }

    //Private classes for XML
    private abstract class ExportableDevice
    {
        /// <summary>
        /// Legacy object id of the device, written as the XML id attribute.
        /// </summary>
        public string Id { get; }
        public string ServerId { get; }
        public string Name { get; }
        /// <summary>
        /// Set by each subclass constructor from the DeviceType enum name. It is written as the XML
        /// type attribute.
        /// </summary>
        public string DeviceTypeName { get; protected set; }
        /// <summary>
        /// Position already scaled to the 999-unit frame, with X in Longitude and Y in Latitude.
        /// </summary>
        public PositionMapRemote Position { get; }

        public ExportableDevice(string id, string serverId, string name, PositionMapRemote position)
        {
            Id = id;
            ServerId = serverId;
            Name = name;
            Position = position;
        }
    }

    /// <summary>
    /// Direction is in radians. Depth is the scaled zone depth. Width holds the opening angle in
    /// radians, as GetViewZoneFromVisualElement passes it.
    /// </summary>
    private class ActiveViewZone
    {
        public double Direction { get; }
        public double Depth { get; }
        public double Width { get; }

        public ActiveViewZone(double direction, double depth, double width)
        {
            Direction = direction;
            Depth = depth;
            Width = width;
        }
    }

    private class ExportableCamera : ExportableDevice
    {
        /// <summary>
        /// Null when the legacy view zone is hidden. In that case no fov element is written.
        /// </summary>
        public ActiveViewZone ActiveViewZone { get; }
        public ExportableCamera(string id, string serverId, string name, PositionMapRemote position, ActiveViewZone activeViewZone) : base(id, serverId, name, position)
        {
            DeviceTypeName = DeviceType.Camera.ToString();
            ActiveViewZone = activeViewZone;
        }
    }
    private class ExportableMicrophone : ExportableDevice
    {
        public ExportableMicrophone(string id, string serverId, string name, PositionMapRemote position) : base(id, serverId, name, position)
        {
            DeviceTypeName = DeviceType.Microphone.ToString();
        }
    }
    private class ExportableOutput : ExportableDevice
    {
        public ExportableOutput(string id, string serverId, string name, PositionMapRemote position) : base(id, serverId, name, position)
        {
            DeviceTypeName = DeviceType.Output.ToString();
        }
    }
    private class ExportablePlugin : ExportableDevice
    {
        /// <summary>
        /// The legacy element's type string, written as the pluginId attribute.
        /// </summary>
        public string PluginId { get; }
        public ExportablePlugin(string id, string pluginId, string serverId, string name, PositionMapRemote position) : base(id, serverId, name, position)
        {
            DeviceTypeName = DeviceType.Plugin.ToString();
            PluginId = pluginId;
        }
    }
    private class ExportableAccessControlUnit : ExportableDevice
    {
        public ExportableAccessControlUnit(string id, string serverId, string name, PositionMapRemote position) : base(id, serverId, name, position)
        {
            DeviceTypeName = DeviceType.AcUnit.ToString();
        }
    }

    //Hold the map until we found and list used devices
    private MapContentHolder _mapUserControlContentHolder;

    /// <summary>
    /// Runs regardless of the disposing flag. It unsubscribes the handlers before shutting the comm
    /// thread down, so no late reply reaches this instance. It also closes the content holder made
    /// by InitializeLegacyMapSelector.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        _saveWaitHandle.Dispose();
        if (_mapImportCommThread != null)
        {
            _mapImportCommThread.GetObjectEvent -= MapImportCommThread_GetObjectEvent;
            _mapImportCommThread.GetAllObjectsOnVisualElementEvent -= MapImportCommThread_GetAllObjectsOnVisualElementEvent;
            _mapImportCommThread.ShutDown();
            _mapImportCommThread = null;
        }

        if (_mapUserControlContentHolder != null)
        {
            _mapUserControlContentHolder.Close();
            _mapUserControlContentHolder = null;
        }
    }

    //CommThread for map communication
    private CommThread _mapImportCommThread = null;
    #endregion
}
