/*
 * Renders a Drarivel map item as a round tile, keeping a circle diameter just large enough to
 * enclose the item's icon plus padding. Changing the icon or the padding recomputes the diameter,
 * and change notifications let the XAML bindings follow.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoOS.RemoteClient.GisMapData.MapItems;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DrarivelItemMarker
{
    /// <summary>
    /// Interaction logic for DrarivelItemMarkerContent.xaml
    /// </summary>
    public partial class DrarivelItemMarkerContent : UserControl, INotifyPropertyChanged
    {
        private ImageSource _iconImage;
        private double _tileDiameter;
        private double _tilePadding;

        public DrarivelItemMarkerContent(DrarivelMapItem drarivelMapItem)
        {
            InitializeComponent();
            DataContext = drarivelMapItem;
            // The diameter is first computed with zero padding; setting TilePadding afterwards
            // recomputes it.
            IconImage = drarivelMapItem.IconImage;
        }

        public ImageSource IconImage
        {
            get => _iconImage;
            set
            {
                _iconImage = value;
                CalculateTileDiameter();
                OnPropertyChanged();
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

        public double TilePadding
        {
            get => _tilePadding;
            set
            {
                _tilePadding = value;
                // TilePadding raises no notification itself; the TileDiameter it changes does.
                CalculateTileDiameter();
            }
        }

        public void CalculateTileDiameter()
        {
            // Without an icon the diameter keeps its previous value.
            if (IconImage == null)
            {
                return;
            }

            // Calculate diameter of circle using image diameter + padding for outer boundary of circle.
            var imageWidth = IconImage.Width;
            var imageHeight = IconImage.Height;
            // The icon's diagonal is the smallest circle enclosing it: a 30 by 40 icon gives
            // sqrt(900 + 1600) = 50, plus 5 padding per side gives 60.
            TileDiameter
                = Math.Sqrt(Math.Pow(imageWidth, 2) + Math.Pow(imageHeight, 2)) + TilePadding * 2;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
