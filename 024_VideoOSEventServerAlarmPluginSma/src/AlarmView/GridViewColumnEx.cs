using System.Windows;
using System.Windows.Controls;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// grid view column
    /// </summary>
    public class GridViewColumnEx : GridViewColumn
    {
        #region Fixed Width DependencyProperty

        /// <summary>
        /// NaN means no fixed width; any other value pins the column to that width while it is
        /// visible.
        /// </summary>
        public static readonly DependencyProperty FixedWidthProperty =
            DependencyProperty.Register("FixedWidth", typeof(double), typeof(GridViewColumnEx),
            new FrameworkPropertyMetadata(double.NaN));

        public double FixedWidth
        {
            get { return (double)GetValue(FixedWidthProperty); }
            set { SetValue(FixedWidthProperty, value); }
        }
        #endregion

        #region Configured Width DependencyProperty

        /// <summary>
        /// Holds the last non-zero width the coerce callback saw, so a column hidden and shown
        /// again gets its old width back instead of staying at 0.
        /// </summary>
        public static readonly DependencyProperty ConfiguredWidthProperty =
            DependencyProperty.Register(nameof(ConfiguredWidth), typeof(double), typeof(GridViewColumnEx),
            new FrameworkPropertyMetadata(double.NaN));

        public double ConfiguredWidth
        {
            get { return (double)GetValue(ConfiguredWidthProperty); }
            set { SetValue(ConfiguredWidthProperty, value); }
        }
        #endregion

        #region Visibilety DependencyProperty

        public static readonly DependencyProperty IsVisibleProperty =
           DependencyProperty.Register("IsVisible", typeof(bool), typeof(GridViewColumnEx),
           new FrameworkPropertyMetadata(true, OnIsVisibleChanged));

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>
        /// Changing IsVisible does not change Width by itself; re-coercing Width is what applies
        /// the hide or show.
        /// </summary>
        private static void OnIsVisibleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            GridViewColumnEx col = o as GridViewColumnEx;
            if (col != null)
            {
                // Evaluate width property. This will cause the Width
                // to be reset according with the fixed width and visibility.
                col.CoerceValue(WidthProperty);
            }
        }
        #endregion

        // Static constructor -
        // override the default metadata of the Width property of GridViewColumn,
        // so that our 'OnCoerceWidth' method will be called when Coerce this proeprty.
        static GridViewColumnEx()
        {
            // Registers OnCoerceWidth for this subclass only, so every Width read goes through
            // FixedWidth, IsVisible and ConfiguredWidth.
            WidthProperty.OverrideMetadata(typeof(GridViewColumnEx),
                new FrameworkPropertyMetadata(
                    null,   // No propert changed callback
                    new System.Windows.CoerceValueCallback((o, b) => OnCoerceWidth(o, b))
                    ));
        }

        // coerce the 'Width' property -
        // return FixedWidth when it is set, and the column is visible;
        // or return 0 when it is not visible.
        // otherwise, return the original property value
        private static double OnCoerceWidth(DependencyObject o, object baseValue)
        {
            GridViewColumnEx col = o as GridViewColumnEx;

            // col is dereferenced here before the null check in the next branch.
            if (!double.IsNaN(col.FixedWidth) &&     // FixedWidth is configured
                col.IsVisible)                      // column is visible
            {
                var fixedHeader = col.Header as GridViewColumnHeader;
                if (fixedHeader != null)
                {
                    fixedHeader.IsHitTestVisible = true;
                }
                return col.FixedWidth;              // return the fixed width
            }
            else if (col != null && col.IsVisible)
            {
                if (col.Header != null)
                {
                    var tempcast = col.Header as GridViewColumnHeader;
                    if (tempcast != null)
                    {
                        // The header gets hit testing back when the column is shown, so it can be
                        // clicked or resized again.
                        tempcast.IsHitTestVisible = true;
                    }
                }

                // Re-evaluate because FixedWidth is not configured, and column is visible.
                double baseWidth = (double)baseValue;
                // A base width of 0 comes from the user dragging the column to nothing or from an
                // earlier hide; either way the cached width is restored. If no width was ever
                // cached, ConfiguredWidth is NaN.
                if (baseWidth == 0)
                {

                    return col.ConfiguredWidth;     // return the cached 'real' width 
                }
                else
                {
                    // Writing ConfiguredWidth here is safe because it has no change callback and
                    // does not coerce Width again.
                    col.ConfiguredWidth = baseWidth;// cached the 'real' column width
                    return baseWidth;
                }
            }
            else
            {
                // column is not visible - return 0 for width
                if (col != null && col.Header != null)
                {
                    var tempcast = col.Header as GridViewColumnHeader;
                    if (tempcast != null)
                    {
                        // A hidden column's header stops hit testing, so the zero-width header
                        // cannot be dragged open or clicked.
                        tempcast.IsHitTestVisible = false;
                    }
                }
                return 0;
            }
        }
    }
}
