/*
 * Builds a section footer with fixed text on the left and a right-aligned page counter. Apply
 * draws both into a 50-point-high element that spans the width between the left and right page
 * margins. It then sets that element as the section's bottom template, so the footer repeats on
 * every page of the section. PageHelper reads this template's height when it decides whether
 * content still fits on a page.
 */
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System.Drawing;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{   
    public class Footer
    { 
        readonly PdfFont _footerFont;
        readonly PdfBrush _footerBrush;
        
        public Footer(PdfTrueTypeFont font, PdfBrush footerBrush)
        {
            _footerFont = font;
            _footerBrush = footerBrush;
        }
        
        public void Apply(string footerTextLeft, string pageFormat, PdfDocument doc, PdfSection section)
        {
            const float footerHeight = 50;

            float footerWidth = doc.PageSettings.Width - doc.PageSettings.Margins.Left - doc.PageSettings.Margins.Right;

            RectangleF bounds = new RectangleF(0, 0, footerWidth, footerHeight);
            PdfPageTemplateElement footerTemplate = new PdfPageTemplateElement(bounds);

            PdfStringFormat leftFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Middle);
            footerTemplate.Graphics.DrawString(footerTextLeft, _footerFont, _footerBrush, bounds, leftFormat);

            PdfPageNumberField pageNumber = new PdfPageNumberField(_footerFont, _footerBrush);
            PdfPageCountField pageCount = new PdfPageCountField(_footerFont, _footerBrush);
            // pageFormat is the composite field's format text; the current page number and the
            // page count are substituted into it, in that order.
            PdfCompositeField footerText = new PdfCompositeField(_footerFont, _footerBrush, pageFormat, pageNumber, pageCount);
            footerText.Bounds = bounds;
            footerText.StringFormat = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Middle);
            footerText.Draw(footerTemplate.Graphics);
            section.Template.Bottom = footerTemplate;
        }
    }
}
