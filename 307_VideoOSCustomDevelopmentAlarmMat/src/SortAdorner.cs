using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client
{
    /// <summary>
    /// The sort arrow on the alarm list's sorted column header: a small triangle at the header's
    /// right edge, pointing down for ascending and up for descending.
    /// </summary>
    public class SortAdorner : Adorner
    {
        private static readonly Geometry AscGeometry = Geometry.Parse("M 0,0 L 8,0 L 4,5 Z");
        private static readonly Geometry DescGeometry = Geometry.Parse("M 0,5 L 8,5 L 4,0 Z");

        public ListSortDirection Direction { get; private set; }

        public SortAdorner(UIElement element, ListSortDirection direction) : base(element)
        {
            Direction = direction;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // No arrow when the header is too narrow to hold it beside its text.
            if (AdornedElement.RenderSize.Width < 20)
                return;
            drawingContext.PushTransform(new TranslateTransform(AdornedElement.RenderSize.Width - 12, (AdornedElement.RenderSize.Height - 5) / 2));
            drawingContext.DrawGeometry(Brushes.Black, null, Direction == ListSortDirection.Ascending ? AscGeometry : DescGeometry);
            drawingContext.Pop();
        }
    }
}
