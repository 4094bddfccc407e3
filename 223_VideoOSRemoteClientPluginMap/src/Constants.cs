using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.Platform;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.Shared;

namespace VideoOS.RemoteClient.Plugin.Map
{
    /// <summary>
    /// Shared identifiers, names and limits of the map plug-in. The element type ids and the display XML element names are
    /// the map data's own format: the same values as the mobile client's map items (VideoOS.Mobile.Portable.Maps.MapItemConstants)
    /// and the event server's VisualElementObjectTypes; the service type, limits, log name and server operation names are those
    /// of the camera navigator, which reads the same map service. The status states are the event server's map state types
    /// (VisualElementStateTypes), the plug-in kinds the event server's (048 MapPluginKinds); the resource, cursor, icon and GUID
    /// helpers are those of the client's other WPF plug-in (the video wall's Constants). Sizes, strokes, colours and the other
    /// layout values that the tree does not hold are the plug-in's own.
    /// </summary>
    internal static class Constants
    {
        /// <summary>Service type used to look up the map service registrations of a server.</summary>
        internal static readonly Guid ServiceTypeMapService = new Guid("08AB8F23-9AEF-4298-9CAA-F39259FE7CDA");

        /// <summary>Largest object graph that one map service reply may hold.</summary>
        internal const int MaxCommItems = 1000000;

        /// <summary>Send timeout of the map and status service calls, in milliseconds (the client configuration's MapCommSendTimeout).</summary>
        internal static int CommSendTimeout => ClientApplicationConfiguration.MapCommSendTimeout;

        internal const string LogClientLogName = "ClientLogger";

        /// <summary>
        /// The icon that an output element shows on the map. The display XML keeps it as a string (ConvertToOutputIconType and
        /// ConvertFromOutputIconType); these values are the plug-in's own.
        /// </summary>
        internal enum OutputIconType
        {
            NotOutput,
            Lamp,
            Door,
            Gate,
            Switch
        }

        #region Map Server Operations
        internal const string ServerOperationCreated = "created";
        internal const string ServerOperationRead = "read";
        internal const string ServerOperationUpdated = "updated";
        internal const string ServerOperationDeleted = "deleted";
        #endregion Map Server Operations

        #region Element type ids (string form of the map service's type Guids)
        internal const string objectTypeCamera = "b1e26e7d-2d8e-4ad0-93b1-7d19430d0e2c";
        internal const string objectTypeEvent = "0227e646-971c-44e0-9a1e-627b08abe8c6";
        internal const string objectTypeHotzone = "fb908a91-c777-4b52-8ebc-b529b44093c4";
        internal const string objectTypeInterconnectedHardware = "c55a0485-ffdf-46fa-8560-442148655b22";
        internal const string objectTypeMap = "da39f4ca-20fc-48ab-82cf-8508bbb7e67a";
        internal const string objectTypeMicrophone = "4f844d02-ca9f-4e09-a0c2-f4902a3311b3";
        internal const string objectTypeOutput = "42ac21f4-40dd-4d9a-b2b7-a189e79be1cb";
        internal const string objectTypePTZCamera = "9b936e2e-d2f4-4a25-a916-fd3ace512dc9";
        internal const string objectTypePTZPreset = "400fa107-d05b-4351-a41a-87906c4cb010";
        internal const string objectTypePlugIn = "a68dc519-b4ba-4c89-b9bb-e96b0c1ca264";
        internal const string objectTypeServer = "24d03365-3ab2-4429-a4e9-190472ae72ae";
        internal const string objectTypeSpeaker = "2453bc00-4d50-43c0-bf22-9f9eddd49e28";
        internal const string objectTypeText = "d813a612-a715-4728-9a1f-dea3c5f2b510";
        #endregion

        #region Display XML element names
        internal const string Outputiconelementname = "OutputIcon";
        internal const string CanvasPanXXMLElementName = "CanvasPanX";
        internal const string CanvasPanYXMLElementName = "CanvasPanY";
        internal const string CanvasZoomCenterXXMLElementName = "CanvasZoomCenterX";
        internal const string CanvasZoomCenterYXMLElementName = "CanvasZoomCenterY";
        internal const string CanvasZoomScaleXXMLElementName = "CanvasZoomScaleX";
        internal const string CanvasZoomScaleYXMLElementName = "CanvasZoomScaleY";
        internal const string ControlHeightXMLElementName = "ControlHeight";
        internal const string ControlRelocateXMLElementName = "RelocateControl";
        internal const string ControlWidthXMLElementName = "ControlWidth";
        internal const string DisplayXMLRootName = "DisplayXml";
        internal const string HotzoneFillXMLElementName = "HotzoneFill";
        internal const string HotzonePathXMLElementName = "HotzonePath";
        internal const string HotzoneStrokeDashArrayXMLElementName = "HotzoneStrokeDashArray";
        internal const string HotzoneStrokeDashCapXMLElementName = "HotzoneStrokeDashCap";
        internal const string HotzoneStrokeThicknessXMLElementName = "HotzoneStrokeThickness";
        internal const string HotzoneStrokeXMLElementName = "HotzoneStroke";
        internal const string HotzoneZIndexXMLElementName = "HotzoneZIndex";
        internal const string IconSizeIndexXMLElementName = "IconSizeIndex";
        internal const string LockedCanvasCornerXMLElementName = "LockedCorner";
        internal const string LockedCanvasHeightXMLElementName = "LockedHeight";
        internal const string LockedCanvasWidthXMLElementName = "LockedWidth";
        internal const string MapImageXMLElementName = "MapImage";
        internal const string PtZPresetFillXMLElementName = "PtzPresetFill";
        internal const string PtzPresetIsHomeXMLElementName = "PtzPresetIsHome";
        internal const string PtzPresetPathXMLElementName = "PtzPresetPath";
        internal const string TextblockAcceptsReturnXMLElementName = "TextBlockAcceptsReturn";
        internal const string TextblockAcceptsTabXMLElementName = "TextBlockAcceptsTab";
        internal const string TextblockBackgroundXMLElementName = "TextBlockBackground";
        internal const string TextblockBorderBrushXMLElementName = "TextBlockBorderBrush";
        internal const string TextblockBorderThicknessXMLElementName = "TextBlockBorderThickness";
        internal const string TextblockFontFamilyXMLElementName = "TextBlockFontFamily";
        internal const string TextblockFontSizeXMLElementName = "TextBlockFontSize";
        internal const string TextblockFontStyleXMLElementName = "TextBlockFontStyle";
        internal const string TextblockFontWeightXMLElementName = "TextBlockFontWeight";
        internal const string TextblockForegroundXMLElementName = "TextBlockForeground";
        internal const string TextblockIsHitTestVisibleXMLElementName = "TextBlockIsHitTestVisible";
        internal const string TextblockIsReadOnlyXMLElementName = "TextBlockIsReadOnly";
        internal const string TextblockIsUndoEnabledXMLElementName = "TextBlockIsUndoEnabled";
        internal const string TextblockTextDecorationsXMLElementName = "TextBlockTextDecorations";
        internal const string TextblockTextHasChangedXMLElementName = "TextBlockTextHasChanged";
        internal const string TextblockTextXMLElementName = "TextBlockText";
        internal const string ViewzoneFillXMLElementName = "ViewZoneFill";
        internal const string ViewzonePathXMLElementName = "ViewZonePath";
        internal const string ViewzoneStrokeThicknessXMLElementName = "ViewZoneStrokeThickness";
        internal const string ViewzoneVisibleXMLElementName = "ViewZoneVisible";
        #endregion
            #region Status states (the event server's map state types)
        internal static readonly Guid StatusStateOK = new Guid("8f889129-4002-49be-9a35-34b4a9afd465");
        internal static readonly Guid StatusStateError = new Guid("d2ed62fc-34f4-4b3f-bef8-1b3e55ac879a");
        internal static readonly Guid StatusStateWarning = new Guid("ce718d04-7e4b-4183-9bd1-204923d48c29");
        internal static readonly Guid StatusStateDisabled = new Guid("28606af3-8e94-4103-b4d1-390f38d97ef0");
        internal static readonly Guid StatusStateUnknown = new Guid("1bd9473c-40fd-48ec-9391-395756c0f130");
        #endregion

        #region Map plug-in kinds (the event server's)
        internal static Guid DrarivelPluginKind => VideoOS.EventServer.Shared.Map.MapPluginKinds.DrarivelPluginKind;
        internal static Guid AccessControlPluginKind => VideoOS.EventServer.Shared.Map.MapPluginKinds.AccessControlPluginKind;

        // The type of an access control unit on a map: the access control map plug-in's kind (the Smart Map's legacy map
        // import tells the units apart by it).
        internal static string objectTypeAccessControlUnit => AccessControlPluginKind.ToString();
        #endregion

        #region Ids of the plug-in's own
        /// <summary>The element selector's folder nodes (camera groups and the like).</summary>
        internal const string elementSelectorFolder = "6130b78d-d5e0-4a97-951a-32c2c84635fc";
        /// <summary>The send-to targets "main window" and "new floating window" of the context menu.</summary>
        internal const string ContextMenuOpenMain = "92bd0cb8-ce26-4d0b-9329-63bf5f19444f";
        internal const string ContextMenuOpenFloating = "b6e419b5-cbcd-408f-a350-7c2c556fd3e3";
        /// <summary>The message that a map posts when a plug-in element is selected on it.</summary>
        internal const string DrarivelObjectSelectedMessage = "VideoOS.RemoteClient.Plugin.Map.DrarivelObjectSelected";
        /// <summary>Ids of elements made on the map and not yet stored by the map service start with this.</summary>
        internal const string TempVisualElementIdPrefix = "temp_";
        /// <summary>The names of the resize dots of hot zones, view zones and PTZ presets.</summary>
        internal const string HotzoneDotName = "HotzoneDot";
        internal const string ViewZoneDotName = "ViewZoneDot";
        internal const string PtzpresetDotName = "PtzPresetDot";
        #endregion

        #region Resources
        /// <summary>Resource path of the map plug-in's WPF resources.</summary>
        internal const string ResourcePath = "pack://application:,,,/VideoOS.RemoteClient.Plugin.Map;component/Resources/";
        internal const string ResourceIcons = "Icons/";
        internal const string ResourceCursors = "Cursors/";
        /// <summary>The output icon that new outputs get, as the display XML keeps it.</summary>
        internal static string OutputLamp => ConvertFromOutputIconType(OutputIconType.Lamp);
        internal const string FontFamilyName = "Segoe UI";
        #endregion

        #region Layout
        internal const int MaxCommErrorInterval = 60000;
        internal const int MaxCamerasOnCreatedFloatingWindow = 16;
        internal const int ContextMenuZoomFactor = 120;
        internal const double ObjectMargin = 2.0;
        /// <summary>Image pixels per template unit: WPF's 96 dpi against the 72 dpi of the map images.</summary>
        internal const double ScalingFactor = 96.0 / 72.0;
        internal const bool MapUseMoore = true;
        internal const double InitialScaleX = 1.0;
        internal const double InitialScaleY = 1.0;
        internal const double InitialCenterX = 0.0;
        internal const double InitialCenterY = 0.0;
        internal const double InitialPanX = 0.0;
        internal const double InitialPanY = 0.0;
        internal const double InitialLockedWidth = 0.0;
        internal const double InitialLockedHeight = 0.0;
        internal static Point InitialLockedCorner => new Point(0, 0);
        internal const double PathWidthHeight = 10.0;
        internal const double ViewzonePTZPresetDOTWidthHeight = 10.0;
        internal const double ViewzoneMinHeight = 10.0;
        internal const double HotzoneStandardStroke = 2.0;
        internal const double HotzoneStartPointStroke = 1.0;
        internal const double HotzoneStartPointWidthHeight = 10.0;
        internal const double PTZPresetSize = 30.0;
        internal const double PTZPresetHeight = 60.0;
        internal const double PTZPresetDistanceFromCamera = 60.0;
        internal const double PTZPresetMaxAngleBetweenPresets = 45.0;
        internal const int PTZPresetMaxCount = 50;
        /// <summary>A transparent path (fill, geometry) and a control template holding it: the click area of an element.</summary>
        internal const string PathTemplate = "<Path xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" Fill=\"{0}\" Data=\"{1}\" Stretch=\"None\" />";
        internal const string ControlTemplateEmpty = "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" TargetType=\"Control\">{0}</ControlTemplate>";
        internal const string ControlTemplateWithPath = "<ControlTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" TargetType=\"Control\"><Path Fill=\"Transparent\" Data=\"{0}\" /></ControlTemplate>";
        #endregion

        #region Status visualization
        internal static Brush StatusStrokeOK => Brushes.Transparent;
        internal const double StatusStrokeThicknessOK = 0.0;
        internal static DoubleCollection StatusStrokeDashesOK => new DoubleCollection();
        internal static Brush StatusStrokeHotZoneOK => Brushes.Transparent;
        internal static Brush TreeStatusBrushOk => Brushes.Black;
        internal const string StatusVisualizationLineSolid = "Solid";
        internal const string StatusVisualizationLineDashes = "Dashes";
        internal const string StatusVisualizationLineDashDot = "DashDot";
        internal const string StatusVisualizationLineDashDotDot = "DashDotDot";
        internal const string StatusVisualizationLineDotted = "Dotted";
        internal static DoubleCollection StatusLineDashesSolid => new DoubleCollection();
        internal static DoubleCollection StatusLineDashesDashes => new DoubleCollection { 4, 2 };
        internal static DoubleCollection StatusLineDashesDashDot => new DoubleCollection { 4, 2, 1, 2 };
        internal static DoubleCollection StatusLineDashesDashDotDot => new DoubleCollection { 4, 2, 1, 2, 1, 2 };
        internal static DoubleCollection StatusLineDashesDotted => new DoubleCollection { 1, 2 };
        /// <summary>Blink intervals in milliseconds; 0 is a line that does not blink.</summary>
        internal const int StatusVisualizationSpeedFixed = 0;
        internal const int StatusVisualizationSpeedSlow = 1000;
        internal const int StatusVisualizationSpeedModerate = 500;
        internal const int StatusVisualizationSpeedFast = 250;
        internal const string StatusVisualizationDefaultErrorLineColor = "#FFFF0000";
        internal const string StatusVisualizationDefaultErrorLineType = StatusVisualizationLineSolid;
        internal const int StatusVisualizationDefaultErrorLineWidth = 3;
        internal const int StatusVisualizationDefaultErrorLineBlinkInterval = StatusVisualizationSpeedModerate;
        internal const string StatusVisualizationDefaultWarningLineColor = "#FFFFA500";
        internal const string StatusVisualizationDefaultWarningLineType = StatusVisualizationLineSolid;
        internal const int StatusVisualizationDefaultWarningLineWidth = 3;
        internal const int StatusVisualizationDefaultWarningLineBlinkInterval = StatusVisualizationSpeedFixed;
        internal const string StatusVisualizationDefaultAlarmsLineColor = "#FFFF0000";
        internal const string StatusVisualizationDefaultAlarmsLineType = StatusVisualizationLineDashes;
        internal const int StatusVisualizationDefaultAlarmsLineWidth = 3;
        internal const int StatusVisualizationDefaultAlarmsLineBlinkInterval = StatusVisualizationSpeedFast;
        internal const string StatusVisualizationDefaultSuppressLineColor = "#FF808080";
        internal const string StatusVisualizationDefaultSuppressLineType = StatusVisualizationLineDotted;
        internal const int StatusVisualizationDefaultSuppressLineWidth = 2;
        internal const int StatusVisualizationDefaultSuppressLineBlinkInterval = StatusVisualizationSpeedFixed;
        internal const string StatusVisualizationDefaultDisabledLineColor = "#FF808080";
        internal const string StatusVisualizationDefaultDisabledLineType = StatusVisualizationLineDashDot;
        internal const int StatusVisualizationDefaultDisabledLineWidth = 2;
        internal const int StatusVisualizationDefaultDisabledLineBlinkInterval = StatusVisualizationSpeedFixed;
        #endregion

        /// <summary>
        /// The loaded cursors and icon files, in a class of their own: the WPF types of the map's values are properties and
        /// its caches stand here, so that the ids and helpers of this class do not need WPF until a cursor or icon does.
        /// </summary>
        private static class Cache
        {
            internal static readonly Dictionary<string, Cursor> Cursors = new Dictionary<string, Cursor>();
            internal static readonly Dictionary<string, IconBitmapDecoder> Icons = new Dictionary<string, IconBitmapDecoder>();
        }

        private static readonly object _cacheLock = new object();

        private static ILogger Log => Telemetry.ProcessLoggerFactoryInstance.CreateLogger(LogClientLogName);

        internal static OutputIconType ConvertToOutputIconType(string outputIcon)
        {
            return Enum.TryParse(outputIcon, true, out OutputIconType type) ? type : OutputIconType.NotOutput;
        }

        internal static string ConvertFromOutputIconType(OutputIconType outputIconType)
        {
            return outputIconType.ToString();
        }

        /// <summary>The GUID in the string; Guid.Empty, logged, when it is none.</summary>
        internal static Guid ConvertStringToGuid(string guid)
        {
            if (Guid.TryParse(guid, out Guid value))
                return value;
            LogIncorrectGuid("The format of the GUID was incorrect and therefore it could not be converted", guid);
            return Guid.Empty;
        }

        internal static void LogIncorrectGuid(string errorDescription, string elementID)
        {
            Log.LogError("MAP: The supplied string was not a GUID. The identifier was: {ElementID}. {ErrorDescription}", elementID, errorDescription);
        }

        /// <summary>The id of the server among the configuration's items (and their children) whose id it is; null when none is.</summary>
        internal static ServerId GetServerIdFromGuid(Guid serverId, List<Item> items)
        {
            foreach (Item item in items ?? new List<Item>())
            {
                if (item.FQID?.ServerId?.Id == serverId)
                    return item.FQID.ServerId;
                ServerId found = item.HasChildren == HasChildren.Yes ? GetServerIdFromGuid(serverId, item.GetChildren()) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The cursor file of the plug-in's resources, cached; the arrow cursor when it cannot be read.</summary>
        internal static Cursor LoadCursor(string cur)
        {
            if (string.IsNullOrEmpty(cur))
                return Cursors.Arrow;
            lock (_cacheLock)
            {
                if (Cache.Cursors.TryGetValue(cur, out Cursor cached))
                    return cached;
                try
                {
                    using (Stream stream = System.Windows.Application.GetResourceStream(new Uri(ResourcePath + ResourceCursors + cur)).Stream)
                    {
                        var cursor = new Cursor(stream);
                        Cache.Cursors.Add(cur, cursor);
                        return cursor;
                    }
                }
                catch (Exception e) when (e is IOException || e is UriFormatException || e is ArgumentException || e is NullReferenceException)
                {
                    Log.LogError(e, "MAP: Could not load cursor {CursorName}, using default cursor: {ExceptionMessage}", cur, e.Message);
                    return Cursors.Arrow;
                }
            }
        }

        /// <summary>The cursor over a map element that can be clicked.</summary>
        internal static Cursor ObjectHoverCursor()
        {
            return Cursors.Hand;
        }

        /// <summary>The cursor while an element of the type is being placed on the map (a cursor file named after the type).</summary>
        internal static Cursor GetInsertionCursor(string objectType)
        {
            return LoadCursor(objectType + ".cur");
        }

        /// <summary>
        /// The frame of the icon file; <paramref name="cache"/> keeps the decoded file for the next call (map element icons),
        /// else it is read each time (menu icons). Null, logged, when the icon cannot be read.
        /// </summary>
        internal static ImageSource LoadIcon(int iconIndex, Uri uri, bool cache, string errorMessage)
        {
            try
            {
                IconBitmapDecoder decoder;
                lock (_cacheLock)
                {
                    if (!Cache.Icons.TryGetValue(uri.AbsoluteUri, out decoder))
                    {
                        using (Stream stream = System.Windows.Application.GetResourceStream(uri).Stream)
                        {
                            decoder = new IconBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                        }
                        if (cache)
                            Cache.Icons.Add(uri.AbsoluteUri, decoder);
                    }
                }
                BitmapFrame frame = decoder.Frames[Math.Min(iconIndex, decoder.Frames.Count - 1)];
                frame.Freeze();
                return frame;
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is NullReferenceException || e is NotSupportedException)
            {
                Log.LogError(e, "{ErrorMessage} The following URI was used: {IconLocation} This was the error message: {ExceptionMessage}", errorMessage, uri, e.Message);
                return null;
            }
        }

        /// <summary>An image of the plug-in's resources (or any URI); null, logged, when it cannot be read.</summary>
        internal static ImageSource LoadBitmap(Uri uri)
        {
            try
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.UriSource = uri;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is NotSupportedException)
            {
                Log.LogError(e, "MAP: An image could not be loaded from {ImageLocation}: {ExceptionMessage}", uri, e.Message);
                return null;
            }
        }

        /// <summary>
        /// Keeps the icon file that the map service sent (a map plug-in's or an access-control icon) under its id;
        /// <paramref name="replace"/> puts a newer file in place of a kept one.
        /// </summary>
        internal static void CacheIcon(byte[] iconData, string id, bool replace, string errorMessage)
        {
            try
            {
                var decoder = new IconBitmapDecoder(new MemoryStream(iconData), BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                lock (_cacheLock)
                {
                    if (replace || !Cache.Icons.ContainsKey(id))
                        Cache.Icons[id] = decoder;
                }
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is NotSupportedException || e is FileFormatException)
            {
                Log.LogError(e, "{ErrorMessage} icon {IconId}: {ExceptionMessage}", errorMessage, id, e.Message);
            }
        }

        internal static bool ContainsCachedIcon(string id, string errorMessage)
        {
            lock (_cacheLock)
            {
                return id != null && Cache.Icons.ContainsKey(id);
            }
        }

        /// <summary>
        /// The frame (the nearest that the file holds) of the icon kept under the id, frozen when <paramref name="freeze"/>
        /// so that other threads may show it; null, logged, when none is kept.
        /// </summary>
        internal static ImageSource GetCachedIcon(int iconIndex, string id, string errorMessage, bool freeze)
        {
            IconBitmapDecoder decoder;
            lock (_cacheLock)
            {
                Cache.Icons.TryGetValue(id ?? string.Empty, out decoder);
            }
            if (decoder == null || decoder.Frames.Count == 0)
            {
                Log.LogError("{ErrorMessage} No icon is kept for {IconId}.", errorMessage, id);
                return null;
            }
            BitmapFrame frame = decoder.Frames[Math.Max(0, Math.Min(iconIndex, decoder.Frames.Count - 1))];
            if (freeze && frame.CanFreeze)
                frame.Freeze();
            return frame;
        }

        /// <summary>The map control that holds the element (the nearest up its visual tree).</summary>
        internal static MapUserControl GetMapUserControl(DependencyObject element)
        {
            return FindAncestor<MapUserControl>(element);
        }

        /// <summary>The canvas that the element stands on.</summary>
        internal static Canvas GetCanvas(DependencyObject element)
        {
            return FindAncestor<Canvas>(element);
        }

        /// <summary>The window that holds the element that raised an event.</summary>
        internal static Window FindTopWindow(object sender)
        {
            return sender is DependencyObject element ? Window.GetWindow(element) : null;
        }

        /// <summary>Whether the element that gets the focus belongs to the colour tool (so that picking a colour keeps the selection).</summary>
        internal static bool IsColorToolInvolved(object newFocus)
        {
            return newFocus is DependencyObject element
                && (FindAncestor<ColorTool>(element) != null || Window.GetWindow(element) is ColorSelection);
        }

        private static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T))
            {
                element = element is Visual || element is System.Windows.Media.Media3D.Visual3D
                    ? VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element)
                    : LogicalTreeHelper.GetParent(element);
            }
            return element as T;
        }
    }
}
