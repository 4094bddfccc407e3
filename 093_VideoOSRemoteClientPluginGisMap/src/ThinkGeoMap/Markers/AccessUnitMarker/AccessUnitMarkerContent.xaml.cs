/*
 * Draws an access control unit on the map as a round tile sized to fit its icon, and gives that
 * size to alarm animations and tooltips. The map item is the data context, and its PropertyChanged
 * events drive updates. A new icon recomputes the tile diameter and redraws the item outlines,
 * while an outline change redraws them at the current diameter. TileDiameter raises
 * PropertyChanged so that bindings resize with it, and Dispose detaches the handler from the map
 * item.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.AccessUnitMarker
{
    internal sealed partial class AccessUnitMarkerContent : UserControl, INotifyPropertyChanged, ISourceAlarmAnimable, IAlarmTooltipProvider, IDisposable
    {
        private AccessControlUnitMapItem _acMapItem;
        private ImageSource _iconImage;
        private double _tilePadding;
        private double _tileDiameter;

        private bool _disposed;

        public AccessUnitMarkerContent(AccessControlUnitMapItem acMapItem)
        {
            InitializeComponent();

            // The same object serves as the binding source and as the item later read for the icon
            // and outlines.
            DataContext = _acMapItem = acMapItem;

            // Subscribed before IconImage is set. The handler stays attached until Dispose.
            _acMapItem.PropertyChanged += ACUnitMapItemOnPropertyChanged;

            // Runs the setter, so the diameter and outlines are first computed at construction
            // while the padding is still 0.
            IconImage = _acMapItem.IconImage;
        }

        public ImageSource IconImage
        {
            get => _iconImage;
            set
            {
                _iconImage = value;
                CalculateTileDiameter();
                // Outlines are redrawn after the diameter is updated so that they use the new
                // size.
                _itemOutlines.DrawItemOutlines(_acMapItem.ItemOutlines, TileDiameter);
                OnPropertyChanged();
            }
        }

        public double TilePadding
        {
            get => _tilePadding;
            set
            {
                _tilePadding = value;
                CalculateTileDiameter();
                // Same order as in IconImage. TilePadding itself raises no change notification.
                _itemOutlines.DrawItemOutlines(_acMapItem.ItemOutlines, TileDiameter);
            }
        }

        public double TileDiameter
        {
            get => _tileDiameter;
            set
            {
                _tileDiameter = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Half the diameter, the tile's radius, is where the source alarm animation starts.
        /// </summary>
        public double SourceAnimationInitialRadius => TileDiameter / 2;
        public double AlarmTooltipTriggerRadius => TileDiameter;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ACUnitMapItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IconImage))
            {
                IconImage = _acMapItem.IconImage;
                CalculateTileDiameter();
                _itemOutlines.DrawItemOutlines(_acMapItem.ItemOutlines, TileDiameter);
            }

            // An outline change only redraws. The diameter depends on the icon and the padding,
            // not on the outlines.
            if (e.PropertyName == nameof(ItemOutlines))
                _itemOutlines.DrawItemOutlines(_acMapItem.ItemOutlines, TileDiameter);
        }

        private void CalculateTileDiameter()
        {
            // With no icon, the diameter keeps its previous value, which is 0 before any icon
            // arrives.
            if (IconImage == null)
                return;

            var iconImageWidth = IconImage.Width;
            var iconImageHeight = IconImage.Height;
            // The icon's diagonal plus padding on both sides, so the icon's corners fit inside the
            // circle. For example, a 30x40 icon with padding 5 gives sqrt(900+1600) + 10 = 60.
            TileDiameter = System.Math.Sqrt(System.Math.Pow(iconImageWidth, 2) + System.Math.Pow(iconImageHeight, 2)) + TilePadding * 2;
        }

        private void Dispose(bool disposing)
        {
            // Runs only once, and only when called with disposing true.
            if (_disposed || !disposing)
                return;

            _disposed = true;

            // Drops the map item's event reference to this control, so the item no longer keeps it
            // reachable.
            _acMapItem.PropertyChanged -= ACUnitMapItemOnPropertyChanged;
            _acMapItem = null;
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
