using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Plugin.VideoWall
{
    /// <summary>
    /// Class containing constants that is used in several places throughout the code.
    /// </summary>
    class Constants
    {
        #region Private fields

        /// <summary>
        /// Minimum width of the arrangement layout before scaling off.
        /// </summary>
        private const double _arrangementLayoutMinWidth = 700.0;

        /// <summary>
        /// Minimum height of the arrangement layout before scaling off.
        /// </summary>
        private const double _arrangementLayoutMinHeight = 700.0;

        /// <summary>
        /// Space between the monitor layout border and the monitor name.
        /// </summary>
        const double _spaceBetweenMonitorName = 5.0;

        /// <summary>
        /// Name of the log for the SmartClient in configuration.
        /// </summary>
        private const string _logClientLogName = "Client";

        /// <summary>
        /// Minimum width of the canvas if it is the 4:3 layout.
        /// </summary>
        private const double _minWidth4_3 = 84.0;

        /// <summary>
        /// Minimum height of the canvas if it is the 4:3 layout.
        /// </summary>
        private const double _minHeight4_3 = 63.0;

        /// <summary>
        ///  Minimum width of the canvas if the monitors are in a 16:9 layout.
        /// </summary>
        private const double _minWidth16_9 = 112.0;

        /// <summary>
        /// Minimum height of the canvas if the monitors are in a 16:9 layout.
        /// </summary>
        private const double _minHeight16_9 = 63.0;

        /// <summary>
        /// Width in pixels of the default cell border.
        /// </summary>
        private const double _thicknessOfCellBorder = 1.0;

        /// <summary>
        /// Width in pixeld of the border when the cell is highlighted.
        /// </summary>
        private const double _thinknessOfHighlightBorder = 1.1;

        /// <summary>
        /// Size of the cell number.
        /// </summary>
        private const double _fontSizeCellNumber = 14.0;

        /// <summary>
        /// Size of the monitor name.
        /// </summary>
        private const double _fontSizeMonitorName = 16.0;

        /// <summary>
        /// The name of the brush resource that contains the background color of the unused area of the canvas.
        /// </summary>
        private const string _borderBrushResourceName = "WindowBackgroundBrush";

        /// <summary>
        /// Font size of the context menu.
        /// </summary>
        private const double _contextMenuFontSize = 12.0;

        /// <summary>
        /// Border padding of the context menu.
        /// </summary>
        private const double _contextMenuBorderPadding = 1.0;

        /// <summary>
        /// Minimum width of the context menu.
        /// </summary>
        private const double _contextMenuMinWidth = 120.0;

        /// <summary>
        /// Minimum height of the context menu.
        /// </summary>
        private const double _contextMenuMinHeight = 20.0;

        /// <summary>
        /// Space between the items in the context menu.
        /// </summary>
        private const double _contextMenuPaddingBetweenItems = 5.0;

        /// <summary>
        /// Resource path of the VideoWall wpf plugin.
        /// </summary>
        private const string _resourcePath = "pack://application:,,,/VideoOS.RemoteClient.Plugin.VideoWall;component/Resources/";

        /// <summary>
        /// Resource path of the VideoWall wpf plugin icons.
        /// </summary>
        private const string _resourceIcons = "Icons/";

        /// <summary>
        /// Resource path of the VideoWall cursor icons.
        /// </summary>
        private const string _resourceCursors = "Cursors/";

        /// <summary>
        /// Brush to be used as fill colour of the inactive tile.
        /// </summary>
        private static readonly Brush _cellBorderInactive = Brushes.Transparent;

        /// <summary>
        /// The font family of the context menu.
        /// </summary>
        private static readonly FontFamily _contextMenuFamily = new FontFamily("Verdana");

        /// <summary>
        /// Brush to be used as the background of the icons in the context menu if they are unavailable.
        /// </summary>
        private static readonly Brush _contextMenuIconBackground = Brushes.LightBlue;

        /// <summary>
        /// Dictionary containing the cursors used during the runtime of VideoWall.
        /// </summary>
        private static Dictionary<string, Cursor> _cachedCursors = new Dictionary<string, Cursor>();

        /// <summary>
        /// Dictionary containing the VideoOSicons that have been extracted from the resource URIs.
        /// </summary>
        private static Dictionary<string, IconBitmapDecoder> _cachedIcons = new Dictionary<string, IconBitmapDecoder>();

        /// <summary>
        /// The name of the resource that contains the background color of the unused areas of the canvas.
        /// </summary>
        private static string _canvasBorderName = "CanvasBorder";

        #endregion Private fields

        #region Internal properties

        /// <summary>
        /// Gets the minimum width of the arrangement layout.
        /// </summary>
        /// <value>The minimum width of the arrangement layout.</value>
        internal static double ArrangementLayoutMinWidth => _arrangementLayoutMinWidth;

        /// <summary>
        /// Gets the arrangement layout's minimum height.
        /// </summary>
        /// <value>The minimum height of the arrangement layout.</value>
        internal static double ArrangementLayoutMinHeight => _arrangementLayoutMinHeight;

        /// <summary>
        /// Gets the space between the monitor name and the outline of the monitor.
        /// </summary>
        /// <value>The space between the monitor name and the border of the monitor.</value>
        internal static double SpaceBetweenMonitorName => _spaceBetweenMonitorName;

        /// <summary>
        /// Gets the name of the log for the SmartClient in configuration.
        /// </summary>
        /// <value> The name that locates the log for the SmartClient in configuration.</value>
        internal static string LogClientLogName => _logClientLogName;

        /// <summary>
        /// Gets the minimum width of monitors in a 4:3 aspect ratio.
        /// </summary>
        /// <value>The minimum width of monitors in a 4:3 aspect ratio.</value>
        internal static double MinWidth4_3 => _minWidth4_3;

        /// <summary>
        /// Gets the minimum height of monitors in a 4:3 aspect ratio.
        /// </summary>
        /// <value>The minimum height of monitors in a 4:3 aspect ratio.</value>
        internal static double MinHeight4_3 => _minHeight4_3;

        /// <summary>
        /// Gets the minimum width of monitors in a 16:9 aspect ratio.
        /// </summary>
        /// <value>The minimum width of monitors in a 16:9 aspect ratio.</value>
        internal static double MinWidth16_9 => _minWidth16_9;

        /// <summary>
        /// Gets the minimum height of monitors in a 16:9 aspect ratio.
        /// </summary>
        /// <value>The minimum height of monitors in a 16:9 aspect ratio.</value>
        internal static double MinHeight16_9 => _minHeight16_9;

        /// <summary>
        /// Gets the thickness of the border around cells.
        /// </summary>
        /// <value> The thickness of the border around cells.</value>
        internal static double ThicknessOfCellBorder => _thicknessOfCellBorder;

        /// <summary>
        /// Gets the thickness of the border around a cell when it is highlighted.
        /// </summary>
        /// <value> The thickness of the border around a cell when it is highlighted.</value>
        internal static double ThinknessOfHighlightBorder => _thinknessOfHighlightBorder;

        /// <summary>
        /// Gets the font size of the cell number.
        /// </summary>
        /// <value>The font size of the cell number.</value>
        internal static double FontSizeCellNumber => _fontSizeCellNumber;

        /// <summary>
        /// Gets the font size of the monitor name.
        /// </summary>
        /// <value>The font size of the monitor name.</value>
        internal static double FontSizeMonitorName => _fontSizeMonitorName;

        /// <summary>
        /// Gets the context menu minimum width.
        /// </summary>
        /// <value>The context menu minimum width.</value>
        internal static double ContextMenuMinWidth => _contextMenuMinWidth;

        /// <summary>
        /// Gets the context menu minimum height.
        /// </summary>
        /// <value>The context menu minimum height.</value>
        internal static double ContextMenuMinHeight => _contextMenuMinHeight;

        /// <summary>
        /// Gets the context menu font size.
        /// </summary>
        /// <value>The context menu font size.</value>
        internal static double ContextMenuFontSize => _contextMenuFontSize;

        /// <summary>
        /// Gets the context menu border padding.
        /// </summary>
        /// <value>The context menu border padding.</value>
        internal static double ContextMenuBorderPadding => _contextMenuBorderPadding;

        /// <summary>
        /// Gets the context menu font family.
        /// </summary>
        /// <value>The context menu font family.</value>
        internal static FontFamily ContextMenuFamily => _contextMenuFamily;

        /// <summary>
        /// Gets the context menu icon background.
        /// </summary>
        /// <value>The context menu icon background.</value>
        internal static Brush ContextMenuIconBackground => _contextMenuIconBackground;

        /// <summary>
        /// Gets the context menu padding between items.
        /// </summary>
        /// <value>The context menu padding between items.</value>
        internal static double ContextMenuPaddingBetweenItems => _contextMenuPaddingBetweenItems;

        /// <summary>
        /// Gets the smart wall resource path.
        /// </summary>
        /// <value>The resource path.</value>
        internal static string ResourcePath => _resourcePath;

        /// <summary>
        /// Gets the smart wall resource icons.
        /// </summary>
        /// <value>The smart wall resource icons.</value>
        internal static string ResourceIcons => _resourceIcons;

        /// <summary>
        /// Gets the smart wall resource cursors.
        /// </summary>
        /// <value>The smart wall resource cursors.</value>
        internal static string ResourceCursors => _resourceCursors;

        /// <summary>
        /// Gets the default cell border brush.
        /// </summary>
        /// <value>The default cell border brush.</value>
        internal static Brush CellBorderInactive => _cellBorderInactive;

        /// <summary>
        /// Gets the name of the brush that contains the colour of the unused canvas area.
        /// </summary>
        /// <value>The name of the border brush resource.</value>
        internal static string BorderBrushResourceName => _borderBrushResourceName;

        /// <summary>
        /// Gets the name of the resource that contains the background color of the unused areas of the canvas.
        /// </summary>
        /// <value> The name of the resource that contains the background color of the unused areas of the canvas.</value>
        internal static string CanvasBorderName => _canvasBorderName;
        #endregion Internal properties

        #region Internal methods

        /// <summary>
        /// Loads the cursor from resource with the given file name.
        /// </summary>
        /// <param name="cur">the actual file name (.cur).</param>
        internal static Cursor LoadCursor(string cur)
        {
            // A fresh logger is created on every call; the category name is the shared client log
            // name rather than this class.
            ILogger log = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(LogClientLogName);

            // Null or empty names fall back to the arrow cursor without touching the cache, so no
            // empty key is ever stored.
            if (String.IsNullOrEmpty(cur))
            {
                log.LogError("VideoWall: Could not load cursor for cursorUri: using default cursor");

                return Cursors.Arrow;
            }

            // Cursors are cached by file name for the life of the process, so each resource stream
            // is read at most once per name.
            if (_cachedCursors.TryGetValue(cur, out Cursor cachedCursor))
            {
                return cachedCursor;
            }

            // The arrow cursor is the fallback for every failure path below, so callers always get
            // a usable cursor and never null.
            Cursor newCursor = Cursors.Arrow;
            // Built from the pack URI prefix plus the cursor folder, for example ".../Resources/"
            // + "Cursors/" + "move.cur".
            string resourceString = ResourcePath + ResourceCursors;
            Uri curUri = null;

            // Both parts are already known to be non-empty here; this branch guards the
            // concatenation, not the caller's input.
            if (resourceString != "" && cur != "")
            {
                try
                {
                    // "pack://application:,,,/AssemblyName;component/resourceString"
                    curUri = new Uri(resourceString + cur);

                    // The stream is disposed when the using block ends; the cursor is built before
                    // that while the stream is still open.
                    using (Stream strem = System.Windows.Application.GetResourceStream(curUri).Stream)
                    {
                        newCursor = new Cursor(strem);
                        // Only cursors that load are cached, so a name that failed once is retried
                        // on the next call.
                        _cachedCursors.Add(cur, newCursor);
                    }
                }
                catch (UriFormatException e)
                {
                    // curUri may still be null here because the Uri constructor itself threw.
                    log.LogError(e, "VideoWall: Could not load cursor for cursorUri:{CursorUri} using default cursor exception : {Exception} error message: {ExceptionMessage}", curUri, e, e.Message);
                }
                catch (IOException e)
                {
                    log.LogError(e, "VideoWall: Could not load cursor for cursorUri:{CursorUri} using default cursor exception : {Exception} error message: {ExceptionMessage}", curUri, e, e.Message);
                }
                catch (ArgumentNullException e)
                {
                    log.LogError(e, "VideoWall: Could not load cursor for cursorUri:{CursorUri} using default cursor exception : {Exception} error message: {ExceptionMessage}", curUri, e, e.Message);
                }
                catch (ArgumentException e)
                {
                    log.LogError(e, "VideoWall: Could not load cursor for cursorUri:{CursorUri} using default cursor exception : {Exception} error message: {ExceptionMessage}", curUri, e, e.Message);
                }
            }
            else
            {
                log.LogError("VideoWall: Could not load cursor for cursorUri: using default cursor");
            }

            return newCursor;
        }

        /// <summary>
        /// Fetch the image corresponding to the index that is passed to the method. Returns null if no icon could be found.
        /// </summary>
        /// <param name="iconIndex">Index of the icon.</param>
        /// <param name="name">Name of the file the icon is in.</param>
        /// <param name="errorMessage">An error message describing the intent of the call.</param>
        internal static BitmapFrame LoadIcon(int iconIndex, string name, string errorMessage)
        {
            // A fresh logger is created on every call, as in LoadCursor.
            ILogger log = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(LogClientLogName);

            // A null message becomes empty so it can be used as a prefix in every log line below.
            if (errorMessage == null)
            {
                errorMessage = "";
            }

            Uri uri = null;

            if (!String.IsNullOrEmpty(name))
            {
                try
                {
                    // The full pack URI is the cache key, so the same file name always maps to the
                    // same decoder.
                    uri = new Uri(ResourcePath + ResourceIcons + name);

                    // A cached decoder is reused and only the requested frame is picked; one .ico
                    // file can hold several sizes, each reached by its index.
                    if (_cachedIcons.TryGetValue(uri.AbsoluteUri, out IconBitmapDecoder icon))
                    {
                        // An index outside the frame count throws ArgumentOutOfRangeException,
                        // which is logged below, and the method returns null.
                        BitmapFrame frame = icon.Frames[iconIndex];

                        if (frame != null)
                        {
                            // Freezing makes the frame read-only and usable from threads other
                            // than the one that created it.
                            frame.Freeze();
                        }

                        return frame;
                    }

                    using (Stream strem = System.Windows.Application.GetResourceStream(uri).Stream)
                    {
                        // With BitmapCacheOption.OnLoad the decoder reads all frames now, so the
                        // stream can be disposed when the using block ends.
                        icon = new IconBitmapDecoder(strem, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
                        BitmapFrame frame = icon.Frames[iconIndex];

                        // The decoder is cached only after the requested frame was read
                        // successfully; a bad index on the first load leaves the file uncached.
                        _cachedIcons.Add(uri.AbsoluteUri, icon);
                        // The using block would dispose the stream anyway; this call closes it a
                        // little earlier.
                        strem.Close();

                        if (frame != null)
                        {
                            frame.Freeze();
                        }

                        return frame;
                    }
                }
                catch (UriFormatException e)
                {
                    log.LogError(e, "{ErrorMessage} The provided name could not be used to locate an icon. This was the name: \"{IconName}\". This was the error message: {ExceptionMessage}", errorMessage, name, e.Message);
                }
                catch (FileFormatException e)
                {
                    // uri stays null only if the Uri constructor threw; in that case nothing is
                    // logged and null is returned.
                    if (uri != null)
                    {
                        log.LogError(e, "{ErrorMessage} The following URI was used: {IconLocation} This was the error message: {ExceptionMessage}", errorMessage, uri, e.Message);
                    }
                }
                catch (IOException e)
                {
                    if (uri != null)
                    {
                        log.LogError(e, "{ErrorMessage} The following URI was used: {IconLocation} This was the error message: {ExceptionMessage}", errorMessage, uri, e.Message);
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // A frame index past the end of the icon file lands here; null is returned to
                    // the caller.
                    if (uri != null)
                    {
                        log.LogError("{ErrorMessage} The requested image does not exist in the ico file. The iconNumber used was: {IconIndex} The following URI was used: {IconLocation}", errorMessage, iconIndex, uri);
                    }
                }
                catch (ArgumentNullException e)
                {
                    if (uri != null)
                    {
                        log.LogError(e, "{ErrorMessage} The following URI was used: {IconLocation} This was the error message: {ExceptionMessage}", errorMessage, uri, e.Message);
                    }
                }
                catch (ArgumentException e)
                {
                    if (uri != null)
                    {
                        log.LogError(e, "{ErrorMessage} The following URI was used: {IconLocation} This was the error message: {ExceptionMessage}", errorMessage, uri, e.Message);
                    }
                }
            }
            else
            {
                log.LogError("{ErrorMessage} No name was provided.", errorMessage);
            }

            // Every failure path ends here, so callers must handle a null frame.
            return null;
        }

        /// <summary>
        /// converts a string to a Guid and handles the exceptions by logging incorrect GUIDs.
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        internal static Guid ConvertStringToGuid(string guid)
        {
            // Guid.Empty is returned whenever parsing fails, so callers cannot tell an empty GUID
            // in the input from invalid input.
            Guid value = Guid.Empty;

            try
            {
                // A null string throws ArgumentNullException, which is caught by the
                // ArgumentException handler below.
                value = new Guid(guid);
            }
            catch (FormatException)
            {
                LogIncorrectGuid("The format of the GUID was incorrect and therefore it could not be converted", guid);
            }
            catch (OverflowException)
            {
                LogIncorrectGuid("The id caused an overflow and therefore it could not be converted.", guid);
            }
            catch (ArgumentException)
            {
                LogIncorrectGuid("Guid could not be used due to a bad argument.", guid);
            }

            return value;
        }
        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// Logs the incorrect GUID.
        /// </summary>
        /// <param name="errorDescription">The error description.</param>
        /// <param name="elementID">The element ID that put in the GUID.</param>
        private static void LogIncorrectGuid(string errorDescription, string elementID)
        {
            // The product name from OemResourceController is put in front of the log line so the
            // entry names the wall product as the user sees it.
            string smartWallName = VideoOS.RemoteClient.Application.Controllers.OemResourceController.Instance.SmartWallName;

            // log incorrect GUID
            ILogger log =
                VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(LogClientLogName);
            log.LogError("{SmartWallName}: The supplied string was not a GUID. The identifier was: {ElementID}. {ErrorDescription}", smartWallName, elementID, errorDescription);
        }

        #endregion Private methods
    }
}
