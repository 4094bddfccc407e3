// Stand-in for Syncfusion Essential PDF: writes the document as a plain PDF 1.4 file. Page
// content is left uncompressed; images are Flate compressed.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;

namespace Syncfusion.Pdf
{
    internal static class PdfWriter
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        internal static void Write(PdfDocument document, Stream stream)
        {
            var pages = new List<PdfPage>(document.Pages.All);
            var graphics = new List<PdfGraphics>();
            foreach (PdfPage page in pages)
            {
                graphics.Add(page.Graphics);
                AddTemplates(graphics, page.Section.Template);
            }
            AddTemplates(graphics, document.Template);
            var fonts = new Dictionary<string, PdfFont>();
            var images = new List<PdfImage>();
            foreach (PdfGraphics g in graphics)
            {
                foreach (KeyValuePair<string, PdfFont> font in g.Fonts)
                    fonts[font.Key] = font.Value;
                foreach (PdfImage image in g.Images)
                {
                    if (!images.Contains(image))
                        images.Add(image);
                }
            }

            // Objects: 1 catalog, 2 page tree, 3 resources, then fonts, images, and a page and
            // its content for each page; annotations and outline items follow.
            var objects = new SortedDictionary<int, byte[]>();
            int firstPage = 4 + fonts.Count + images.Count;
            var pageNumbers = new Dictionary<PdfPage, int>();
            for (int i = 0; i < pages.Count; i++)
                pageNumbers[pages[i]] = firstPage + 2 * i;
            int next = firstPage + 2 * pages.Count;

            var resources = new StringBuilder("<< /ProcSet [/PDF /Text /ImageC] /Font <<");
            int number = 4;
            var fontObjects = new List<string>();
            foreach (PdfFont font in fonts.Values)
            {
                resources.Append(" /").Append(font.ResourceName).Append(' ').Append(number++).Append(" 0 R");
                fontObjects.Add(font.Dictionary);
            }
            resources.Append(" >> /XObject <<");
            foreach (PdfImage image in images)
                resources.Append(" /").Append(image.ResourceName).Append(' ').Append(number++).Append(" 0 R");
            resources.Append(" >> >>");

            string outlines = WriteOutlines(document, pageNumbers, ref next, objects);
            foreach (PdfPage page in pages)
            {
                // Every page takes the document's page size and margins here, so a section's own
                // page settings play no part, unlike Syncfusion, where each section can set its
                // own.
                SizeF size = new SizeF(document.PageSettings.Width, document.PageSettings.Height);
                var annotations = new StringBuilder();
                foreach (PdfAnnotation annotation in page.Annotations.Items)
                {
                    annotations.Append(next).Append(" 0 R ");
                    objects[next] = Text(next, Annotation(page, annotation, pageNumbers));
                    next++;
                }
                objects[pageNumbers[page]] = Text(pageNumbers[page], "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + PdfGraphics.N(size.Width) + " " +
                    PdfGraphics.N(size.Height) + "] /Resources 3 0 R /Contents " + (pageNumbers[page] + 1) + " 0 R" +
                    (annotations.Length > 0 ? " /Annots [" + annotations + "]" : "") + " >>");
                objects[pageNumbers[page] + 1] = Stream(pageNumbers[page] + 1, "", Latin1.GetBytes(Content(document, page, size.Height)));
            }

            var kids = new StringBuilder();
            foreach (PdfPage page in pages)
                kids.Append(pageNumbers[page]).Append(" 0 R ");
            objects[1] = Text(1, "<< /Type /Catalog /Pages 2 0 R" + (outlines != null ? " /Outlines " + outlines + " /PageMode /UseOutlines" : "") + " >>");
            objects[2] = Text(2, "<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            objects[3] = Text(3, resources.ToString());
            number = 4;
            foreach (string font in fontObjects)
            {
                objects[number] = Text(number, font);
                number++;
            }
            foreach (PdfImage image in images)
            {
                // Every image is declared as 8-bit DeviceRGB data with Flate compression and no
                // soft mask, so image transparency is not written in this stub, unlike Syncfusion,
                // which keeps it.
                objects[number] = Stream(number, "/Type /XObject /Subtype /Image /Width " + image.PixelWidth + " /Height " + image.PixelHeight +
                    " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /FlateDecode ", image.Data);
                number++;
            }

            var offsets = new List<long>();
            byte[] header = Latin1.GetBytes("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
            stream.Write(header, 0, header.Length);
            long position = header.Length;
            foreach (byte[] obj in objects.Values)
            {
                offsets.Add(position);
                stream.Write(obj, 0, obj.Length);
                position += obj.Length;
            }
            var xref = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                xref.Append(offset.ToString("D10")).Append(" 00000 n \n");
            xref.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(position).Append("\n%%EOF\n");
            byte[] tail = Latin1.GetBytes(xref.ToString());
            stream.Write(tail, 0, tail.Length);
        }

        private static void AddTemplates(List<PdfGraphics> graphics, PdfDocumentTemplate template)
        {
            if (template.Top != null)
                graphics.Add(template.Top.Graphics);
            if (template.Bottom != null)
                graphics.Add(template.Bottom.Graphics);
        }

        /// <summary>
        /// The page content: the y axis is turned to grow downwards from the top of the page, and
        /// each graphics is drawn from its own origin.
        /// </summary>
        private static string Content(PdfDocument document, PdfPage page, float pageHeight)
        {
            PdfMargins margins = document.PageSettings.Margins;
            var content = new StringBuilder("q 1 0 0 -1 0 " + PdfGraphics.N(pageHeight) + " cm\n");
            float top = margins.Top;
            if (document.Template.Top != null)
            {
                Place(content, page, document.Template.Top.Graphics, margins.Left, top);
                top += document.Template.Top.Height;
            }
            if (page.Section.Template.Top != null)
                Place(content, page, page.Section.Template.Top.Graphics, margins.Left, top);
            // Only the document's top and bottom templates and the section's top template are
            // placed. A section's bottom template is gathered above for its fonts and images but
            // is not drawn in this stub, unlike Syncfusion, which draws it on each page of the
            // section.
            if (document.Template.Bottom != null)
                Place(content, page, document.Template.Bottom.Graphics, margins.Left, pageHeight - margins.Bottom - document.Template.Bottom.Height);
            PointF origin = page.ClientOrigin;
            Place(content, page, page.Graphics, origin.X, origin.Y);
            return content.Append("Q\n").ToString();
        }

        private static void Place(StringBuilder content, PdfPage page, PdfGraphics graphics, float x, float y)
        {
            content.Append("q 1 0 0 1 ").Append(PdfGraphics.N(x)).Append(' ').Append(PdfGraphics.N(y)).Append(" cm\n");
            foreach (var operation in graphics.Operations)
                content.Append(operation(page)).Append('\n');
            content.Append("Q\n");
        }

        private static string Destination(PdfDestination destination, Dictionary<PdfPage, int> pageNumbers)
        {
            var page = destination?.Page as PdfPage;
            if (page == null || !pageNumbers.ContainsKey(page))
                return null;
            PointF origin = page.ClientOrigin;
            float top = page.Section.Document.PageSettings.Height - origin.Y - destination.Location.Y;
            return "[" + pageNumbers[page] + " 0 R /XYZ " + PdfGraphics.N(origin.X + destination.Location.X) + " " + PdfGraphics.N(top) + " 0]";
        }

        private static string Annotation(PdfPage page, PdfAnnotation annotation, Dictionary<PdfPage, int> pageNumbers)
        {
            PointF origin = page.ClientOrigin;
            float height = page.Section.Document.PageSettings.Height;
            RectangleF r = annotation.Bounds;
            // Every annotation is written with subtype /Link, whatever its class, unlike
            // Syncfusion, which writes each annotation kind with its own subtype. Only a go-to
            // action yields a target here, so any other action on a link is dropped.
            var text = new StringBuilder("<< /Type /Annot /Subtype /Link /Rect [" + PdfGraphics.N(origin.X + r.Left) + " " + PdfGraphics.N(height - origin.Y - r.Bottom) +
                " " + PdfGraphics.N(origin.X + r.Right) + " " + PdfGraphics.N(height - origin.Y - r.Top) + "] /Border [0 0 " + PdfGraphics.N(annotation.Border.Width) + "]");
            var link = annotation as PdfActionAnnotation;
            if (link != null)
            {
                text.Append(" /H /").Append(link.HighlightMode == PdfHighlightMode.Invert ? "I" : link.HighlightMode == PdfHighlightMode.Outline ? "O" :
                    link.HighlightMode == PdfHighlightMode.Push ? "P" : "N");
                string destination = Destination((link.Action as PdfGoToAction)?.Destination, pageNumbers);
                if (destination != null)
                    text.Append(" /A << /S /GoTo /D ").Append(destination).Append(" >>");
            }
            return text.Append(" >>").ToString();
        }

        /// <summary>Writes the outline items after the pages; returns the reference to its root.</summary>
        private static string WriteOutlines(PdfDocument document, Dictionary<PdfPage, int> pageNumbers, ref int next, SortedDictionary<int, byte[]> objects)
        {
            if (document.Bookmarks.Count == 0)
                return null;
            int root = next++;
            int count = WriteItems(document.Bookmarks, root, pageNumbers, ref next, objects, out int first, out int last);
            objects[root] = Text(root, "<< /Type /Outlines /First " + first + " 0 R /Last " + last + " 0 R /Count " + count + " >>");
            return root + " 0 R";
        }

        private static int WriteItems(PdfBookmarkBase parent, int parentNumber, Dictionary<PdfPage, int> pageNumbers, ref int next, SortedDictionary<int, byte[]> objects, out int first, out int last)
        {
            var numbers = new List<int>();
            foreach (PdfBookmark unused in parent.Children)
                numbers.Add(next++);
            first = numbers[0];
            last = numbers[numbers.Count - 1];
            int count = numbers.Count;
            for (int i = 0; i < numbers.Count; i++)
            {
                PdfBookmark bookmark = parent.Children[i];
                var item = new StringBuilder("<< /Title " + Unicode(bookmark.Title) + " /Parent " + parentNumber + " 0 R");
                if (i > 0)
                    item.Append(" /Prev ").Append(numbers[i - 1]).Append(" 0 R");
                if (i < numbers.Count - 1)
                    item.Append(" /Next ").Append(numbers[i + 1]).Append(" 0 R");
                string destination = Destination(bookmark.Destination, pageNumbers);
                if (destination != null)
                    item.Append(" /Dest ").Append(destination);
                if (bookmark.Count > 0)
                {
                    int children = WriteItems(bookmark, numbers[i], pageNumbers, ref next, objects, out int childFirst, out int childLast);
                    item.Append(" /First ").Append(childFirst).Append(" 0 R /Last ").Append(childLast).Append(" 0 R /Count ").Append(children);
                    count += children;
                }
                objects[numbers[i]] = Text(numbers[i], item.Append(" >>").ToString());
            }
            return count;
        }

        /// <summary>A text string in UTF-16 with its byte order mark.</summary>
        private static string Unicode(string text)
        {
            var result = new StringBuilder("<FEFF");
            foreach (char c in text ?? "")
                result.Append(((int)c).ToString("X4"));
            return result.Append('>').ToString();
        }

        private static byte[] Text(int number, string body)
        {
            return Latin1.GetBytes(number + " 0 obj\n" + body + "\nendobj\n");
        }

        private static byte[] Stream(int number, string entries, byte[] data)
        {
            byte[] head = Latin1.GetBytes(number + " 0 obj\n<< " + entries + "/Length " + data.Length + " >>\nstream\n");
            byte[] end = Latin1.GetBytes("\nendstream\nendobj\n");
            var result = new byte[head.Length + data.Length + end.Length];
            head.CopyTo(result, 0);
            data.CopyTo(result, head.Length);
            end.CopyTo(result, head.Length + data.Length);
            return result;
        }
    }
}
