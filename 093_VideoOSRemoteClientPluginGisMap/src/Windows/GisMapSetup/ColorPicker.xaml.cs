/*
 * Code-behind for a color picker. A rectangle opens and closes a popup of color swatches. Clicking
 * a swatch sets the Color dependency property, hovering one sets ColorHovered and
 * IsMouseOverColorPopUp, and the opacity slider sets only the alpha. ShowOpacitySlider decides
 * whether a swatch keeps the current alpha and whether the popup stays open. Every change to Color
 * runs ColorChangedCallback, which copies the alpha to the slider and the color to the rectangle
 * fill, so the slider and the preview follow Color however it was set.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup
{
    /// <summary>
    /// ColorPicker control
    /// </summary>
    public partial class ColorPicker : UserControl
    {
        #region Public Members

        /// <summary>
        /// Only Color has a change callback. ColorHovered and IsMouseOverColorPopUp just hold
        /// values.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            "Color", typeof(Color), typeof(ColorPicker),
            new PropertyMetadata(default(Color), ColorChangedCallback));

        public static readonly DependencyProperty ColorHoveredProperty = DependencyProperty.Register(
            "ColorHovered", typeof(Color), typeof(ColorPicker),
            new PropertyMetadata(default(Color)));

        public static readonly DependencyProperty IsMouseOverColorPopUpProperty = DependencyProperty.Register(
            "IsMouseOverColorPopUp", typeof(bool), typeof(ColorPicker),
            new PropertyMetadata(false));

        public ColorPicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets whether the Opacity slider is shown
        /// </summary>
        public bool ShowOpacitySlider
        {
            // Read by the swatch handlers to choose between keeping the current alpha and taking
            // the swatch's own alpha.
            get
            {
                return OpacitySliderPanel.Visibility == Visibility.Visible;
            }
            set
            {
                if (value == true)
                {
                    OpacitySliderPanel.Visibility = Visibility.Visible;
                }
                else
                {
                    OpacitySliderPanel.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Normal list of color options.
        /// </summary>
        public bool ShowBlueColorOptions
        {
            // Set-only. Exactly one of NormalColorGrid and NoBlueColorGrid is visible after any
            // assignment.
            set
            {
                if (value)
                {
                    NormalColorGrid.Visibility = Visibility.Visible;
                    NoBlueColorGrid.Visibility = Visibility.Collapsed;
                }
                else
                {
                    NormalColorGrid.Visibility = Visibility.Collapsed;
                    NoBlueColorGrid.Visibility = Visibility.Visible;
                }
            }
        }

        public void ClosePopupIfOpen()
        {
            if (ColorPickerPopup.IsOpen)
                ColorPickerPopup.IsOpen = false;
        }

        #endregion Public Members

        #region Event Handlers

        /// <summary>
        /// Each click flips the popup open or closed. Marking the event handled stops it from
        /// routing on to ancestor elements.
        /// </summary>
        private void ColorPickerRectangle_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!ColorPickerPopup.IsOpen)
                ColorPickerPopup.IsOpen = true;
            else
                ColorPickerPopup.IsOpen = false;
            e.Handled = true;
        }

        private void Rectangle_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var rectangle = (Rectangle)sender;
            var colorFromFill = ((SolidColorBrush)rectangle.Fill).Color;
            // With the slider shown, only R, G and B come from the swatch and the current alpha
            // stays. The popup stays open so the opacity can still be adjusted.
            if (ShowOpacitySlider)
            {
                Color = new Color()
                {
                    A = Color.A,
                    R = colorFromFill.R,
                    G = colorFromFill.G,
                    B = colorFromFill.B,
                };
            }
            else
            {
                // Without the slider, the swatch color is taken whole, alpha included, and the
                // popup closes because the choice is final.
                Color = colorFromFill;
                ColorPickerPopup.IsOpen = false;
            }
        }

        private void Rectangle_OnMouseEnter(object sender, MouseEventArgs e)
        {
            var rectangle = (Rectangle)sender;
            var colorFromFill = ((SolidColorBrush)rectangle.Fill).Color;

            // The hover preview follows the same alpha rule as a click, so ColorHovered shows the
            // color a click would give.
            if (ShowOpacitySlider)
            {
                ColorHovered = new Color
                {
                    A = Color.A,
                    R = colorFromFill.R,
                    G = colorFromFill.G,
                    B = colorFromFill.B,
                };
            }
            else
            {
                ColorHovered = colorFromFill;
            }

            IsMouseOverColorPopUp = true;
        }

        /// <summary>
        /// Clears the flag set by Rectangle_OnMouseEnter once the pointer leaves the swatch grid.
        /// </summary>
        private void UniformGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            IsMouseOverColorPopUp = false;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The cast truncates and the parse succeeds only for 0 to 255. A value of 127.8 gives
            // an alpha of 127, and anything outside that range leaves Color unchanged.
            if (byte.TryParse(((int)e.NewValue).ToString(System.Globalization.CultureInfo.InvariantCulture), out var alpha))
            {
                Color = new Color()
                    {
                        A = alpha,
                        R = this.Color.R,
                        G = this.Color.G,
                        B = this.Color.B,
                    };
            }
        }

        #endregion Event Handlers

        #region Public Dependecy Properties

        public Color Color
        {
            get
            {
                return (Color)this.GetValue(ColorProperty);
            }
            set
            {
                this.SetValue(ColorProperty, value);
            }
        }

        /// <summary>
        /// Runs after each change to Color. Setting the slider to color.A can raise
        /// Slider_ValueChanged again, but that handler then sets an equal Color, for which WPF does
        /// not call this callback again.
        /// </summary>
        private static void ColorChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var color = (Color)e.NewValue;
            var instance = dependencyObject as ColorPicker;

            // The check skips the write when the slider already shows this alpha, so it raises no
            // ValueChanged event.
            if (instance.OpacitySlider.Value != color.A)
                instance.OpacitySlider.Value = color.A;

            if (instance.ColorPickerRectangle.Fill != new SolidColorBrush(color))
                instance.ColorPickerRectangle.Fill = new SolidColorBrush(color);
        }

        public Color ColorHovered
        {
            get
            {
                return (Color)this.GetValue(ColorHoveredProperty);
            }
            set
            {
                this.SetValue(ColorHoveredProperty, value);
            }
        }

        public bool IsMouseOverColorPopUp
        {
            get
            {
                return (bool)this.GetValue(IsMouseOverColorPopUpProperty);
            }
            set
            {
                this.SetValue(IsMouseOverColorPopUpProperty, value);
            }
        }
        #endregion Public Dependecy Properties
    }
}
