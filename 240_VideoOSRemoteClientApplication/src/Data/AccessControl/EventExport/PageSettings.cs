/*
 * Computes the shared export layout from the document's page size and a column count, and owns the
 * fonts, string formats and brush that the drawables use. The content width between the side
 * margins is split so the first 40% holds the event data table and the remaining 60% is divided
 * evenly into image-tile columns. Each tile keeps a 3-point margin on each side, a 4:3 image and a
 * 10-point caption band on top. The fonts are released by Dispose, so an instance must outlive
 * every drawing that uses it.
 */
using System;
using System.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport {

    public class PageSettings : IDisposable
    {
        /// <summary>
        /// Percentage of the content width reserved for the event data table to the left of the
        /// image tiles.
        /// </summary>
        public const float EventDataTablePercent = 40;
        /// <summary>
        /// Gap in points on each side of an image inside its tile; it is subtracted twice from the
        /// tile width.
        /// </summary>
        public const float ImageTileMargin = 3;
        /// <summary>
        /// Height of the camera-name band above each image, added to the image height to give the
        /// tile height.
        /// </summary>
        public const float ImageTileHeaderHeight = 10;
        public const float SeparatorMargin = 10;

        /// <summary>
        /// This field is static, so every instance and every caller of DefaultPageMargins shares
        /// this one margins object and sees any change to its properties.
        /// </summary>
        private static PdfMargins _defaultPageMargins = new PdfMargins() { Left = 36, Right = 36, Top = 18, Bottom = 18 };

        private PdfStringFormat _defaultStringFormat = new PdfStringFormat(PdfTextAlignment.Left, PdfVerticalAlignment.Top);
        private PdfStringFormat _rightTopStringFormat = new PdfStringFormat(PdfTextAlignment.Right, PdfVerticalAlignment.Top);
        private PdfStringFormat _centerStringFormat = new PdfStringFormat(PdfTextAlignment.Center, PdfVerticalAlignment.Middle);
        private PdfBrush _imageBackgroundBrush = PdfBrushes.LightGray;
		/// <summary>
		/// Body text is 8-point Arial, the title 25, the footer 6 and bold text 8; Dispose releases
		/// all four fonts.
		/// </summary>
		private PdfTrueTypeFont _defaultFont = new PdfTrueTypeFont(new Font(new FontFamily("Arial"), 8f, FontStyle.Regular));
        private PdfTrueTypeFont _titleFont = new PdfTrueTypeFont(new Font(new FontFamily("Arial"), 25f, FontStyle.Regular));
        private PdfTrueTypeFont _footerFont = new PdfTrueTypeFont(new Font(new FontFamily("Arial"), 6f, FontStyle.Regular));
        private PdfTrueTypeFont _boldFont = new PdfTrueTypeFont(new Font(new FontFamily("Arial"), 8f, FontStyle.Bold));


        #region Public Settings
        public float ImageColumns { get; private set; }
        public float ImageWidth { get; private set; }
        public float ImageHeight { get; private set; }
        public float ImageTableXOffset { get; private set; }
        public float ImageTileWidth { get; private set; }
        public float ImageTileHeight { get; private set; }

        public PdfStringFormat DefaultStringFormat { get { return _defaultStringFormat; } }
        public PdfStringFormat RightTopStringFormat { get { return _rightTopStringFormat; } }
        public PdfStringFormat CenterStringFormat { get { return _centerStringFormat; } }
        public PdfBrush ImageBackgroundBrush { get { return _imageBackgroundBrush; } }

        public PdfTrueTypeFont DefaultFont { get { return _defaultFont; } }
        public PdfTrueTypeFont TitleFont { get { return _titleFont; } }
        public PdfTrueTypeFont FooterFont { get { return _footerFont; } }
        public PdfTrueTypeFont BoldFont { get { return _boldFont; } }

        public static PdfMargins DefaultPageMargins { get { return _defaultPageMargins; } }
        #endregion

        /// <summary>
        /// Each value depends on the one computed before it, so the order of these steps matters.
        /// For example, a 523-point content width and 2 columns give an offset of 209.2, a tile
        /// width of 313.8/2 = 156.9, an image width of 150.9, an image height of 113.175 and a tile
        /// height of 123.175. A column count of 0 gives an infinite tile width, because the
        /// division is done in floating point.
        /// </summary>
        public PageSettings(PdfDocument doc, int imageColumns) 
        {
            ImageColumns = imageColumns;

            ImageTableXOffset = CalculateImageTableStart(doc, EventDataTablePercent);
            ImageTileWidth = CalculateImageTileWidth(doc, EventDataTablePercent, imageColumns);

            ImageWidth = CalculateImageWidth(ImageTileWidth, ImageTileMargin);
            ImageHeight = CalculateImageHeight(ImageWidth);
            ImageTileHeight = CalculateImageTileHeight(ImageHeight, ImageTileHeaderHeight);
        }

        /// <summary>
        /// X at which the image tiles start, measured from the left margin.
        /// </summary>
        private static float CalculateImageTableStart(PdfDocument doc, float eventDataTablePercent)
        {
            return (doc.PageSettings.Width - (doc.PageSettings.Margins.Left + doc.PageSettings.Margins.Right)) * eventDataTablePercent / 100f;
        }

        private static float CalculateImageTileWidth(PdfDocument doc, float eventDataTablePercent, float imageCloumns)
        {
            return (doc.PageSettings.Width - (doc.PageSettings.Margins.Left + doc.PageSettings.Margins.Right)) * (100f - eventDataTablePercent) / 100f / imageCloumns;
        }

        private static float CalculateImageWidth(float imageTileWidth, float imageTileMargin)
        {
            return imageTileWidth - 2 * imageTileMargin;
        }

        private static float CalculateImageHeight(float imageWidth)
        {
            // Keeps a 4:3 ratio of width to height.
            return imageWidth * 3 / 4f;
        }

        private static float CalculateImageTileHeight(float imageHeight, float imageTileHeaderHeight)
        {
            return imageHeight + imageTileHeaderHeight;
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the fonts are released; the string formats and the brush are not disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _defaultFont.Dispose();
                _titleFont.Dispose();
                _footerFont.Dispose();
                _boldFont.Dispose();
            }
        }
        #endregion
    }
}
