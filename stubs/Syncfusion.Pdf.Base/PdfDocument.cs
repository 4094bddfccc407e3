// Stand-in for Syncfusion Essential PDF: the document, its sections, pages and page templates.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;

namespace Syncfusion.Pdf
{
    public class PdfDocument : IDisposable
    {
        public PdfDocument()
        {
            Sections = new PdfSectionCollection(this);
            Pages = new PdfDocumentPageCollection(this);
        }

        public PdfPageSettings PageSettings { get; } = new PdfPageSettings();

        public PdfSectionCollection Sections { get; }

        /// <summary>All pages of all sections, in order.</summary>
        public PdfDocumentPageCollection Pages { get; }

        /// <summary>Header and footer drawn on every page.</summary>
        public PdfDocumentTemplate Template { get; } = new PdfDocumentTemplate();

        /// <summary>The outline (bookmark) tree.</summary>
        public PdfBookmarkBase Bookmarks { get; } = new PdfBookmarkBase();

        public void Save(string path)
        {
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                PdfWriter.Write(this, stream);
            }
        }

        public void Dispose()
        {
        }

        /// <summary>Ends the work on the document; the stand-in holds nothing to release.</summary>
        public void Close()
        {
            Dispose();
        }

        public void Close(bool completely)
        {
            Close();
        }
    }

    public enum PdfPageOrientation
    {
        Portrait,
        Landscape
    }

    /// <summary>Page sizes in points.</summary>
    public static class PdfPageSize
    {
        public static readonly SizeF A4 = new SizeF(595, 842);
        public static readonly SizeF Letter = new SizeF(612, 792);
        public static readonly SizeF Legal = new SizeF(612, 1008);
    }

    public class PdfPageSettings
    {
        public PdfPageOrientation Orientation { get; set; }

        public SizeF Size { get; set; } = PdfPageSize.A4;

        public PdfMargins Margins { get; set; } = new PdfMargins();

        public float Width => Orientation == PdfPageOrientation.Landscape ? Size.Height : Size.Width;

        public float Height => Orientation == PdfPageOrientation.Landscape ? Size.Width : Size.Height;
    }

    public class PdfDocumentTemplate
    {
        public PdfPageTemplateElement Top { get; set; }

        public PdfPageTemplateElement Bottom { get; set; }
    }

    /// <summary>A header or footer: its graphics are drawn on each page that it belongs to.</summary>
    public class PdfPageTemplateElement
    {
        public PdfPageTemplateElement(RectangleF bounds)
        {
            Graphics = new PdfGraphics(bounds.Size);
        }

        public PdfGraphics Graphics { get; }

        public float Height => Graphics.Size.Height;
    }

    public class PdfSectionCollection
    {
        private readonly PdfDocument _document;
        internal readonly List<PdfSection> Items = new List<PdfSection>();

        internal PdfSectionCollection(PdfDocument document)
        {
            _document = document;
        }

        public int Count => Items.Count;

        public PdfSection this[int index] => Items[index];

        public PdfSection Add()
        {
            var section = new PdfSection(_document);
            Items.Add(section);
            return section;
        }
    }

    public class PdfSection
    {
        internal PdfSection(PdfDocument document)
        {
            Document = document;
            Pages = new PdfSectionPageCollection(this);
        }

        internal PdfDocument Document { get; }

        public PdfSectionPageCollection Pages { get; }

        /// <summary>Templates of this section only; they come below the document's.</summary>
        public PdfDocumentTemplate Template { get; } = new PdfDocumentTemplate();
    }

    public class PdfSectionPageCollection
    {
        private readonly PdfSection _section;
        internal readonly List<PdfPage> Items = new List<PdfPage>();

        internal PdfSectionPageCollection(PdfSection section)
        {
            _section = section;
        }

        internal int Count => Items.Count;

        internal PdfPage this[int index] => Items[index];

        public PdfPage Add()
        {
            var page = new PdfPage(_section);
            Items.Add(page);
            return page;
        }
    }

    public class PdfDocumentPageCollection
    {
        private readonly PdfDocument _document;

        internal PdfDocumentPageCollection(PdfDocument document)
        {
            _document = document;
        }

        internal IEnumerable<PdfPage> All
        {
            get
            {
                foreach (PdfSection section in _document.Sections.Items)
                    foreach (PdfPage page in section.Pages.Items)
                        yield return page;
            }
        }

        public int Count
        {
            get
            {
                int count = 0;
                foreach (PdfSection section in _document.Sections.Items)
                    count += section.Pages.Count;
                return count;
            }
        }

        public PdfPage this[int index]
        {
            get
            {
                foreach (PdfPage page in All)
                {
                    if (index-- == 0)
                        return page;
                }
                throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        /// <summary>Adds a page to the last section, which is added first when there is none.</summary>
        public PdfPage Add()
        {
            PdfSection section = _document.Sections.Count > 0 ? _document.Sections[_document.Sections.Count - 1] : _document.Sections.Add();
            return section.Pages.Add();
        }

        public int IndexOf(PdfPage page)
        {
            int index = 0;
            foreach (PdfPage p in All)
            {
                if (p == page)
                    return index;
                index++;
            }
            return -1;
        }
    }

    public abstract class PdfPageBase
    {
        public abstract PdfGraphics Graphics { get; }
    }

    /// <summary>
    /// A page. Its graphics draw in the client area: inside the margins and below the top
    /// templates, above the bottom template, with y growing downwards.
    /// </summary>
    public class PdfPage : PdfPageBase
    {
        private readonly PdfGraphics _graphics;

        internal PdfPage(PdfSection section)
        {
            Section = section;
            _graphics = new PdfGraphics(SizeF.Empty, this);
        }

        public PdfSection Section { get; }

        public override PdfGraphics Graphics => _graphics;

        public PdfAnnotationCollection Annotations { get; } = new PdfAnnotationCollection();

        public SizeF GetClientSize()
        {
            PdfPageSettings settings = Section.Document.PageSettings;
            return new SizeF(settings.Width - settings.Margins.Left - settings.Margins.Right,
                settings.Height - settings.Margins.Top - settings.Margins.Bottom - TopTemplatesHeight - (Section.Document.Template.Bottom?.Height ?? 0));
        }

        /// <summary>
        /// The page's own drawing as it stands on the whole page (its client area at its place inside the margins), to
        /// draw on another page; the document's and section's templates are not part of it.
        /// </summary>
        public PdfTemplate CreateTemplate()
        {
            PdfPageSettings pageSettings = Section.Document.PageSettings;
            var template = new PdfTemplate(new SizeF(pageSettings.Width, pageSettings.Height));
            template.Graphics.Add(this, _graphics, ClientOrigin);
            return template;
        }

        internal float TopTemplatesHeight => (Section.Document.Template.Top?.Height ?? 0) + (Section.Template.Top?.Height ?? 0);

        /// <summary>Top left corner of the client area, from the top left of the page.</summary>
        internal PointF ClientOrigin
        {
            get
            {
                PdfMargins margins = Section.Document.PageSettings.Margins;
                return new PointF(margins.Left, margins.Top + TopTemplatesHeight);
            }
        }

        /// <summary>The next page of the section, added when there is none.</summary>
        internal PdfPage NextPage()
        {
            int index = Section.Pages.Items.IndexOf(this);
            return index + 1 < Section.Pages.Count ? Section.Pages[index + 1] : Section.Pages.Add();
        }
    }
}
