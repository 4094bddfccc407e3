/*
 * Lays out children left to right in one row, giving each a slot of its desired width plus left
 * and right padding, and shrinks things when that row is wider than the available width.
 * MeasureOverride measures every child at infinite size; if the row is too wide it either narrows
 * the paddings alone or, when that cannot cover the excess, drops paddings to zero and remeasures
 * children at scaled widths, never below a FrameworkElement's MinWidth. Children whose width
 * changed are flagged through a read-only, inherited attached property. ArrangeOverride reuses the
 * paddings from the latest measure pass, so it depends on WPF measuring before arranging.
 */
using System;
using System.Windows;

using JetBrains.Annotations;

using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.UI.Common.WPF
{
    /// <summary>
    /// Stack panel that automatically shrinks items on resize. None of the items are completely hidden but are shrunk
    /// if the available size is getting smaller.
    /// <para> Introducing <see cref="ItemsDesiredPadding">Items Desired Padding</see>. </para>
    /// </summary>
    [PublicAPI]
    public class ShrinkingStackPanel : System.Windows.Controls.Panel
    {
        /// <summary>
        /// Effective horizontal paddings for the current layout pass: copied from
        /// ItemsDesiredPadding at the start of MeasureOverride, possibly reduced or zeroed there,
        /// and then read by ArrangeOverride.
        /// </summary>
        private double _itemsDesiredPaddingLeft;
        private double _itemsDesiredPaddingRight;

        /// <summary>
        /// Desired paddings between stacked items that is not affected by shrinking.
        /// </summary>
        [PublicAPI]
        public Thickness ItemsDesiredPadding { get; set; }

        /// <summary>
        /// Property flag attached property.
        /// </summary>
        public static readonly DependencyPropertyKey IsItemShrunkPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("IsItemShrunk", typeof(bool),
                typeof(ShrinkingStackPanel), new FrameworkPropertyMetadata(false,
                    FrameworkPropertyMetadataOptions.Inherits));

        private bool[] _isItemShrunk = new bool[0];

        /// <summary>
        /// Constructor.
        /// </summary>
        [PublicAPI]
        public ShrinkingStackPanel()
        {
            ItemsDesiredPadding = new Thickness(3); // default padding
        }

        /// <summary>
        /// The property is registered read-only, so it can only be set through the key.
        /// </summary>
        private static void SetIsItemShrunk(DependencyObject item, bool value)
        {
            item.SetValue(IsItemShrunkPropertyKey, value);
        }

        /// <summary>
        /// Get flag indicating if item is shrunk.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        [PublicAPI]
        public static bool GetIsItemShrunk(DependencyObject item)
        {
            // Reads through the key's public DependencyProperty; the value defaults to false and
            // is inherited by descendants of the item.
            return (bool)item.GetValue(IsItemShrunkPropertyKey.DependencyProperty);
        }

        /// <inheritdoc />
        protected override Size MeasureOverride(Size availableSize)
        {
            var children = InternalChildren;
            var nOfChildren = children.Count;
            var desiredSize = new Size();

            // Every measure starts from the full configured paddings, because a previous pass may
            // have reduced them.
            _itemsDesiredPaddingLeft = ItemsDesiredPadding.Left;
            _itemsDesiredPaddingRight = ItemsDesiredPadding.Right;

            double scaleFactor = 1;

            var childMeasurementSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

            if (nOfChildren != _isItemShrunk.Length)
            {
                _isItemShrunk = new bool[nOfChildren];
            }

            // 1. measure all children with infinite size
            int i;
            for (i = 0; i < nOfChildren; i++)
            {
                var child = children[i];

                if (child != null)
                {
                    // Measure the child.
                    child.Measure(childMeasurementSize);
                    var childSize = child.DesiredSize;
                    desiredSize.Width += childSize.Width + _itemsDesiredPaddingLeft + _itemsDesiredPaddingRight;
                    desiredSize.Height = Math.Max(desiredSize.Height,
                        childSize.Height + ItemsDesiredPadding.Top + ItemsDesiredPadding.Bottom);
                }

                // Reset so that a child shrunk in an earlier pass is not reported as shrunk now.
                _isItemShrunk[i] = false;
            }

            if (desiredSize.Width > availableSize.Width)
            {
                // 2. Gradually narrow paddings until it reaches availability or max size
                // If paddings overlimit availability only shrink children
                if (desiredSize.Width - availableSize.Width < (_itemsDesiredPaddingLeft + _itemsDesiredPaddingRight) * nOfChildren)
                {
                    var howMuchOver = (desiredSize.Width - availableSize.Width) / nOfChildren;

                    _itemsDesiredPaddingLeft -= howMuchOver / 2;
                    _itemsDesiredPaddingRight -= howMuchOver / 2;
                }
                else
                {
                    // 3. Iterate through elements and gradually shrink them until they reach min size or availability is satisfied.
                    _itemsDesiredPaddingLeft = 0;
                    _itemsDesiredPaddingRight = 0;

                    // The aggregated desired width nOfChildren 
                    double originalDesired = nOfChildren * (ItemsDesiredPadding.Left + ItemsDesiredPadding.Right);
                    // originalDesired starts as the total padding included in desiredSize.Width,
                    // so desiredSize.Width - originalDesired is the summed child width; adding
                    // each width lost below keeps that difference equal to the current summed
                    // width.
                    var somethingChanged = true;

                    // Stops once the children fit or a full pass changes no width, for example
                    // when every child is already at its MinWidth.
                    while (somethingChanged && desiredSize.Width - originalDesired > availableSize.Width)
                    {
                        somethingChanged = false;
                        // Example: children summing 400 with 200 available give a factor of 0.5 on
                        // the first pass; later passes multiply the factor further by the
                        // remaining ratio.
                        scaleFactor = (scaleFactor * availableSize.Width) / (desiredSize.Width - originalDesired);

                        // Walks from the last child back to the first and stops as soon as the row
                        // fits, so trailing children are shrunk first.
                        for (i = nOfChildren; i > 0 && desiredSize.Width - originalDesired > availableSize.Width; --i)
                        {
                            var child = children[i - 1];
                            if (child != null)
                            {
                                // Determine the size of the child.
                                childMeasurementSize.Width = child is FrameworkElement asFwElm
                                    ? Math.Max(asFwElm.MinWidth, child.DesiredSize.Width * scaleFactor)
                                    : child.DesiredSize.Width * scaleFactor;

                                // Measure length of transformed child element
                                double originalWidth = child.DesiredSize.Width;
                                child.Measure(childMeasurementSize);

                                // Now check if the transformation changed the length.
                                if (originalWidth != child.DesiredSize.Width)
                                {
                                    originalDesired += originalWidth - child.DesiredSize.Width;
                                    _isItemShrunk[i - 1] = true;
                                    somethingChanged = true;
                                }
                            }
                        }
                    }
                }

                desiredSize = new Size();
                for (i = 0; i < nOfChildren; ++i)
                {
                    var child = children[i];
                    if (child != null)
                    {
                        childMeasurementSize.Width = child.DesiredSize.Width;
                        var childSize = child.DesiredSize;
                        desiredSize.Width += childSize.Width + _itemsDesiredPaddingLeft + _itemsDesiredPaddingRight;
                        desiredSize.Height = Math.Max(desiredSize.Height,
                            childSize.Height + ItemsDesiredPadding.Top + ItemsDesiredPadding.Bottom);
                    }
                }
            }

            for (i = 0; i < nOfChildren; ++i)
            {
                var child = children[i];
                if (child != null)
                {
                    // Publishes the flags; because the property inherits, descendants of a shrunk
                    // child also read true.
                    SetIsItemShrunk(child, _isItemShrunk[i]);
                }
            }

            // The reported width never exceeds the available width, even when shrinking could not
            // make the row fit.
            desiredSize.Width = Math.Min(desiredSize.Width, availableSize.Width);

            return desiredSize;
        }

        /// <inheritdoc />
        protected override Size ArrangeOverride(Size finalSize)
        {
            var children = Children;
            int nOfChildren = children.Count;

            Rect drawArea = new Rect(finalSize);
            // Holds the previous slot's width, so each child's X is the sum of all earlier slot
            // widths; children 50 and 60 wide with 3 + 3 padding get slots at X 0 width 56 and X
            // 56 width 66.
            double paddingOffset = 0;

            for (int i = 0; i < nOfChildren; ++i)
            {
                var child = children[i];

                if (child != null)
                {
                    drawArea.X += paddingOffset;
                    paddingOffset = child.DesiredSize.Width + _itemsDesiredPaddingLeft + _itemsDesiredPaddingRight;
                    drawArea.Width = paddingOffset;

                    drawArea.Height = Math.Max(finalSize.Height, child.DesiredSize.Height);
                    // The vertical offset is half the amount by which the panel's desired height
                    // exceeds the final height, and 0 when it does not.
                    drawArea.Y = Math.Max(0, ((DesiredSize.Height - finalSize.Height) / 2));

                    child.Arrange(drawArea);
                }
            }

            return finalSize;
        }
    }
}
