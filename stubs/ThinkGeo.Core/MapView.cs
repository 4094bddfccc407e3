// Stand-in for ThinkGeo's WPF map view (ThinkGeo.UI.Wpf.MapView) and its interactive overlays: the view
// keeps its overlays, current extent and scale, raises its extent and scale events when they change, and
// renders nothing.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using ThinkGeo.Core;

namespace ThinkGeo.Core
{
    public class CurrentExtentChangingMapViewEventArgs : EventArgs
    {
        public CurrentExtentChangingMapViewEventArgs(RectangleShape currentExtent, RectangleShape newExtent)
        {
            CurrentExtent = currentExtent;
            NewExtent = newExtent;
        }

        public RectangleShape CurrentExtent { get; }

        public RectangleShape NewExtent { get; }

        public bool Cancel { get; set; }
    }

    public class CurrentExtentChangedMapViewEventArgs : EventArgs
    {
        public CurrentExtentChangedMapViewEventArgs(RectangleShape oldExtent, RectangleShape newExtent)
        {
            NewExtent = newExtent;
        }

        public RectangleShape NewExtent { get; }
    }

    public class CurrentScaleChangedMapViewEventArgs : EventArgs
    {
        public CurrentScaleChangedMapViewEventArgs(double oldScale, double newScale)
        {
            NewScale = newScale;
        }

        public double NewScale { get; }
    }

    public enum MapMouseButton
    {
        None,
        Left,
        Middle,
        Right
    }

    /// <summary>What a double click on the map does.</summary>
    public enum MapDoubleClickMode
    {
        Default,
        None
    }

    /// <summary>How the extent overlay is changing the extent.</summary>
    public enum ExtentChangedType
    {
        None,
        Pan,
        TrackZoomIn,
        TrackZoomOut,
        DoubleClickZoomIn,
        DoubleClickZoomOut,
        MouseWheelZoomIn,
        MouseWheelZoomOut
    }

    /// <summary>Where the map zooms to on a mouse wheel: the pointer or the center.</summary>
    public enum MapFocusMode
    {
        Default,
        Pointer
    }

    public enum ThinkGeoLogLevel
    {
        None,
        Error,
        Warning,
        Info,
        Verbose
    }

    /// <summary>The map components' own logging; the stand-in logs nothing, it keeps the level.</summary>
    public static class ThinkGeoDebugger
    {
        public static ThinkGeoLogLevel LogLevel { get; set; }
    }

    /// <summary>What an interactive overlay did with a mouse event.</summary>
    public class InteractiveResult
    {
    }

    /// <summary>A mouse event over the map, in screen coordinates.</summary>
    public class InteractionArguments
    {
        public double ScreenX { get; set; }

        public double ScreenY { get; set; }

        public MapMouseButton MouseButton { get; set; }

        public RectangleShape CurrentExtent { get; set; }
    }

    /// <summary>An overlay that takes the map's mouse input.</summary>
    public class InteractiveOverlay : Overlay
    {
        public InteractiveResult MouseDown(InteractionArguments interactionArguments) => MouseDownCore(interactionArguments);

        protected virtual InteractiveResult MouseDownCore(InteractionArguments interactionArguments) => new InteractiveResult();
    }

    /// <summary>The overlay through which the user pans and zooms the map's extent.</summary>
    public class ExtentInteractiveOverlay : InteractiveOverlay
    {
        public MapDoubleClickMode DoubleLeftClickMode { get; set; }

        public MapDoubleClickMode DoubleRightClickMode { get; set; }

        public MapMouseButton RotationMouseButton { get; set; }

        public ExtentChangedType ExtentChangedType { get; set; }
    }
}

namespace ThinkGeo.UI.Wpf
{

    /// <summary>A tool of the map view (pan and zoom bar, scale line, logo, mouse coordinates).</summary>
    public class MapTool
    {
        public bool IsEnabled { get; set; } = true;
    }

    /// <summary>The tools that the map view shows over the map.</summary>
    public class MapTools
    {
        public MapTool PanZoomBar { get; } = new MapTool();

        public MapTool ScaleLine { get; } = new MapTool();

        public MapTool Logo { get; } = new MapTool();

        public MapTool MouseCoordinate { get; } = new MapTool();
    }

    /// <summary>The map control: a stack of overlays over one extent.</summary>
    public class MapView : UserControl, IDisposable
    {
        private RectangleShape _currentExtent = new RectangleShape();
        private double _currentScale;

        public MapView()
        {
        }

        public GeoCollection<Overlay> Overlays { get; } = new GeoCollection<Overlay>();

        public ExtentInteractiveOverlay ExtentOverlay { get; set; }

        public MapTools MapTools { get; } = new MapTools();

        public MapFocusMode MapFocusMode { get; set; }

        public RectangleShape CurrentExtent
        {
            get => _currentExtent;
            set
            {
                var changing = new CurrentExtentChangingMapViewEventArgs(_currentExtent, value);
                CurrentExtentChanging?.Invoke(this, changing);
                if (changing.Cancel)
                {
                    return;
                }
                var old = _currentExtent;
                _currentExtent = value;
                CurrentExtentChanged?.Invoke(this, new CurrentExtentChangedMapViewEventArgs(old, value));
            }
        }

        public double CurrentScale
        {
            get => _currentScale;
            set
            {
                var old = _currentScale;
                _currentScale = value;
                CurrentScaleChanged?.Invoke(this, new CurrentScaleChangedMapViewEventArgs(old, value));
            }
        }

        public event EventHandler<CurrentExtentChangingMapViewEventArgs> CurrentExtentChanging;

        public event EventHandler<CurrentExtentChangedMapViewEventArgs> CurrentExtentChanged;

        public event EventHandler<CurrentScaleChangedMapViewEventArgs> CurrentScaleChanged;

        /// <summary>Draws each visible overlay over the current extent.</summary>
        public Task RefreshAsync(OverlayRefreshType overlayRefreshType = OverlayRefreshType.Redraw, CancellationToken cancellationToken = default)
            => DrawAsyncCore(CurrentExtent, overlayRefreshType, cancellationToken);

        protected virtual async Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken)
        {
            foreach (var overlay in Overlays)
            {
                if (overlay.IsVisible)
                {
                    await overlay.DrawAsync(targetExtent, overlayRefreshType, cancellationToken).ConfigureAwait(true);
                }
            }
        }

        /// <summary>Zooms in one step: the current scale halves.</summary>
        public Task ZoomInAsync(CancellationToken cancellationToken = default)
        {
            CurrentScale /= 2;
            return RefreshAsync(OverlayRefreshType.Redraw, cancellationToken);
        }

        /// <summary>Zooms out one step: the current scale doubles.</summary>
        public Task ZoomOutAsync(CancellationToken cancellationToken = default)
        {
            CurrentScale *= 2;
            return RefreshAsync(OverlayRefreshType.Redraw, cancellationToken);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
