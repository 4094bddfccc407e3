// Stand-in for Syncfusion Essential PDF: bookmarks (the outline), destinations and link
// annotations.
using System.Collections.Generic;
using System.Drawing;

namespace Syncfusion.Pdf.Interactive
{
    public class PdfDestination
    {
        public PdfDestination(PdfPageBase page)
            : this(page, PointF.Empty)
        {
        }

        public PdfDestination(PdfPageBase page, PointF location)
        {
            Page = page;
            Location = location;
        }

        public PdfPageBase Page { get; }

        /// <summary>In the client area of the page.</summary>
        internal PointF Location { get; }
    }

    public class PdfBookmarkBase
    {
        internal readonly List<PdfBookmark> Children = new List<PdfBookmark>();

        internal int Count => Children.Count;

        public PdfBookmark Add(string title)
        {
            var bookmark = new PdfBookmark(title);
            Children.Add(bookmark);
            return bookmark;
        }
    }

    public class PdfBookmark : PdfBookmarkBase
    {
        internal PdfBookmark(string title)
        {
            Title = title;
        }

        internal string Title { get; set; }

        public PdfDestination Destination { get; set; }
    }

    public abstract class PdfAction
    {
    }

    public class PdfGoToAction : PdfAction
    {
        public PdfGoToAction(PdfDestination destination)
        {
            Destination = destination;
        }

        internal PdfDestination Destination { get; }
    }

    public enum PdfHighlightMode
    {
        NoHighlighting,
        Invert,
        Outline,
        Push
    }

    public class PdfAnnotationBorder
    {
        public PdfAnnotationBorder(float borderWidth)
        {
            Width = borderWidth;
        }

        internal float Width { get; }
    }

    public abstract class PdfAnnotation
    {
        protected PdfAnnotation(RectangleF bounds)
        {
            Bounds = bounds;
        }

        /// <summary>In the client area of the page.</summary>
        internal RectangleF Bounds { get; }

        public PdfAnnotationBorder Border { get; set; } = new PdfAnnotationBorder(1);
    }

    /// <summary>A link: an area of the page that runs an action when clicked.</summary>
    public class PdfActionAnnotation : PdfAnnotation
    {
        public PdfActionAnnotation(RectangleF rectangle, PdfAction action)
            : base(rectangle)
        {
            Action = action;
        }

        internal PdfAction Action { get; }

        public PdfHighlightMode HighlightMode { get; set; }
    }

    public class PdfAnnotationCollection
    {
        internal readonly List<PdfAnnotation> Items = new List<PdfAnnotation>();

        public void Add(PdfAnnotation annotation)
        {
            Items.Add(annotation);
        }
    }
}
