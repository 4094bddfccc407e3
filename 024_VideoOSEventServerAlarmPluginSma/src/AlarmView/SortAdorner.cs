/*
 * Draws a small black triangle near the right edge of the adorned element to show a sort
 * direction. Direction and Field are fixed by the constructor. OnRender chooses between two cached
 * triangles: the ascending one has its flat edge on top and its point at the bottom, and the
 * descending one is flipped.
 */
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class SortAdorner : Adorner
    {
        private static readonly Geometry AscGeometry = Geometry.Parse("M 0,0 L 8,0 L 4,5 Z");
        private static readonly Geometry DescGeometry = Geometry.Parse("M 0,5 L 8,5 L 4,0 Z");

        public System.ComponentModel.ListSortDirection Direction { get; private set; }
        public string Field { get; private set; }

        public SortAdorner(UIElement element, System.ComponentModel.ListSortDirection dir, string field) : base(element)
        {
            Direction = dir;
            Field = field;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            Size renderSize = this.AdornedElement.RenderSize;
            // Elements narrower than 20 units get no glyph, so the 8-unit triangle never overlaps
            // the left edge of a narrow header.
            if (renderSize.Width < 20)
            {
                return;
            }
            // The glyph is 5 units tall, so subtracting 5 before halving centres it vertically.
            // For a 100x25 element the origin moves to (85, 10), and the triangle covers x 85–93
            // and y 10–15.
            drawingContext.PushTransform(
                    new TranslateTransform(
                        this.AdornedElement.RenderSize.Width - 15,
                        (this.AdornedElement.RenderSize.Height - 5) / 2)
                    );
            drawingContext.DrawGeometry(System.Windows.Media.Brushes.Black, null,
                Direction == System.ComponentModel.ListSortDirection.Ascending ? AscGeometry : DescGeometry );
            drawingContext.Pop();
        }
    }
}
