/*
 * A user control that reports a picked color: releasing the left button over a Rectangle wired to
 * Rectangle_OnMouseLeftButtonUp reads that rectangle's solid brush color and raises ColorPicked
 * with it, so subscribers receive the chosen color.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VideoOS.RemoteClient.Plugin.TextViewItem.UIElements
{
    /// <summary>
    /// Interaction logic for ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : UserControl
    {
        public class ColorPickedEventArgs : EventArgs
        {
            public Color Color { get; set; }
        }

        public ColorPicker()
        {
            InitializeComponent();
        }

        private void Rectangle_OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The casts assume the sender is a Rectangle whose Fill is a SolidColorBrush; any
            // other sender or brush type throws InvalidCastException.
            Color c = ((SolidColorBrush)((Rectangle)sender).Fill).Color;

            RaiseColorPicked(new ColorPickedEventArgs() { Color = c });
        }

        public event EventHandler<ColorPickedEventArgs> ColorPicked;
        public void RaiseColorPicked(ColorPickedEventArgs colorArgs)
        {
            // With no subscribers the event is null, so this check skips the call instead of
            // throwing.
            if (ColorPicked != null)
                ColorPicked(this, colorArgs);
        }
    }
}
