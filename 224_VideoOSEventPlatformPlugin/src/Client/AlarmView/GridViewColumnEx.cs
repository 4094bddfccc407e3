/*
 * Provides a WPF GridView column that can be hidden or fixed to a set width through dependency
 * properties. Width is coerced: a fixed width wins while the column is visible, a hidden column
 * gets width 0 and a header that ignores clicks, and a visible column remembers its last nonzero
 * width in ConfiguredWidth so it can be restored. Changing IsVisible re-runs that coercion.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
	public class GridViewColumnEx : GridViewColumn
	{
        static GridViewColumnEx()
		{
		    // NaN means no fixed width, so the column's width can change.
		    FixedWidthProperty = DependencyProperty.Register("FixedWidth", typeof(Double),
		                                                     typeof(GridViewColumnEx),
		                                                     new FrameworkPropertyMetadata(Double.NaN));

            ConfiguredWidthProperty = DependencyProperty.Register("ConfiguredWidth", typeof(Double),
		                                                     typeof(GridViewColumnEx),
                                                              new FrameworkPropertyMetadata(Double.NaN));
			
            IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool),
		                    typeof(GridViewColumnEx),
		                    new FrameworkPropertyMetadata(true, OnIsVisibleChanged));
			
            // override the default WidthProperty to coerce the value
            // when requested by the property system
		    WidthProperty.OverrideMetadata(typeof(GridViewColumnEx),
		                                   new FrameworkPropertyMetadata
		                                   {
                                               CoerceValueCallback = OnCoerceWidth
                                           });
		}

		/// <summary>
		/// Example: a visible column set to 120 stores 120 and returns 120; hidden, it returns 0;
		/// shown again with a width of 0, it gets back the stored 120.
		/// </summary>
		private static Object OnCoerceWidth(DependencyObject o, object baseValue)
		{
			var col = o as GridViewColumnEx;
            
            if (!Double.IsNaN(col.FixedWidth) && col.IsVisible) //IF FIXED THEN KEEP IT
                return col.FixedWidth;

            if (col != null && col.IsVisible)
            {
                //Make the header clickable again
                if (col.Header != null)
                {
                    var header = col.Header as GridViewColumnHeader;
                    if (header != null) 
                        header.IsHitTestVisible = true;
                }

                var width = (double)baseValue;
                // A zero width on a visible column restores the stored width, which is NaN,
                // meaning auto-size, if none was ever stored.
                if (width == 0)
                    return col.ConfiguredWidth;
                else
                {
                    col.ConfiguredWidth = width;
                    return width;
                }
            }

            if (col != null && col.Header != null)
            {
                var header = col.Header as GridViewColumnHeader;
                if (header != null)
                    header.IsHitTestVisible = false;  //Prevent sorting the columns when they are "invisible"
            }

            // Hidden columns collapse to zero width.
            return 0.0;
		}

        public Double FixedWidth
		{
			get { return (Double) GetValue(FixedWidthProperty); }
            set { SetValue(FixedWidthProperty, value); }			
		}

        public Double ConfiguredWidth
        {
            get { return (Double)GetValue(ConfiguredWidthProperty); }
            set { SetValue(ConfiguredWidthProperty, value); }
        }

		public bool IsVisible
		{
			get { return (bool) GetValue(IsVisibleProperty); }
			set { SetValue(IsVisibleProperty, value); }
		}

		public static readonly DependencyProperty FixedWidthProperty;
        public static readonly DependencyProperty ConfiguredWidthProperty;
		public static readonly DependencyProperty IsVisibleProperty;

		/// <summary>
		/// Re-coercing Width applies the hide or show rules above at once.
		/// </summary>
		private static void OnIsVisibleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var col = o as GridViewColumnEx;
			if (col != null)
			{
                col.CoerceValue(WidthProperty);
			}
		}
	}
}
