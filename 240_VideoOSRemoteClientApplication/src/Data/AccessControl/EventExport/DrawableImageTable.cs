using System.Collections.Generic;
using System.Linq;
using Syncfusion.Pdf;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Class that draws a image table consisting of {n} * {m} ImageTileData elements.
    /// Concept:
    /// Create an enumerator
    /// Collect {n} elements - Create DrawableImageRow from {n} elements
    /// Draw row
    /// </summary>
    public class DrawableImageTable : IDrawable
    {
        private IEnumerable<ImageTileData> _imageTileData;
        private PageSettings _settings;
        private IDrawableFactory _factory;

        /// <summary>
        /// Constructor.
        /// Composition pattern.
        /// </summary>
        public DrawableImageTable(IEnumerable<ImageTileData> imageTileData, PageSettings settings, IDrawableFactory factory)
        {
            _imageTileData = imageTileData;
            _settings = settings;
            _factory = factory;
        }

        /// <summary>
        /// Draws a table of {n} * {m} image info.
        /// </summary>
        /// <returns></returns>
        public DrawingResult Draw(DrawingPosition startPosition, float width, PdfDocument doc)
        {
            DrawingPosition returnStartPosition = new DrawingPosition(startPosition.X, startPosition.Y, startPosition.Page);

            List<ImageTileData> rowData = new List<ImageTileData>(); //content of a row
            bool firstRender = true;

            int position = 0;
            IDrawable drawable;
            DrawingResult result;
            foreach (ImageTileData data in _imageTileData)
            {
                rowData.Add(data);
                position++;

                // Count() runs on every item, which re-enumerates the source, so the last partial
                // row flushes. Example: 7 tiles with 3 columns give rows of 3, 3 and 1.
                if (_imageTileData.Count() == position || rowData.Count == _settings.ImageColumns)
                {
                    drawable = _factory.CreateDrawableImageRow(rowData, _settings);
                    result = drawable.Draw(startPosition, width, doc);

                    // The reported start is the first row's position, which may be on a new page.
                    if (firstRender) //copy start position if rendering for the first time
                    {
                        returnStartPosition = result.StartPosition;
                        firstRender = false;
                    }

                    //set next start position
                    startPosition = new DrawingPosition(startPosition.X, result.EndPosition.Y, result.EndPosition.Page);

                    //new row
                    rowData.Clear();
                }
            }
            // With no tiles, the start and end are both the given start position.
            return new DrawingResult(returnStartPosition, startPosition);
        }
    }
}
