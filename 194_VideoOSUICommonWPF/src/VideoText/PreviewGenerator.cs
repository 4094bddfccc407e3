using System.Windows.Markup;

namespace VideoOS.UI.Common.WPF.VideoText
{
    /// <summary>
    /// Generates xaml from <see cref="SlideData"/>.
    /// </summary>
    public static class PreviewGenerator
    {
        /// <summary>Preview screen width</summary>
        public static double PreviewWidth = 300;
        /// <summary>Preview screen height</summary>
        public static double PreviewHeight = 186;
        /// <summary>Preview maximum character legth<para/> Used while rendering text</summary>
        public const int MaximumPreviewCharacterLength = 100000;

        /// <summary>Creates text box easy for visual tree</summary>
        internal static System.Windows.Controls.TextBox CreateTextBox()
        {
            // The new empty Style replaces any implicit theme style, so the preview does not
            // depend on the application's resources.
            var textBox = new System.Windows.Controls.TextBox()
            {
                MaxLength = MaximumPreviewCharacterLength,
                VerticalContentAlignment = System.Windows.VerticalAlignment.Center,
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center,
                TextWrapping = System.Windows.TextWrapping.Wrap,
                AcceptsReturn = true,
                Style = new System.Windows.Style()
            };

            return textBox;
        }

        /// <summary>
        /// Creates a <see cref="System.Windows.Media.Imaging.RenderTargetBitmap"/> out of <see cref="SlideData"/>
        /// </summary>
        /// <param name="slideData">Data to convert to image.</param>
        /// <param name="size">Size of rendered image, if not fitting to <see cref="PreviewWidth"/> and <see cref="PreviewHeight"/> ratio, it'll be scaled.</param>
        /// <returns></returns>
        public static System.Windows.Media.Imaging.RenderTargetBitmap CreateSlideImage(SlideData slideData, System.Windows.Size size)
        {
            // Layout always happens at the fixed preview size, and the result is scaled to the
            // requested size afterwards.
            var grid = new System.Windows.Controls.Grid()
            {
                Width = PreviewWidth,
                Height = PreviewHeight,
            };
            var textBox = CreateTextBox();

            // ConvertFromString throws on color strings it cannot parse, and a null color also
            // fails here. Freezing the brushes makes them read-only.
            var backgroundBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(slideData.BackgroundColor));
            backgroundBrush.Freeze();
            var foregroundBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(slideData.ForegroundColor));
            foregroundBrush.Freeze();

            textBox.Background = backgroundBrush;
            textBox.Foreground = foregroundBrush;
            textBox.Text = slideData.Text;
            textBox.FontFamily = new System.Windows.Media.FontFamily(slideData.FontFamilyName);
            textBox.FontSize = slideData.FontSize;

            grid.Children.Add(textBox);

            // Measure and arrange are forced by hand because the grid is never attached to a
            // window.
            grid.Measure(size);
            grid.Arrange(new System.Windows.Rect(size));
            grid.UpdateLayout();

            var gridBrush = new System.Windows.Media.VisualBrush(grid);

            var drawingVisual = new System.Windows.Media.DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                // This stretches the preview to the requested size. For example, a 600 by 372 size
                // gives a scale of 2 on both axes; a different ratio distorts the image.
                drawingContext.PushTransform(new System.Windows.Media.ScaleTransform(size.Width / PreviewWidth, size.Height / PreviewHeight));
                // The rectangle is drawn one unit larger on each side, from -1,-1 to
                // width+2,height+2.
                drawingContext.DrawRectangle(gridBrush, null, new System.Windows.Rect(new System.Windows.Point(-1, -1), new System.Windows.Point(PreviewWidth + 2, PreviewHeight + 2)));
            }
            const int DefaultRenderDpi = 96; // In WPF, a single device-independent pixel is equal to 1/96th of an inch. See VisualTreeHelper.GetDescendantBounds() for more.
            // The pixel size is truncated to an integer, so a zero or fractional-below-one size
            // yields no usable bitmap.
            var bitmapRender = new System.Windows.Media.Imaging.RenderTargetBitmap((int)size.Width, (int)size.Height, DefaultRenderDpi, DefaultRenderDpi, System.Windows.Media.PixelFormats.Pbgra32);
            bitmapRender.Render(drawingVisual);

            return bitmapRender;
        }
    }
}
