using System.Collections.Generic;

using Syncfusion.Pdf;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Class used to draw a row of {n} images.
    /// </summary>
    public class DrawableImageRow : IDrawable
    {
        private IEnumerable<ImageTileData> _imageTileData;
        private PageSettings _settings;
        private IDrawableFactory _factory;

        /// <summary>
        /// Constructor.
        /// Composition pattern.
        /// </summary>
        public DrawableImageRow(IEnumerable<ImageTileData> imageTileData, PageSettings settings, IDrawableFactory factory)
        {
            _imageTileData = imageTileData;
            _settings = settings;
            _factory = factory;
        }

        /// <summary>
        /// Draws a image row consisting of {n} image tile drawables and a additional description.
        /// </summary>
        /// <returns></returns>
        public DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc)
        {
            // The page break is decided once for the whole row using the tile height, so tiles
            // never split across pages.
            startPosition = PageHelper.AddPageIfNeeded(doc, startPosition, _settings.ImageTileHeight);

            int imagePosition = 0;
            IDrawable drawable;
            foreach (var imageData in _imageTileData)
            {
                drawable = _factory.CreateDrawableImageTile(imageData, _settings);
                // Tiles sit side by side, each ImageTileWidth wide; the width passed in is not
                // used to limit them.
                drawable.Draw(new DrawingPosition(startPosition.X + _settings.ImageTileWidth * imagePosition, startPosition.Y, startPosition.Page), _settings.ImageTileWidth, doc);
                imagePosition++;
            }

            // The end X uses the tile height rather than the row width; only the end Y and page
            // are read by DrawableImageTable.
            return new DrawingResult(startPosition, new DrawingPosition(startPosition.X + _settings.ImageTileHeight, startPosition.Y + _settings.ImageTileHeight, startPosition.Page));
        }
    }
}
