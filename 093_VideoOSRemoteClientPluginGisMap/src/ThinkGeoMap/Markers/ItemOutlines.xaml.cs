/*
 * Draws a stack of coloured rings around a marker, one ellipse per ItemOutline, each filled with a
 * radial gradient. The gradient is transparent inside and solid outline colour across its outer
 * Thickness. DrawItemOutlines rebuilds the grid only when a hash of the outline list changes, and
 * brushes are reused from a cache keyed by outline.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers
{
    /// <summary>
    /// Interaction logic for ItemOutlines.xaml
    /// </summary>
    public partial class ItemOutlines : UserControl
    {
        /// <summary>
        /// Hash of the outlines currently drawn. A value of 0 means the grid is empty.
        /// </summary>
        private uint _outlinesHash;

        /// <summary>
        /// The key is the outline alone. The radius is not part of it, so a brush built for one
        /// radius is reused later.
        /// </summary>
        private readonly Dictionary<ItemOutline, Brush> _brushCache = new Dictionary<ItemOutline, Brush>();

        public ItemOutlines()
        {
            InitializeComponent();
        }

        public void DrawItemOutlines([CanBeNull] List<ItemOutline> outlines, double diameter) 
        {
            if (outlines == null || !outlines.Any())
            {
                // The grid is cleared only when something is drawn, so repeated empty calls do no
                // work.
                if (_outlinesHash != 0u)
                {
                    _itemOutlinesGrid.Children.Clear();
                    _outlinesHash = 0u;
                }

                return;
            }

            var outlinesHash = MakeHash(outlines);

            // The diameter is not part of the hash, so a call that changes only the diameter keeps
            // the existing ellipses.
            if (outlinesHash == _outlinesHash)
            {
                return;
            }

            _outlinesHash = outlinesHash;

            _itemOutlinesGrid.Children.Clear();

            foreach (var itemOutline in outlines)
            {
                // Each ring reaches Thickness beyond the marker's edge. For example, diameter 40
                // and thickness 4 give radius 24 and a 48-unit ellipse.
                var outlineRadius = diameter / 2 + itemOutline.Thickness;

                if (!_brushCache.TryGetValue(itemOutline, out var brush))
                {
                    _brushCache[itemOutline] = brush = CreateBrush(itemOutline, outlineRadius);
                }

                var element = new System.Windows.Shapes.Ellipse
                {
                    Width = outlineRadius * 2,
                    Height = outlineRadius * 2,
                    Fill = brush
                };

                // Ids run Outline1, Outline2 and so on, taken from the child count before each
                // add.
                System.Windows.Automation.AutomationProperties.SetAutomationId(element, "Outline" + ((_itemOutlinesGrid.Children.Count) + 1));

                _itemOutlinesGrid.Children.Add(element);
            }
        }

        private static uint MakeHash([CanBeNull] List<ItemOutline> outlines)
        {
            if (outlines == null || !outlines.Any())
            {
                return 0;
            }

            // The hash depends on order. Each outline shifts the running value left one bit, then
            // adds 17 times the colour hash plus the thickness hash, and unchecked lets it wrap on
            // overflow.
            uint hash = 37;

            foreach (var itemOutline in outlines)
            {
                var shift = (hash & 0x80000000) == 1 ? 1u : 0u;
                hash = unchecked((hash << 1) + shift + ((uint)itemOutline.Color.GetHashCode() * 17) + ((uint)itemOutline.Thickness.GetHashCode()));
            }

            return hash;
        }

        private static Brush CreateBrush(ItemOutline itemOutline, double outlineRadius)
        {
            var radialGradientBrush = new RadialGradientBrush();
            radialGradientBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 0));
            // The two middle stops share one offset, which gives a hard edge. With thickness 4 and
            // radius 24 the offset is 1 - 4/24 ≈ 0.833: transparent inside it, solid colour
            // outside it.
            radialGradientBrush.GradientStops.Add(new GradientStop(Colors.Transparent, 1d - (itemOutline.Thickness / outlineRadius)));
            radialGradientBrush.GradientStops.Add(new GradientStop(itemOutline.Color, 1d - (itemOutline.Thickness / outlineRadius)));
            radialGradientBrush.GradientStops.Add(new GradientStop(itemOutline.Color, 1d));
            // A frozen brush can no longer be modified, which suits its reuse from the cache.
            radialGradientBrush.Freeze();

            return radialGradientBrush;
        }
    }
}
