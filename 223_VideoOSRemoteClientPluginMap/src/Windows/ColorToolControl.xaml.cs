/*
 * Keeps one text colour and one background brush, and shows whichever of the two the radio buttons
 * select. Every user action (palette button, slider, hex field, gradient box or screen pick) ends
 * in Pick. Pick updates the chosen colour, refreshes the preview and fields through
 * ShowPickedColor, and raises the bubbling SelectedColorChanged event with the old and new colour.
 * ShowPickedColor writes the sliders, and the _showingColor flag stops those writes from coming
 * back as new picks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// The colour picker inside <see cref="ColorTool"/>: the text (foreground) colour and the background brush of a
    /// map element. A colour picked from the palette, the advanced red, green, blue, opacity and hex fields or the
    /// screen goes to the colour being picked (text or background, as <see cref="ColorType"/> allows) and raises
    /// <see cref="SelectedColorChanged"/>; colours set by the host do not.
    /// </summary>
    public partial class ColorToolControl : UserControl
    {
        /// <summary>
        /// Registered as bubbling, so an enclosing element can handle it with AddHandler as well as
        /// through the CLR event.
        /// </summary>
        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectedColorChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorToolControl));

        private static readonly Color[] PaletteColors =
        {
            Colors.Black, Colors.DimGray, Colors.Gray, Colors.Silver, Colors.White, Colors.Red, Colors.Orange, Colors.Yellow,
            Colors.Lime, Colors.Green, Colors.Cyan, Colors.Blue, Colors.Navy, Colors.Magenta, Colors.Purple, Colors.Brown
        };

        /// <summary>
        /// Defaults shown by the constructor: black text on a transparent background.
        /// </summary>
        private Color _foregroundColor = Colors.Black;
        private Brush _backgroundBrush = Brushes.Transparent;
        private ColorTool.ColorType _colorType = ColorTool.ColorType.ForegroundAndBackground;
        /// <summary>
        /// True only while ShowPickedColor fills the fields. Setting each slider raises its
        /// ValueChanged, and without the flag every one would call Pick with a half-updated colour
        /// and raise the event.
        /// </summary>
        private bool _showingColor;

        public ColorToolControl()
        {
            InitializeComponent();
            _palette.ItemsSource = PaletteColors;
            _foregroundRadio.Checked += (s, e) => ShowPickedColor();
            _backgroundRadio.Checked += (s, e) => ShowPickedColor();
            // Fills the preview and fields with the defaults before any colour is set.
            ShowPickedColor();
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        public event ColorTool.AdvancedVisibilityChangedEventHandler OnAdvancedVisibilityChanged;

        public Color SelectedForegroundColor
        {
            get { return _foregroundColor; }
            // Host setters only redraw and never go through Pick, so they raise no event.
            set { _foregroundColor = value; ShowPickedColor(); }
        }

        public Brush SelectedBackgroundBrush
        {
            get { return _backgroundBrush; }
            // Null is stored as a transparent brush, so the preview and BaseColor always have a
            // brush.
            set { _backgroundBrush = value ?? Brushes.Transparent; ShowPickedColor(); }
        }

        internal Brush SelectedBackgroundBrushInternal
        {
            set { SelectedBackgroundBrush = value; }
        }

        /// <summary>A colour picked from the screen for the colour being picked.</summary>
        public Color SelectedPickcolor
        {
            set { Pick(value, IsPickingBackgroundColor); }
        }

        public Color SelectedPickcolorBackground
        {
            set { Pick(value, true); }
        }

        public Color SelectedPickcolorForeground
        {
            set { Pick(value, false); }
        }

        /// <summary>Which colours the element has: only the choices that it has are offered.</summary>
        public ColorTool.ColorType ColorType
        {
            get { return _colorType; }
            set
            {
                _colorType = value;
                _targetPanel.Visibility = value == ColorTool.ColorType.ForegroundAndBackground ? Visibility.Visible : Visibility.Collapsed;
                // BackgroundOnly checks the background radio, and any other value checks the text
                // radio. The radios' Checked handlers redraw, and ShowPickedColor runs once more
                // in case neither radio changed.
                _backgroundRadio.IsChecked = value == ColorTool.ColorType.BackgroundOnly;
                _foregroundRadio.IsChecked = value != ColorTool.ColorType.BackgroundOnly;
                ShowPickedColor();
            }
        }

        /// <summary>Whether the background may be a gradient (from the picked colour to transparent).</summary>
        public bool EnableGradient
        {
            set { _gradientCheckBox.IsEnabled = value; if (!value) _gradientCheckBox.IsChecked = false; }
        }

        public bool IsPickingBackgroundColor => _backgroundRadio.IsChecked == true;

        /// <summary>
        /// The colour the fields show. For the background this is the base colour from BaseColor,
        /// because the brush may be a gradient.
        /// </summary>
        private Color PickedColor => IsPickingBackgroundColor ? BaseColor(_backgroundBrush) : _foregroundColor;

        /// <summary>
        /// A solid brush gives its colour and a gradient gives its first stop, which for gradients
        /// made by Pick is the picked colour. Any other brush, or a gradient with no stops, gives
        /// Transparent.
        /// </summary>
        private static Color BaseColor(Brush brush)
        {
            if (brush is SolidColorBrush solid)
                return solid.Color;
            if (brush is GradientBrush gradient && gradient.GradientStops.Count > 0)
                return gradient.GradientStops[0].Color;
            return Colors.Transparent;
        }

        private void Pick(Color color, bool background)
        {
            // The old colour is read before the change so the event carries both values.
            Color old = background ? BaseColor(_backgroundBrush) : _foregroundColor;
            if (background)
            {
                // With gradient checked, the brush fades downward from the picked colour to
                // transparent; otherwise it is solid. A new brush is made on every pick.
                _backgroundBrush = _gradientCheckBox.IsChecked == true
                    ? (Brush)new LinearGradientBrush(color, Colors.Transparent, new Point(0, 0), new Point(0, 10))
                    : new SolidColorBrush(color);
            }
            else
            {
                _foregroundColor = color;
            }
            ShowPickedColor();
            RaiseEvent(new RoutedPropertyChangedEventArgs<Color>(old, color, SelectedColorChangedEvent));
        }

        private void ShowPickedColor()
        {
            _example.Foreground = new SolidColorBrush(_foregroundColor);
            _example.Background = _backgroundBrush;
            _showingColor = true;
            Color color = PickedColor;
            _red.Value = color.R;
            _green.Value = color.G;
            _blue.Value = color.B;
            _alpha.Value = color.A;
            _hex.Text = color.ToString();
            _showingColor = false;
        }

        private void PaletteButton_Click(object sender, RoutedEventArgs e)
        {
            Pick((Color)((FrameworkElement)sender).Tag, IsPickingBackgroundColor);
        }

        /// <summary>
        /// Re-picks the current base colour so the brush is rebuilt as solid or gradient to match
        /// the box. This raises the event even though the colour is unchanged.
        /// </summary>
        private void GradientCheckBox_Click(object sender, RoutedEventArgs e)
        {
            Pick(BaseColor(_backgroundBrush), true);
        }

        private void Component_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_showingColor)
                return;
            // Builds the colour from all four sliders, cast to bytes, so changing one slider keeps
            // the other three components.
            Pick(Color.FromArgb((byte)_alpha.Value, (byte)_red.Value, (byte)_green.Value, (byte)_blue.Value), IsPickingBackgroundColor);
        }

        private void Hex_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Accepts any text the WPF ColorConverter understands, such as a named colour or
                // #AARRGGBB, which is also the form the field shows.
                Pick((Color)ColorConverter.ConvertFromString(_hex.Text), IsPickingBackgroundColor);
            }
            catch (FormatException)
            {
                // Not a colour: the field shows the picked colour again.
                ShowPickedColor();
            }
        }

        private void AdvancedButton_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the advanced panel and passes its new visibility to listeners as a bool.
            bool advanced = _advancedPanel.Visibility != Visibility.Visible;
            _advancedPanel.Visibility = advanced ? Visibility.Visible : Visibility.Collapsed;
            _advancedButton.Content = advanced ? MapResources.ColorTool_ButtonSimple : MapResources.ColorTool_ButtonAdvanced;
            OnAdvancedVisibilityChanged?.Invoke(this, advanced);
        }
    }
}
