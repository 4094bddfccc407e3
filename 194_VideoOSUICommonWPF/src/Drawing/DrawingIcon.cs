using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Drawing
{
    /// <summary>
    /// An icon drawn in its Foreground on its Background: a figure on a 100 x 100 square, stretched to the icon's size.
    /// </summary>
    public abstract class DrawingIcon : Control
    {
        protected abstract Geometry Figure { get; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background, null, new Rect(RenderSize));
            var figure = Figure.Clone();
            figure.Transform = new ScaleTransform(RenderSize.Width / 100, RenderSize.Height / 100);
            drawingContext.DrawGeometry(Foreground, null, figure);
        }
    }
}
