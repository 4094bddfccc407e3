using System;
using System.Collections.ObjectModel;
using Syncfusion.Pdf.Graphics;

namespace VideoOS.DrarivelComponents.Report
{
    /// <summary>
    /// The paper size of a report's pages.
    /// </summary>
    public enum ReportPageFormat
    {
        A4,
        Letter
    }

    /// <summary>
    /// A font that reports can be written in, as the client's report settings offer them.
    /// </summary>
    public class ReportFont
    {
        private static readonly ReadOnlyCollection<ReportFont> _fonts = new ReadOnlyCollection<ReportFont>(new[]
        {
            new ReportFont(new Guid("5D0C6C1E-3B9A-4C2A-9E51-1F4B3B7F2A01"), "Arial", PdfFontFamily.Helvetica),
            new ReportFont(new Guid("5D0C6C1E-3B9A-4C2A-9E51-1F4B3B7F2A02"), "Times New Roman", PdfFontFamily.TimesRoman),
            new ReportFont(new Guid("5D0C6C1E-3B9A-4C2A-9E51-1F4B3B7F2A03"), "Courier New", PdfFontFamily.Courier)
        });

        private readonly PdfFontFamily _fontFamily;

        public ReportFont(Guid id, string displayName, PdfFontFamily fontFamily)
        {
            Id = id;
            DisplayName = displayName;
            _fontFamily = fontFamily;
        }

        public Guid Id { get; private set; }

        public string DisplayName { get; private set; }

        public static ReadOnlyCollection<ReportFont> Fonts { get { return _fonts; } }

        public static ReportFont DefaultFont { get { return _fonts[0]; } }

        /// <summary>
        /// The PDF font of this report font in the size and style.
        /// </summary>
        public PdfFont GetPdfFont(float size, PdfFontStyle style)
        {
            return new PdfStandardFont(_fontFamily, size, style);
        }
    }

    /// <summary>
    /// How a report is laid out: its page format and the font of its text.
    /// </summary>
    public class ReportDefinition
    {
        public ReportDefinition()
        {
            DefaultFont = ReportFont.DefaultFont;
        }

        public ReportPageFormat PageFormat { get; set; }

        public ReportFont DefaultFont { get; set; }
    }
}
