/*
 * A WPF control that edits how one status is drawn on the map: the line's color, dash style, width
 * and blink speed. Callers load settings through the LineColor, LineType, LineWidth and LineSpeed
 * properties, and the last three select matching combo box entries while _blockUpdateEvents is
 * set, so the selection handlers ignore those changes. A user's choice in a combo box or a click
 * on the color rectangle updates the backing field and raises OnVisualizationParamsChanged, and a
 * listener then reads the values back through the same properties. A DispatcherTimer, created by
 * StartTimer, previews blinking by toggling the rectangle between the line color and transparent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.RemoteClient.Plugin.Map.Windows;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;

namespace VideoOS.RemoteClient.Plugin.Map.WPFObjects
{
    /// <summary>
    /// Interaction logic for StatusVisualizationToolControl.xaml
    /// </summary>
    public partial class StatusVisualizationToolControl : UserControl
    {
        /// <summary>
        /// Event handler for changes of the visualization params
        /// </summary>
        internal delegate void VisualizationParamsChangedEventHandler(object sender);

        /// <summary>
        /// Event will fired when visualization params have been changed
        /// </summary>
        internal event VisualizationParamsChangedEventHandler OnVisualizationParamsChanged;

        /// <summary>
        /// Called only from the user-driven handlers and never from the property setters, so
        /// loading settings into the control does not echo back as a change; the sender passed is
        /// this control.
        /// </summary>
        private void FireOnVisualisationUpdatedEvent()
        {
            if (OnVisualizationParamsChanged != null)
            {
                OnVisualizationParamsChanged(this);
            }
        }

        private string _title;

        /// <summary>
        /// The state whose line this control sets, as the status visualization tool names it; the control gives it as its
        /// tooltip.
        /// </summary>
        public string Title
        {
            get { return _title; }
            // Setting Title also sets the control's tooltip to the same text.
            set { _title = value; ToolTip = value; }
        }

        internal System.Windows.Media.Color LineColor
        {
            get { return _color; }

            set
            {
                _color = value;
                // Paints the rectangle at once without raising the event; while the blink timer
                // runs, each tick repaints it with the new color or with transparent, depending on
                // the phase.
                _rectangleColor.Fill = new System.Windows.Media.SolidColorBrush(_color);
            }
        }

        internal string LineType
        {
            get { return _type; }

            set
            {
                _type = value;

                try
                {
                    // While this flag is set, the SelectedIndex change makes
                    // comboBoxLine_SelectionChanged return early instead of writing _type again
                    // and raising the event; the finally block clears the flag even if the loop
                    // throws.
                    _blockUpdateEvents = true;
                    foreach (ComboBoxItem item in _comboBoxLine.Items)
                    {
                        // Items are matched on their Name, which GenerateLineComboBoxItem set from
                        // the line-type constant; a value that matches no item is still stored in
                        // _type but leaves the old selection shown.
                        if (item == null || item.Name != value)
                        {
                            continue;
                        }
                        var index = _comboBoxLine.Items.IndexOf(item);
                        _comboBoxLine.SelectedIndex = index;
                        break;
                    }
                }
                finally
                {
                    _blockUpdateEvents = false;
                }
            }
        }

        internal int LineWidth
        {
            get { return _width; }

            set
            {
                _width = value;
                // widthIndex stays -1 when no item matches; the selection is then left as it was,
                // while _width still takes the new value.
                var widthIndex = -1;
                try
                {
                    _blockUpdateEvents = true;
                    foreach (ComboBoxItem item in _comboBoxWidth.Items)
                    {
                        if (item == null)
                        {
                            continue;
                        }

                        var test = 0;
                        // Width items are matched by parsing their displayed content as an
                        // integer: an item showing "3" matches value 3, and items whose content
                        // does not parse are skipped.
                        if (int.TryParse(item.Content.ToString(), out test) == true && test == value)
                        {
                            widthIndex = _comboBoxWidth.Items.IndexOf(item);
                            break;
                        }
                    }
                    if (widthIndex != -1)
                    {
                        _comboBoxWidth.SelectedIndex = widthIndex;
                    }
                }
                finally
                {
                    _blockUpdateEvents = false;
                }
            }
        }

        internal int LineSpeed
        {
            get { return _speed; }

            set
            {
                _speed = value;
                try
                {
                    _blockUpdateEvents = true;
                    foreach (ComboBoxItem item in _comboBoxSpeed.Items)
                    {
                        if (item.Tag == null)
                        {
                            continue;
                        }

                        var speed = 0;
                        // Speed items keep their interval in Tag as text written in the
                        // constructor; a tag that does not parse leaves speed at 0, so such an
                        // item matches when _speed is 0. This setter does not touch the blink
                        // timer.
                        int.TryParse((string)item.Tag, out speed);
                        if (speed == _speed)
                        {
                            var index = _comboBoxSpeed.Items.IndexOf(item);
                            _comboBoxSpeed.SelectedIndex = index;
                            break;
                        }
                    }
                }
                finally
                {
                    _blockUpdateEvents = false;
                }
            }
        }

        /// <summary>
        /// Geometry of the sample line drawn in each line-style entry: a horizontal stroke from X 0
        /// to X 56 at height 7, 3 units thick.
        /// </summary>
        private const int _lineComboBoxItemX1 = 0;
        private const int _lineComboBoxItemY1 = 7;
        private const int _lineComboBoxItemX2 = 56;
        private const int _lineComboBoxItemY2 = 7;
        private const int _lineComboBoxItemThickness = 3;

        /// <summary>
        /// Current blink phase: true shows the line color and false shows transparent; each tick
        /// flips it, and DisableBlink sets it back to true.
        /// </summary>
        private bool _blinkOn = true;
        private System.Windows.Threading.DispatcherTimer _blinkTimer;
        /// <summary>
        /// Start-up values used until a caller sets the Line properties.
        /// </summary>
        private Color _color = StatusVisualizationController.HexToColor(Constants.StatusVisualizationDefaultWarningLineColor);
        private bool _blockUpdateEvents;
        private string _type = Constants.StatusVisualizationDefaultErrorLineType;
        private int _width = Constants.StatusVisualizationDefaultWarningLineWidth;
        private int _speed = Constants.StatusVisualizationDefaultWarningLineBlinkInterval;

        /// <summary>
        /// Public constructor
        /// </summary>
        public StatusVisualizationToolControl()
        {
            // The line box is filled here, with each entry built as a drawn sample line followed
            // by its caption, in the order solid, dashes, dash-dot, dash-dot-dot, dotted. The
            // width box gets no items here; its entries' content must parse as integers for
            // LineWidth and comboBoxWidth_SelectionChanged to use them.
            InitializeComponent();

            _comboBoxLine.Items.Add(GenerateLineComboBoxItem(
                Constants.StatusLineDashesSolid, MapResources.StatusVisualization_ControlLineSolid, Constants.StatusVisualizationLineSolid));
            _comboBoxLine.Items.Add(GenerateLineComboBoxItem(
                Constants.StatusLineDashesDashes, MapResources.StatusVisualization_ControlLineDashes, Constants.StatusVisualizationLineDashes));
            _comboBoxLine.Items.Add(GenerateLineComboBoxItem(
                Constants.StatusLineDashesDashDot, MapResources.StatusVisualization_ControlLineDashDot, Constants.StatusVisualizationLineDashDot));
            _comboBoxLine.Items.Add(GenerateLineComboBoxItem(
                Constants.StatusLineDashesDashDotDot, MapResources.StatusVisualization_ControlLineDashDotDot, Constants.StatusVisualizationLineDashDotDot));
            _comboBoxLine.Items.Add(GenerateLineComboBoxItem(
                Constants.StatusLineDashesDotted, MapResources.StatusVisualization_ControlLineDotted, Constants.StatusVisualizationLineDotted));
            // Each speed entry shows a caption and stores its interval in Tag as text formatted
            // with the current culture; int.TryParse reads it back with the current culture as
            // well, so the round trip gives the same number.
            ComboBoxItem[] lineComboBoxItem = new ComboBoxItem[] {
                new ComboBoxItem()
                { Content=MapResources.StatusVisualization_ControlSpeedFixed,
                Tag=Constants.StatusVisualizationSpeedFixed.ToString(System.Globalization.CultureInfo.CurrentCulture)},
                new ComboBoxItem()
                { Content=MapResources.StatusVisualization_ControlSpeedSlow,
                Tag=Constants.StatusVisualizationSpeedSlow.ToString(System.Globalization.CultureInfo.CurrentCulture)},
                new ComboBoxItem()
                { Content=MapResources.StatusVisualization_ControlSpeedModerate,
                Tag=Constants.StatusVisualizationSpeedModerate.ToString(System.Globalization.CultureInfo.CurrentCulture)},
                new ComboBoxItem()
                { Content=MapResources.StatusVisualization_ControlSpeedFast,
                Tag=Constants.StatusVisualizationSpeedFast.ToString(System.Globalization.CultureInfo.CurrentCulture)}};
            foreach (var item in lineComboBoxItem)
            {
                _comboBoxSpeed.Items.Add(item);
            }
        }

        /// <summary>
        /// Creates the blink timer and attaches its tick handler
        /// </summary>
        public void StartTimer()
        {
            // Only creates the timer and hooks Tick; the timer does not run until EnableBlink
            // gives it an interval and starts it.
            _blinkTimer = new System.Windows.Threading.DispatcherTimer();

            if (_blinkTimer != null)
            {
                _blinkTimer.Tick += _blinkTimer_Tick;
            }
        }

        /// <summary>
        /// Detaches and releases the blink timer
        /// </summary>
        public void StopTimer()
        {
            if (_blinkTimer != null)
            {
                // Unhooks Tick before dropping the reference, so the handler no longer runs on
                // this control; with the field null, EnableBlink does nothing and DisableBlink
                // only resets the fill.
                _blinkTimer.Tick -= _blinkTimer_Tick;
                _blinkTimer = null;
            }
        }

        /// <summary>
        /// Visualization of current status will be shown with a timer-mechanism
        /// </summary>
        /// <param name="sender">The calling object</param>
        /// <param name="e">Arguments can be ignored</param>
        private void _blinkTimer_Tick(object sender, EventArgs e)
        {
            // Each tick flips the phase: starting from true, the first tick paints transparent,
            // the second the line color, and so on, so with a 500 ms interval the color shows for
            // half of every second.
            _blinkOn = !_blinkOn;
            if (_blinkOn == true)
            {
                _rectangleColor.Fill = new System.Windows.Media.SolidColorBrush(_color);
            }
            else
            {
                _rectangleColor.Fill = new System.Windows.Media.SolidColorBrush(Colors.Transparent);
            }
        }

        /// <summary>
        /// Generates the items for the line-ComboBox
        /// </summary>
        /// <param name="dashes">The line-style</param>
        /// <param name="description">The line-style description</param>
        /// <param name="name">Parameter</param>
        /// <returns>New ComboBoxItem</returns>
        internal ComboBoxItem GenerateLineComboBoxItem(DoubleCollection dashes, string description, string name)
        {
            var comboBoxItem = new ComboBoxItem();
            var stackPanel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            var line = new System.Windows.Shapes.Line
            {
                X1 = _lineComboBoxItemX1,
                Y1 = _lineComboBoxItemY1,
                X2 = _lineComboBoxItemX2,
                Y2 = _lineComboBoxItemY2,
                StrokeThickness = _lineComboBoxItemThickness,
                StrokeDashArray = dashes,
                Stroke = new System.Windows.Media.SolidColorBrush(Colors.Black)
            };
            stackPanel.Children.Add(line);
            // The leading space separates the caption from the sample line.
            var txtBlock = new TextBlock { Text = " " + description };
            stackPanel.Children.Add(txtBlock);
            comboBoxItem.Content = stackPanel;
            // This Name is the key used later: the LineType setter matches items by it, and
            // comboBoxLine_SelectionChanged copies it into _type.
            comboBoxItem.Name = name;
            return comboBoxItem;
        }

        /// <summary>
        /// Event handler for rectangle control mouse enter events
        /// </summary>
        /// <param name="sender">The calling object.</param>
        /// <param name="e">Arguments can be ignored</param>
        private void _rectangleColor_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Constants.LoadCursor("Color Fill.cur");
        }

        /// <summary>
        /// Event handler for rectangle control mouse leave events
        /// </summary>
        /// <param name="sender">The calling object.</param>
        /// <param name="e">Arguments can be ignored</param>
        private void _rectangleColor_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving the rectangle sets the object hover cursor instead of clearing the cursor.
            this.Cursor = Constants.ObjectHoverCursor();
        }

        /// <summary>
        /// Event handler for color selection via colorpicker-tool
        /// </summary>
        /// <param name="sender">The calling object</param>
        /// <param name="e">Arguments can be ignored</param>
        private void _rectangleColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The color selection window is reached through its shared Instance, pointed at this
            // rectangle and then shown.
            var colorSelection = ColorSelection.Instance;
            colorSelection.SetColorOnRectangleControl(_rectangleColor);
            colorSelection.Show();

            // Reads the color back from whatever brush the rectangle holds once Show returns: a
            // solid brush gives its color, a gradient brush gives its first stop's color, and any
            // other brush, or a gradient with no stops, leaves _color unchanged.
            if (_rectangleColor.Fill is SolidColorBrush)
            {
                var fill = _rectangleColor.Fill as SolidColorBrush;
                _color = fill.Color;
            }
            else if (_rectangleColor.Fill is GradientBrush)
            {
                var fill = _rectangleColor.Fill as GradientBrush;
                if (fill.GradientStops.Count > 0)
                {
                    _color = fill.GradientStops[0].Color;
                }
            }
            // The event fires even when _color did not change, so listeners get a notice for every
            // left click on the rectangle.
            FireOnVisualisationUpdatedEvent();
        }

        /// <summary>
        /// Event handler for line ComboBox changes
        /// </summary>
        /// <param name="sender">The calling object</param>
        /// <param name="e">Contains information about the selected item</param>
        private void comboBoxLine_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The flag is set while a Line property setter changes the selection; returning here
            // keeps a load made in code from writing the field again or raising the event.
            if (_blockUpdateEvents == true)
            {
                return;
            }

            // Acts only when exactly one item was newly selected; a change that only clears the
            // selection adds none and is ignored.
            if (e.AddedItems.Count != 1)
            {
                return;
            }

            var comboBoxItem = e.AddedItems[0] as ComboBoxItem;

            if (comboBoxItem != null)
            {
                _type = comboBoxItem.Name;
                FireOnVisualisationUpdatedEvent();
            }
        }

        /// <summary>
        /// Event handler for width ComboBox changes
        /// </summary>
        /// <param name="sender">The calling object</param>
        /// <param name="e">Contains information about the selected item</param>
        private void comboBoxWidth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_blockUpdateEvents == true)
            {
                return;
            }

            if (e.AddedItems.Count != 1)
            {
                return;
            }

            var comboBoxItem = e.AddedItems[0] as ComboBoxItem;

            if (comboBoxItem != null)
            {
                var test = 0;
                var ok = int.TryParse(comboBoxItem.Content.ToString(), out test);
                // The width must parse and be positive: an entry showing "0", or text that is not
                // a number, changes nothing and raises no event.
                if (ok == true && test > 0)
                {
                    _width = test;
                    FireOnVisualisationUpdatedEvent();
                }
            }
        }

        /// <summary>
        /// Event handler for speed ComboBox changes
        /// </summary>
        /// <param name="sender">The calling object</param>
        /// <param name="e">Contains information about the selected item</param>
        private void comboBoxSpeed_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_blockUpdateEvents == true)
            {
                return;
            }

            if (e.AddedItems.Count != 1)
            {
                return;
            }

            var comboBoxItem = e.AddedItems[0] as ComboBoxItem;

            if (comboBoxItem != null && comboBoxItem.Tag != null)
            {
                var testString = (string)comboBoxItem.Tag;
                int test;
                var ok = int.TryParse(testString, out test);
                if (ok == true)
                {
                    _speed = test;
                    // EnableBlink runs before the event, so the preview follows the new speed at
                    // once: 0 stops blinking and shows the solid color, and any other value
                    // becomes the tick interval in milliseconds.
                    EnableBlink();
                    FireOnVisualisationUpdatedEvent();
                }
            }
        }

        /// <summary>
        /// Event handler for speed ComboBox got focus events
        /// </summary>
        /// <param name="sender">The calling object.</param>
        /// <param name="e">Arguments can be ignored</param>
        private void comboBoxSpeed_GotFocus(object sender, RoutedEventArgs e)
        {
            // The blink preview runs only while the speed box has focus: getting focus starts it
            // at the current speed, and losing focus stops it and restores the solid color.
            EnableBlink();
        }

        /// <summary>
        /// Event handler for speed ComboBox lost focus events
        /// </summary>
        /// <param name="sender">The calling object.</param>
        /// <param name="e">Arguments can be ignored</param>
        private void comboBoxSpeed_LostFocus(object sender, RoutedEventArgs e)
        {
            DisableBlink();
        }

        /// <summary>
        /// Starts the blink-timer to visualize the current line color and speed
        /// </summary>
        private void EnableBlink()
        {
            // Does nothing until StartTimer has created the timer.
            if (_blinkTimer != null)
            {
                if (_speed == 0) //fixed
                {
                    DisableBlink();
                    return;
                }
                // The speed is the length of one phase in milliseconds: 250 gives a tick every
                // quarter second, so a full on-off cycle takes half a second.
                _blinkTimer.Interval = new TimeSpan(0, 0, 0, 0, _speed);
                _blinkTimer.Start();
            }
        }

        /// <summary>
        /// Stops the blink-timer and sets the rectangle to the selected line color
        /// </summary>
        private void DisableBlink()
        {
            if (_blinkTimer != null)
            {
                _blinkTimer.Stop();
            }
            // The fill and phase are reset even without a timer, so the rectangle ends in the line
            // color and the next blink starts from the shown phase.
            _rectangleColor.Fill = new System.Windows.Media.SolidColorBrush(_color);
            _blinkOn = true;
        }
    }
}
