// Stand-in for the map overlays and markers of ThinkGeo's WPF map components (ThinkGeo.UI.Wpf), under
// the namespace in which the Smart Map plug-in names them. An overlay keeps its canvas, visibility and
// layers or markers, raises its drawing events around DrawAsync and draws nothing itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ThinkGeo.Core
{
    /// <summary>Why a map or overlay is drawn again: a full redraw or only the newest extent.</summary>
    public enum OverlayRefreshType
    {
        Default,
        Redraw,
        Pan,
        Panning,
        Zooming,
        ExtentOnly,
        Partial,
        Buffered,
        Cache,
        ClearCanvas,
        Normal,
        Regular,
        ReloadAll,
        Restore,
        Recalculate,
        External,
        UpdateProjection
    }

    /// <summary>How tiles cover the map: one image for the whole view or a grid of tiles.</summary>
    public enum TileType
    {
        MultiTile,
        SingleTile
    }

    /// <summary>Whether a tile overlay repeats the world across the date line.</summary>
    public enum WrappingMode
    {
        None,
        WrapDateline
    }

    /// <summary>The state of the map that an overlay draws for: its extent, scale and unit.</summary>
    public class MapArguments
    {
        public RectangleShape CurrentExtent { get; set; }

        public double CurrentScale { get; set; }

        public GeographyUnit MapUnit { get; set; } = GeographyUnit.Meter;
    }

    /// <summary>A collection whose items can also be reached by a string key.</summary>
    public class GeoCollection<T> : IEnumerable<T>
    {
        private readonly List<KeyValuePair<string, T>> _items = new List<KeyValuePair<string, T>>();

        public int Count => _items.Count;

        public T this[int index] => _items[index].Value;

        public T this[string key] => _items.First(i => i.Key == key).Value;

        public void Add(T item) => Add(Guid.NewGuid().ToString(), item);

        public void Add(string key, T item)
        {
            if (Contains(key))
            {
                throw new ArgumentException("An item with the same key has already been added.", nameof(key));
            }
            _items.Add(new KeyValuePair<string, T>(key, item));
        }

        public bool Contains(string key) => _items.Any(i => i.Key == key);

        public bool Contains(T item) => _items.Any(i => Equals(i.Value, item));

        public bool Remove(string key) => _items.RemoveAll(i => i.Key == key) > 0;

        public bool Remove(T item) => _items.RemoveAll(i => Equals(i.Value, item)) > 0;

        public void Clear() => _items.Clear();

        public int IndexOf(T item) => _items.FindIndex(i => Equals(i.Value, item));

        public void Insert(int index, string key, T item)
        {
            if (Contains(key))
            {
                throw new ArgumentException("An item with the same key has already been added.", nameof(key));
            }
            _items.Insert(index, new KeyValuePair<string, T>(key, item));
        }

        /// <summary>Moves the item at one index to another, keeping its key.</summary>
        public void MoveTo(int fromIndex, int toIndex)
        {
            var entry = _items[fromIndex];
            _items.RemoveAt(fromIndex);
            _items.Insert(toIndex, entry);
        }

        public IEnumerator<T> GetEnumerator() => _items.Select(i => i.Value).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DrawingOverlayEventArgs : EventArgs
    {
        public DrawingOverlayEventArgs(RectangleShape extent)
        {
            Extent = extent;
        }

        public RectangleShape Extent { get; }

        public bool Cancel { get; set; }
    }

    public class DrawnOverlayEventArgs : EventArgs
    {
        public DrawnOverlayEventArgs(RectangleShape extent)
        {
            Extent = extent;
        }

        public RectangleShape Extent { get; }
    }

    public class DrawingExceptionTileOverlayEventArgs : EventArgs
    {
        public DrawingExceptionTileOverlayEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public bool Cancel { get; set; }
    }

    public class DrawnExceptionTileOverlayEventArgs : EventArgs
    {
        public DrawnExceptionTileOverlayEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    /// <summary>A layer of the map view: a WPF canvas that the view stacks over the others.</summary>
    public class Overlay : IDisposable
    {
        private bool _isVisible = true;

        public Overlay()
        {
            OverlayCanvas = new Canvas();
        }

        public Canvas OverlayCanvas { get; }

        public string Name { get; set; }

        public MapArguments MapArguments { get; set; } = new MapArguments();

        public virtual bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                OverlayCanvas.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public event EventHandler<DrawingOverlayEventArgs> Drawing;

        public event EventHandler<DrawnOverlayEventArgs> Drawn;

        public async Task DrawAsync(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken = default)
        {
            var drawing = new DrawingOverlayEventArgs(targetExtent);
            OnDrawing(drawing);
            if (drawing.Cancel)
            {
                return;
            }
            await DrawAsyncCore(targetExtent, overlayRefreshType, cancellationToken).ConfigureAwait(true);
            OnDrawn(new DrawnOverlayEventArgs(targetExtent));
        }

        protected virtual Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>Draws the overlay again over the map's current extent.</summary>
        public Task RefreshAsync(CancellationToken cancellationToken = default)
            => DrawAsync(MapArguments.CurrentExtent, OverlayRefreshType.Redraw, cancellationToken);

        protected virtual void OnDrawing(DrawingOverlayEventArgs e) => Drawing?.Invoke(this, e);

        protected virtual void OnDrawn(DrawnOverlayEventArgs e) => Drawn?.Invoke(this, e);

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>What a tile overlay does with a tile whose drawing failed.</summary>
    public enum DrawingExceptionMode
    {
        ThrowException,
        DrawException,
        Ignore
    }

    /// <summary>An overlay of map layers; its tiles would be drawn from the layers.</summary>
    public class LayerOverlay : Overlay
    {
        public GeoCollection<Layer> Layers { get; } = new GeoCollection<Layer>();

        public DrawingExceptionMode DrawingExceptionMode { get; set; }

        public TileType TileType { get; set; }

        public TileCache TileCache { get; set; }

        public int TileWidth { get; set; } = 256;

        public int TileHeight { get; set; } = 256;

        public WrappingMode WrappingMode { get; set; }

        public IWebProxy WebProxy { get; set; }

        /// <summary>How many rings of tiles beyond the view are drawn too.</summary>
        public int TileBuffer { get; set; }

        public event EventHandler<DrawingExceptionTileOverlayEventArgs> DrawingException;

        public event EventHandler<DrawnExceptionTileOverlayEventArgs> DrawnException;

        protected virtual void OnDrawingException(DrawingExceptionTileOverlayEventArgs e) => DrawingException?.Invoke(this, e);

        protected virtual void OnDrawnException(DrawnExceptionTileOverlayEventArgs e) => DrawnException?.Invoke(this, e);
    }

    /// <summary>A marker: WPF content at a position of the map (in the map's unit).</summary>
    public class Marker : ContentControl
    {
        public Marker()
        {
        }

        public Marker(PointShape position)
        {
            Position = new Point(position.X, position.Y);
        }

        public Point Position { get; set; }

        public ImageSource ImageSource { get; set; }

        protected virtual void RefreshCore()
        {
        }
    }

    public abstract class MarkerOverlay : Overlay
    {
    }

    /// <summary>An overlay of markers, kept by key.</summary>
    public class SimpleMarkerOverlay : MarkerOverlay
    {
        public GeoCollection<Marker> Markers { get; } = new GeoCollection<Marker>();
    }

    /// <summary>Google Maps tiles; nothing is fetched. It keeps the account keys that the tile requests would be signed with.</summary>
    public class GoogleMapsOverlay : LayerOverlay
    {
        public string ApiKey { get; set; }

        public string ClientId { get; set; }

        public string PrivateKey { get; set; }

        public string UriSigningSecret { get; set; }

        public GoogleMapsMapType MapType { get; set; }
    }

    /// <summary>
    /// An overlay of square tiles of one XYZ tile layer: the tile matrix of a scale and the cells that an extent covers.
    /// </summary>
    public class XyzTileOverlay<TLayer> : LayerOverlay where TLayer : WebRasterXyzTileAsyncLayer
    {
        public XyzTileOverlay(int tileSize)
        {
        }

        public TLayer XyzTileAsyncLayer { get; set; }

        public RectangleShape WrappingExtent { get; set; }

        protected virtual TileMatrix GetTileMatrixCore(double scale) => new TileMatrix(scale);

        protected virtual Dictionary<string, MatrixCell> GetDrawingCellsCore(RectangleShape targetExtent, int tileBuffer)
            => new Dictionary<string, MatrixCell>();
    }
}
