/*
 * Attaches one ToolTip instance to the marker element it is placed on. The placement, offset and
 * data dependency properties each copy all three values onto that ToolTip when any of them
 * changes. The content is held directly on the ToolTip. Attaching pushes the current values and
 * assigns the ToolTip, and detaching removes it only if it is still this one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Microsoft.Xaml.Behaviors;

namespace VideoOS.RemoteClient.Plugin.GisMap.Behaviors.Common
{
    /// <summary>
    /// Gives a map marker a tooltip: the behavior's content, shown beside the marker at <see cref="ToolTipPlacement"/>
    /// and <see cref="ToolTipHorizontalOffset"/>, over <see cref="ToolTipItems"/> as its data.
    /// </summary>
    [ContentProperty(nameof(Content))]
    internal sealed class MapMarkerTooltipBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// The default placement, PlacementMode.Mouse, positions the tooltip at the pointer. All
        /// three property callbacks call the same UpdateToolTip, so setting one also re-applies the
        /// others.
        /// </summary>
        public static readonly DependencyProperty ToolTipPlacementProperty = DependencyProperty.Register(
            nameof(ToolTipPlacement), typeof(PlacementMode), typeof(MapMarkerTooltipBehavior),
            new PropertyMetadata(PlacementMode.Mouse, (d, e) => ((MapMarkerTooltipBehavior)d).UpdateToolTip()));

        public static readonly DependencyProperty ToolTipItemsProperty = DependencyProperty.Register(
            nameof(ToolTipItems), typeof(object), typeof(MapMarkerTooltipBehavior),
            new PropertyMetadata(null, (d, e) => ((MapMarkerTooltipBehavior)d).UpdateToolTip()));

        public static readonly DependencyProperty ToolTipHorizontalOffsetProperty = DependencyProperty.Register(
            nameof(ToolTipHorizontalOffset), typeof(double), typeof(MapMarkerTooltipBehavior),
            new PropertyMetadata(0.0, (d, e) => ((MapMarkerTooltipBehavior)d).UpdateToolTip()));

        /// <summary>
        /// The behavior creates this ToolTip once and keeps it, so values set before attaching,
        /// including Content, are kept for the later attach.
        /// </summary>
        private readonly ToolTip _toolTip = new ToolTip();

        public PlacementMode ToolTipPlacement
        {
            get => (PlacementMode)GetValue(ToolTipPlacementProperty);
            set => SetValue(ToolTipPlacementProperty, value);
        }

        public object ToolTipItems
        {
            get => GetValue(ToolTipItemsProperty);
            set => SetValue(ToolTipItemsProperty, value);
        }

        public double ToolTipHorizontalOffset
        {
            get => (double)GetValue(ToolTipHorizontalOffsetProperty);
            set => SetValue(ToolTipHorizontalOffsetProperty, value);
        }

        /// <summary>
        /// Content is a plain CLR property passed straight through to the ToolTip, so it cannot be
        /// a binding target. The ContentProperty attribute makes a XAML child element land here.
        /// </summary>
        public object Content
        {
            get => _toolTip.Content;
            set => _toolTip.Content = value;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            // Values are pushed before the ToolTip is assigned, so the first time it shows it
            // already has the current placement, offset and data.
            UpdateToolTip();
            AssociatedObject.ToolTip = _toolTip;
        }

        protected override void OnDetaching()
        {
            // The value is cleared only while this behavior's ToolTip is still assigned, so a
            // tooltip that other code set later is left in place.
            if (AssociatedObject.ToolTip == _toolTip)
            {
                AssociatedObject.ClearValue(FrameworkElement.ToolTipProperty);
            }
            base.OnDetaching();
        }

        private void UpdateToolTip()
        {
            _toolTip.Placement = ToolTipPlacement;
            _toolTip.HorizontalOffset = ToolTipHorizontalOffset;
            // The content's bindings resolve against ToolTipItems, because it is set as the
            // ToolTip's DataContext.
            _toolTip.DataContext = ToolTipItems;
        }
    }
}
