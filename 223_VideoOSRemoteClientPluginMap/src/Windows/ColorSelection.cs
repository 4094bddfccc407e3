/*
 * Runs one shared color-picker window that reads and writes the colors of map objects.
 * GetIColorControl turns a visual element's ID type into an adapter: text gets a foreground and a
 * background, PTZ presets and hotzones get a path fill, and cameras get a viewzone fill. Adapters
 * read colors from the element's DisplayXML through LoadBrush and write them back through
 * PrepareBrushForSave and XMLHandling.GenerateDisplayXML. They also repaint the live WPF shape
 * when one has been assigned. The SetSelected methods load a control's colors into colorTool.
 * Later colorTool changes go to that selected adapter and are remembered per object type in a
 * static dictionary, which is used again for new objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Extensions.Logging;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;
using MapContentControl = VideoOS.RemoteClient.Plugin.Map.WPFObjects.MapContentControl;
using MapObjectTextBox = VideoOS.RemoteClient.Plugin.Map.WPFObjects.MapObjectTextBox;
using Resources = VideoOS.RemoteClient.Plugin.Map.Resources.Strings;
using Util = VideoOS.RemoteClient.Plugin.Map.Util;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// Interaction logic for ColorSelection.xaml
    /// </summary>
    internal partial class ColorSelection : MapFloatingWindowBase
    {
        /// <summary>
        /// Foreground and background brushes passed between colorTool and the adapters;
        /// background-only adapters write just BackgroundColor.
        /// </summary>
        internal class ControlColor
        {
            public Brush ForegroundColor;
            public Brush BackgroundColor;
        }
        /// <summary>
        /// Adapter over one map object. ControlColor reads its stored colors or returns null, and
        /// UpdateControlColor writes new ones. ObjType is the key in the remembered-colors
        /// dictionary, and SupportedColorType tells colorTool which color fields to offer.
        /// </summary>
        private interface IColorControl
        {
            ControlColor ControlColor { get; }
            string ObjType { get; }
            ColorTool.ColorType SupportedColorType { get; }
            void UpdateControlColor(ControlColor controlColor);

            /// <summary>
            /// Lets an adapter find the live WPF element inside the content control, so
            /// UpdateControlColor can repaint it as well as change the stored XML.
            /// </summary>
            void AssignMapContentControl(MapContentControl mapContentControl);
        }
        /// <summary>
        /// Adapter for a bare Rectangle that has no visual element; the rectangle is handed over
        /// directly instead of through a content control.
        /// </summary>
        private interface IColorControlRectangle : IColorControl
        {
            void AssignRectangleControl(Rectangle control);
        }
        /// <summary>
        /// Adapter for a camera viewzone, whose Path is handed over separately through
        /// AssignViewControl.
        /// </summary>
        private interface IColorControlViewzone : IColorControl
        {
            void AssignViewControl(Path viewControl);
        }
        /// <summary>
        /// Text objects keep both colors as separate elements in DisplayXML and mirror them onto
        /// the MapObjectTextBox when one was assigned.
        /// </summary>
        private class TextColorControl : IColorControl
        {
            private MapCommandToken.VisualElement _visualElement;
            private MapObjectTextBox _uiTextBox;

            public string ObjType
            {
                get
                {
#pragma warning disable CA1062 // Validate arguments of public methods
                    // Type name of the element's ID, used as the dictionary key; null when there
                    // is no element or no ID.
                    if (_visualElement != null && _visualElement.ID != null)
#pragma warning restore CA1062 // Validate arguments of public methods
                        return _visualElement.ID.Type.ToString();
                    return null;
                }
            }

            public ColorTool.ColorType SupportedColorType
            {
                get
                {
                    // Text is the only adapter that offers both foreground and background.
                    return ColorTool.ColorType.ForegroundAndBackground;
                }
            }

            public ControlColor ControlColor
            {
                get
                {
                    // Both brushes must load. If either element is missing or malformed, LoadBrush
                    // returns null and the whole result is null, so SetSelectedControl keeps
                    // colorTool's current colors.
                    if (_visualElement != null)
                    {
                        var foreground = XMLHandling.ReadSingleXMLElement(_visualElement.DisplayXML, Constants.TextblockForegroundXMLElementName);
                        var background = XMLHandling.ReadSingleXMLElement(_visualElement.DisplayXML, Constants.TextblockBackgroundXMLElementName);
                        Brush foreColor = LoadBrush(foreground);
                        Brush backColor = LoadBrush(background);
                        if (foreColor != null && backColor != null)
                        {
                            var controlColor = new ControlColor();
                            controlColor.ForegroundColor = foreColor;
                            controlColor.BackgroundColor = backColor;
                            return controlColor;
                        }
                    }
                    return null;
                }
            }

            public TextColorControl(MapCommandToken.VisualElement visualElement)
            {
                _visualElement = visualElement;
            }

            public void UpdateControlColor(ControlColor controlColor)
            {
                if (_visualElement != null)
                {
                    try
                    {
                        // Each color is serialized and written into its own element; the second
                        // GenerateDisplayXML call works on the XML the first one returned, so both
                        // changes are kept.
                        string foreBrush = PrepareBrushForSave(controlColor.ForegroundColor);
                        string backBrush = PrepareBrushForSave(controlColor.BackgroundColor);
                        _visualElement.DisplayXML = XMLHandling.GenerateDisplayXML(_visualElement.DisplayXML, foreBrush, Constants.TextblockForegroundXMLElementName);
                        _visualElement.DisplayXML = XMLHandling.GenerateDisplayXML(_visualElement.DisplayXML, backBrush, Constants.TextblockBackgroundXMLElementName);

                        // The text box is set only after AssignMapContentControl found one;
                        // without it only the stored XML changes.
                        if (_uiTextBox != null)
                        {
                            _uiTextBox.Background = controlColor.BackgroundColor;
                            _uiTextBox.Foreground = controlColor.ForegroundColor;
                        }
                    }
                    catch (System.Windows.Markup.XamlParseException)
                    {
                        VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName).LogError("MAP: A Textobject that was being changed was in an incorrect format and caused a load/parse error");
                    }

                }
            }

            public void AssignMapContentControl(MapContentControl mapContentControl)
            {
                if (mapContentControl != null)
                {
                    _uiTextBox = mapContentControl.Content as MapObjectTextBox;
                }
            }
        }

        /// <summary>
        /// Camera viewzones carry only a background fill, read from and written to the viewzone
        /// fill element.
        /// </summary>
        private class ViewzoneColorControl : IColorControlViewzone
        {
            private MapCommandToken.VisualElement _visualElement;
            private Path _uiPath;

            public ControlColor ControlColor
            {
                get
                {
                    // LoadBrush catches only cast, null and format errors, so a bad color string can
                    // still throw NotSupportedException here.
                    if (_visualElement != null)
                    {
                        try
                        {
                            var backgroundColor = XMLHandling.ReadSingleXMLElement(_visualElement.DisplayXML, Constants.ViewzoneFillXMLElementName);
                            // An empty or missing fill element yields null instead of a default
                            // color.
                            if (!string.IsNullOrEmpty(backgroundColor))
                            {
                                Brush backColor = LoadBrush(backgroundColor);
                                if (backColor != null)
                                {
                                    var controlColor = new ControlColor();
                                    controlColor.BackgroundColor = backColor;
                                    return controlColor;
                                }
                            }
                        }
                        catch (NotSupportedException exception)
                        {
                            VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName).LogError(exception, "MAP: A Viewzone that was being changed has an incorrect color format. This was the error message: {ExceptionMessage}", exception.Message);
                        }
                    }
                    return null;
                }
            }

            public string ObjType
            {
                get
                {
#pragma warning disable CA1062 // Validate arguments of public methods
                    if (_visualElement != null && _visualElement.ID != null)
#pragma warning restore CA1062 // Validate arguments of public methods
                        return _visualElement.ID.Type.ToString();
                    return null;
                }
            }

            public ColorTool.ColorType SupportedColorType
            {
                get
                {
                    return ColorTool.ColorType.BackgroundOnly;
                }
            }

            public ViewzoneColorControl(MapCommandToken.VisualElement visualElement)
            {
                _visualElement = visualElement;
            }

            public void UpdateControlColor(ControlColor controlColor)
            {
                if (_visualElement != null)
                {
                    var backgroundColor = XMLHandling.ReadSingleXMLElement(_visualElement.DisplayXML, Constants.ViewzoneFillXMLElementName);

                    // The fill is rewritten only when the element already has one, so a viewzone
                    // without a fill element is left unchanged.
                    if (!string.IsNullOrEmpty(backgroundColor))
                    {
                        backgroundColor = PrepareBrushForSave(controlColor.BackgroundColor);
                        _visualElement.DisplayXML = XMLHandling.GenerateDisplayXML(_visualElement.DisplayXML, backgroundColor, Constants.ViewzoneFillXMLElementName);
                        if (_uiPath != null)
                        {
                            _uiPath.Fill = controlColor.BackgroundColor;
                        }
                    }
                }
            }

            /// <summary>
            /// Left empty because the viewzone Path is reached through AssignViewControl instead.
            /// </summary>
            public void AssignMapContentControl(MapContentControl mapContentControl)
            {
            }

            public void AssignViewControl(Path viewzoneControl)
            {
                _uiPath = viewzoneControl;
            }
        }

        /// <summary>
        /// PTZ presets and hotzones carry a background fill whose XML element name depends on the
        /// object type.
        /// </summary>
        private class PathColorControl : IColorControl
        {
            private MapCommandToken.VisualElement _visualElement;
            private Path _uiPath;

            public ControlColor ControlColor
            {
                get
                {
                    if (_visualElement != null)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(_visualElement.DisplayXML))
                            {
                                string path = "";
                                // The element name is chosen by type; any other type leaves path
                                // empty and the getter returns null.
                                if (ObjType.Equals(Constants.objectTypeHotzone))
                                    path = Constants.HotzoneFillXMLElementName;
                                else if (ObjType.Equals(Constants.objectTypePTZPreset))
                                    path = Constants.PtZPresetFillXMLElementName;

                                if (!string.IsNullOrEmpty(path))
                                {
                                    var backgroundPath = XMLHandling.ReadSingleXMLElement(_visualElement.DisplayXML, path);

                                    Brush backColor = LoadBrush(backgroundPath);
                                    if (backColor != null)
                                    {
                                        var controlColor = new ControlColor();
                                        controlColor.BackgroundColor = backColor;
                                        return controlColor;
                                    }
                                }
                            }
                        }
                        catch (NotSupportedException exception)
                        {
                            VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName).LogError(exception, "MAP: A path that was being changed had a color in an incorrect format. This was the error message: {ExceptionMessage}", exception.Message);
                        }
                    }
                    return null;
                }
            }

            public string ObjType
            {
                get
                {
#pragma warning disable CA1062 // Validate arguments of public methods
                    if (_visualElement != null && _visualElement.ID != null)
#pragma warning restore CA1062 // Validate arguments of public methods
                        return _visualElement.ID.Type.ToString();
                    return null;
                }
            }

            public ColorTool.ColorType SupportedColorType
            {
                get
                {
                    return ColorTool.ColorType.BackgroundOnly;
                }
            }

            public PathColorControl(MapCommandToken.VisualElement visualElement)
            {
                _visualElement = visualElement;
            }

            public void UpdateControlColor(ControlColor controlColor)
            {
                if (_visualElement != null && !string.IsNullOrEmpty(_visualElement.DisplayXML))
                {
                    string path = "";
                    // Same type-to-element choice as the getter; an unmatched type makes this call
                    // do nothing.
                    if (ObjType.Equals(Constants.objectTypeHotzone))
                        path = Constants.HotzoneFillXMLElementName;
                    else if (ObjType.Equals(Constants.objectTypePTZPreset))
                        path = Constants.PtZPresetFillXMLElementName;

                    if (!string.IsNullOrEmpty(path))
                    {
                        string backgroundPath = PrepareBrushForSave(controlColor.BackgroundColor);
                        _visualElement.DisplayXML = XMLHandling.GenerateDisplayXML(_visualElement.DisplayXML, backgroundPath, path);
                        if (_uiPath != null)
                        {
                            _uiPath.Fill = controlColor.BackgroundColor;
                        }
                    }
                }
            }

            public void AssignMapContentControl(MapContentControl mapContentControl)
            {
                if (mapContentControl != null)
                {
                    // Content that is not a Path leaves _uiPath null, so only the XML is updated.
                    _uiPath = mapContentControl.Content as Path;
                }
            }
        }

        /// <summary>
        /// Rectangles have no stored colors. ObjType is empty, ControlColor always reports black on
        /// black, and updates only repaint the assigned shape.
        /// </summary>
        private class RectangleColorControl : IColorControlRectangle
        {
            private Rectangle _uiRectangle;

            public string ObjType
            {
                get
                {
                    return "";
                }
            }

            public ColorTool.ColorType SupportedColorType
            {
                get
                {
                    return ColorTool.ColorType.BackgroundOnly;
                }
            }

            public ControlColor ControlColor
            {
                get
                {
                    ControlColor controlColor = new ControlColor();
                    controlColor.ForegroundColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    controlColor.BackgroundColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
                    return controlColor;
                }
            }

            public void UpdateControlColor(ControlColor controlColor)
            {
                if (_uiRectangle != null)
                {
                    _uiRectangle.Fill = controlColor.BackgroundColor;
                }
            }

            public void AssignMapContentControl(MapContentControl mapContentControl)
            {
            }

            /// <summary>
            /// A null control is ignored, which keeps any rectangle assigned earlier.
            /// </summary>
            public void AssignRectangleControl(Rectangle control)
            {
                if (control != null)
                {
                    _uiRectangle = control;
                }
            }
        }


        /// <summary>
        /// Lazily creates the one window under a lock. After Shutdown clears _instance, the next
        /// access builds a fresh window, and its constructor also replaces the remembered colors.
        /// </summary>
        internal static ColorSelection Instance
        {
            get
            {
                lock (_padlock)
                {
                    if (_instance == null)
                    {
                        _instance = new ColorSelection();
                    }

                    return _instance;
                }
            }
        }

        /// <summary>
        /// Turning either mode on also enables gradients in colorTool; turning it off leaves
        /// EnableGradient as it was.
        /// </summary>
        internal bool IsFillingColor
        {
            get
            {
                return _isFillingColor;
            }
            set
            {
                _isFillingColor = value;
                if (value)
                {
                    colorTool.EnableGradient = true;
                }
            }
        }

        internal bool IsPickingColor
        {
            get
            {
                return _isPickingColor;
            }
            set
            {
                _isPickingColor = value;
                if (value)
                {
                    colorTool.EnableGradient = true;
                }
            }
        }
        internal bool IsPickingBackgroundColor
        {
            get
            {
                return colorTool.IsPickingBackgroundColor;
            }
        }

        private static ColorSelection _instance = null;
        private static readonly Object _padlock = new Object();
        /// <summary>
        /// Adapter that colorTool changes are applied to. When it is null, changes only affect
        /// colorTool itself.
        /// </summary>
        IColorControl _selectedColorControl;

        /// <summary>
        /// True while the SetSelected methods push a control's colors into colorTool, so the change
        /// handler neither writes those colors back nor records them.
        /// </summary>
        private bool _isInitializing;
        private bool _isFillingColor;
        private bool _isPickingColor;

        /// <summary>
        /// Last color chosen for each object type string. It is kept across selections and read
        /// when new objects are created. After Shutdown it is null, which the static readers check
        /// for.
        /// </summary>
        private static Dictionary<string, ControlColor> _controlColors = null;

        private ColorSelection()
        {
            InitializeComponent();
            Title = VideoOS.RemoteClient.Plugin.Map.Resources.Strings.MapResources.ColorTool_Title;
            // Though the field is static, it is recreated here, so each new window starts with no
            // remembered colors.
            _controlColors = new Dictionary<string, ControlColor>();
            _isInitializing = false;
            _isFillingColor = false;
            _isPickingColor = false;
        }

        internal void Clear()
        {
            // Only drops the selection; remembered colors and colorTool state stay as they are.
            _selectedColorControl = null;
        }

        internal void Shutdown()
        {
            if (_controlColors != null)
            {
                _controlColors.Clear();
                _controlColors = null;
            }
            _finalShutdown = true;
            Close();
            // Clearing the field lets Instance create a new window later.
            _instance = null;
        }

        internal void SetSelectedControl(MapContentControl control)
        {
            _isInitializing = true;
            if (control != null)
            {
                // The visual element is read from the content control's Tag; a control without one
                // leaves the current selection unchanged.
                var visualElement = control.Tag as MapCommandToken.VisualElement;
                if (visualElement != null && visualElement.ID != null)
                {
                    // The selection is replaced even when the type has no adapter, so later
                    // colorTool changes no longer touch the previous object.
                    _selectedColorControl = GetIColorControl(visualElement);
                    if (_selectedColorControl != null)
                    {
                        _selectedColorControl.AssignMapContentControl(control);
                        var controlColor = _selectedColorControl.ControlColor;
                        if (controlColor != null)
                        {
                            // A missing foreground falls back to black; a foreground that is not a
                            // solid brush leaves colorTool's foreground unchanged.
                            if (controlColor.ForegroundColor != null)
                            {
                                var color = controlColor.ForegroundColor as SolidColorBrush;
                                if (color != null)
                                {
                                    colorTool.SelectedForegroundColor = color.Color;
                                }
                            }
                            else
                            {
                                colorTool.SelectedForegroundColor = System.Windows.Media.Colors.Black;
                            }
                            if (controlColor.BackgroundColor != null)
                            {
                                colorTool.SelectedBackgroundBrush = controlColor.BackgroundColor;
                            }
                        }
                        // The color type is set even when no colors could be read, so colorTool
                        // shows the fields this object supports.
                        colorTool.SelectedColorType = _selectedColorControl.SupportedColorType;
                        colorTool.EnableGradient = true;
                    }
                }
            }
            _isInitializing = false;
        }

        /// <summary>
        /// Viewzone counterpart of SetSelectedControl: the Path's Tag holds the content control,
        /// and that control's Tag holds the visual element.
        /// </summary>
        internal void SetSelectedViewZone(Path viewzoneControl)
        {
            _isInitializing = true;
            if (viewzoneControl != null)
            {
                var mapContentControl = viewzoneControl.Tag as MapContentControl;
                if (mapContentControl != null)
                {
                    var visualElement = mapContentControl.Tag as MapCommandToken.VisualElement;
                    if (visualElement != null && visualElement.ID != null)
                    {
                        _selectedColorControl = GetIColorControl(visualElement);
                        // Only a viewzone adapter, which GetIColorControl makes for cameras, gets
                        // its Path assigned and its colors loaded here.
                        if (_selectedColorControl != null && _selectedColorControl is IColorControlViewzone)
                        {
                            IColorControlViewzone iColorControlViewzone = _selectedColorControl as IColorControlViewzone;

                            iColorControlViewzone.AssignViewControl(viewzoneControl);

                            colorTool.SelectedColorType = _selectedColorControl.SupportedColorType;
                            colorTool.EnableGradient = true;
                            var controlColor = _selectedColorControl.ControlColor;

                            if (controlColor != null && controlColor.BackgroundColor != null)
                            {
                                colorTool.SelectedBackgroundBrush = controlColor.BackgroundColor;
                            }
                        }
                    }
                }
            }

            _isInitializing = false;
        }

        internal void PickColorBackground()
        {
            // Samples the screen pixel under the mouse into colorTool's background pick value; the
            // next method does the same for the foreground.
            colorTool.SelectedPickcolorBackground = Util.Screen.GetPixelAtMousePosition();
        }
        internal void PickColorForeground()
        {
            colorTool.SelectedPickcolorForeground = Util.Screen.GetPixelAtMousePosition();
        }

        internal void ShowWithForegroundAndBackgroundEnabled()
        {
            // Forces both color fields on, whatever the current selection is, before the window is
            // shown.
            colorTool.SelectedColorType = ColorTool.ColorType.ForegroundAndBackground;
            WindowManager.Instance.ShowWindow(this);
        }

        internal void SetColorOnControl(MapContentControl control)
        {
            if (control != null)
            {
#pragma warning disable CA1062 // Validate arguments of public methods
                if (control.Tag is MapCommandToken.VisualElement visualElement && visualElement.ID != null)
#pragma warning restore CA1062 // Validate arguments of public methods
                {
                    // Camera colors belong to their viewzone and are set through
                    // SetColorOnViewzone instead.
                    if (visualElement.ID.Type.ToString().Equals(Constants.objectTypeCamera))
                        return;
                    // A fresh adapter is built for each call and is not kept as the selection; the
                    // remembered colors are not updated.
                    var iColorControl = GetIColorControl(visualElement);
                    if (iColorControl != null)
                    {
                        iColorControl.AssignMapContentControl(control);
                        var controlColor = new ControlColor();
                        // The foreground is always wrapped as a solid brush, while the background
                        // may be a gradient, which the adapters save in the stop-list form.
                        controlColor.ForegroundColor = new SolidColorBrush(colorTool.SelectedForegroundColor);
                        controlColor.BackgroundColor = colorTool.SelectedBackgroundBrush;
                        iColorControl.UpdateControlColor(controlColor);
                        colorTool.EnableGradient = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the element yields a viewzone adapter, that is, for a camera;
        /// false means nothing was written.
        /// </summary>
        internal bool SetColorOnViewzone(Path viewzonePath)
        {
            if (viewzonePath != null)
            {
                var mapContentControl = viewzonePath.Tag as MapContentControl;
                if (mapContentControl != null)
                {
                    var visualElement = mapContentControl.Tag as MapCommandToken.VisualElement;
                    if (visualElement != null && visualElement.ID != null)
                    {
                        var iColorControl = GetIColorControl(visualElement) as IColorControlViewzone;
                        if (iColorControl != null)
                        {
                            iColorControl.AssignViewControl(viewzonePath);
                            var controlColor = new ControlColor();
                            controlColor.ForegroundColor = new SolidColorBrush(colorTool.SelectedForegroundColor);
                            controlColor.BackgroundColor = colorTool.SelectedBackgroundBrush;
                            iColorControl.UpdateControlColor(controlColor);
                            colorTool.EnableGradient = true;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        internal void SetColorOnRectangleControl(Rectangle control)
        {
            if (control != null)
            {
                var iColorControl = new RectangleColorControl();
                if (iColorControl != null)
                {
                    // Clearing the selection keeps later colorTool changes from reaching a
                    // previously selected map object, since the rectangle itself never becomes the
                    // selection.
                    _selectedColorControl = null;
                    colorTool.SelectedColorType = iColorControl.SupportedColorType;
                    // Gradients are turned off for rectangles; the other selection paths turn them
                    // back on.
                    colorTool.EnableGradient = false;
                    iColorControl.AssignRectangleControl(control);

                    var controlColor = new ControlColor();
                    controlColor.ForegroundColor = new SolidColorBrush(colorTool.SelectedForegroundColor);
                    controlColor.BackgroundColor = colorTool.SelectedBackgroundBrush;
                    iColorControl.UpdateControlColor(controlColor);
                }
            }
        }

        /// <summary>
        /// Applies the remembered color for the element's type to its DisplayXML only. No WPF
        /// element is assigned, so nothing is repainted here.
        /// </summary>
        internal static void SetControlColorOnNewObject(MapCommandToken.VisualElement visualElement)
        {
            if (visualElement != null && visualElement.ID != null)
            {
#pragma warning disable CA1062 // Validate arguments of public methods
                string type = visualElement.ID.Type.ToString();
#pragma warning restore CA1062 // Validate arguments of public methods
                if (_controlColors != null && _controlColors.TryGetValue(type, out var controlColor))
                {
                    var iColorControl = GetIColorControl(visualElement);

                    if (iColorControl != null)
                    {
                        iColorControl.UpdateControlColor(controlColor);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the remembered instance itself, not a copy. Returns null when the type has no
        /// entry or after Shutdown.
        /// </summary>
        internal static ControlColor GetControlColor(MapCommandToken.VisualElement visualElement)
        {
            if (visualElement != null && visualElement.ID != null)
            {
                string type = visualElement.ID.Type.ToString();
                if (_controlColors != null && _controlColors.TryGetValue(type, out var controlColor))
                {
                    return controlColor;
                }
            }
            return null;
        }

        /// <summary>
        /// Ignored while a SetSelected method is loading colors or when nothing is selected.
        /// Otherwise the colors are applied to the selected adapter and stored under its ObjType,
        /// overwriting any earlier entry.
        /// </summary>
        private void colorTool_OnSelectedColorChanged(object sender, EventArgs e)
        {
            if (!_isInitializing && _selectedColorControl != null)
            {
                var controlColor = new ControlColor();
                controlColor.BackgroundColor = colorTool.SelectedBackgroundBrush;
                controlColor.ForegroundColor = new SolidColorBrush(colorTool.SelectedForegroundColor);

                _selectedColorControl.UpdateControlColor(controlColor);

                if (_controlColors.ContainsKey(_selectedColorControl.ObjType))
                {
                    _controlColors[_selectedColorControl.ObjType] = controlColor;
                }
                else
                    _controlColors.Add(_selectedColorControl.ObjType, controlColor);
            }
        }

        /// <summary>
        /// Builds a new adapter on every call. Any type other than text, PTZ preset, hotzone or
        /// camera yields null.
        /// </summary>
        private static IColorControl GetIColorControl(MapCommandToken.VisualElement visualElement)
        {
            if (visualElement != null && visualElement.ID != null)
            {
#pragma warning disable CA1062 // Validate arguments of public methods
                string type = visualElement.ID.Type.ToString();
#pragma warning restore CA1062 // Validate arguments of public methods
                if (type.Equals(Constants.objectTypeText))
                {
                    return new TextColorControl(visualElement);
                }
                else if (type.Equals(Constants.objectTypePTZPreset))
                {
                    return new PathColorControl(visualElement);
                }
                else if (type.Equals(Constants.objectTypeHotzone))
                {
                    return new PathColorControl(visualElement);
                }
                else if (type.Equals(Constants.objectTypeCamera))
                {
                    return new ViewzoneColorControl(visualElement);
                }
            }
            return null;
        }

        /// <summary>
        /// Serializes a brush for DisplayXML. A solid brush becomes its invariant color string, and
        /// a linear gradient becomes color,offset pairs joined by semicolons; any other brush type
        /// gives null. Example: red at 0 and blue at 1 give #FFFF0000,0;#FF0000FF,1.
        /// </summary>
        internal static string PrepareBrushForSave(Brush brush)
        {
            if (brush is SolidColorBrush)
            {
                return brush.ToString(CultureInfo.InvariantCulture);
            }
            else if (brush is LinearGradientBrush)
            {
                // Offsets use en-US formatting so the decimal separator is a dot, matching the
                // culture LoadBrush parses with.
                CultureInfo culture = new CultureInfo("en-US", false);
                string gradientStops = "";
                LinearGradientBrush tempBrush = brush as LinearGradientBrush;
                foreach (GradientStop gStop in tempBrush.GradientStops)
                {
                    gradientStops += gStop.Color.ToString(CultureInfo.InvariantCulture) + "," + gStop.Offset.ToString(culture) + ";";
                }
                // Drops the trailing semicolon left by the loop.
                gradientStops = gradientStops.Remove(gradientStops.Length - 1);
                return gradientStops;
            }
            return null;
        }

        /// <summary>
        /// Inverse of PrepareBrushForSave. A semicolon in the string selects the gradient form;
        /// otherwise the string goes through BrushConverter and must yield a SolidColorBrush. Null
        /// or empty input, or a caught parse error, returns null.
        /// </summary>
        internal static Brush LoadBrush(string brush)
        {
            try
            {
                if (!string.IsNullOrEmpty(brush))
                {
                    if (brush.Contains(";"))
                    {
                        CultureInfo culture = new CultureInfo("en-US", false);
                        NumberStyles style = NumberStyles.Float;
                        LinearGradientBrush lBrush = new LinearGradientBrush();
                        double offset = 0;
                        string[] stops = brush.Split(';');
                        foreach (string tStop in stops)
                        {
                            string[] data = tStop.Split(',');
                            // Parts that do not split into exactly two fields are skipped, such as
                            // an empty piece after a stray trailing semicolon.
                            if (data.Length == 2)
                            {
                                // An unknown color name throws FormatException, which is caught
                                // and logged below.
                                Color color = (Color)ColorConverter.ConvertFromString(data[0]);
                                // An unparsable offset is not an error: TryParse sets offset to 0
                                // and the stop is still added.
                                double.TryParse(data[1], style, culture, out offset);
                                GradientStop stop = new GradientStop(color, offset);
                                lBrush.GradientStops.Add(stop);
                            }
                        }
                        return lBrush;
                    }
                    else
                    {
                        BrushConverter brushConverter = new BrushConverter();
                        // A result that is not a SolidColorBrush throws InvalidCastException,
                        // which is caught and logged below.
                        SolidColorBrush solidBrush = (SolidColorBrush)brushConverter.ConvertFromString(brush);
                        return solidBrush;
                    }
                }
            }
            catch (Exception exception) when (exception is InvalidCastException || exception is FormatException)
            {
                VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName).LogError(exception, "MAP: A brush could not be loaded because a color was in a bad format. This was the error message: {ExceptionMessage}", exception.Message);
            }
            catch (ArgumentNullException exception)
            {
                VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(Constants.LogClientLogName).LogError(exception, "MAP: An argument was null and a brush could not be loaded. This was the error message: {ExceptionMessage}", exception.Message);
            }
            return null;
        }
    }
}
