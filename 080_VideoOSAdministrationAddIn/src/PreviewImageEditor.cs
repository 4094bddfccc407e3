using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Handles the logic and images for the privacy mask configurator.
    /// </summary>
    internal class PreviewImageEditor : IDisposable
    {
        private Bitmap _previewImage;
        private Bitmap _gridAndMaskOverlay;
        private Bitmap _cursorOverlay;
        private readonly ICompositeGrid _grid;
        private readonly Color _gridColor;
        private readonly Color _permanentMaskColor;
        private readonly Color _liftableMaskColor;
        private readonly int _gridPenSize;

        private int[] _verticalMarks = new int[0];
        private int[] _horizontalMarks = new int[0];

        public PreviewImageEditor(ICompositeGrid grid, Color permanentMaskColor, Color liftableMaskColor, Color gridColor, int gridPenSize)
        {
            _grid = grid;
            _permanentMaskColor = permanentMaskColor;
            _liftableMaskColor = liftableMaskColor;
            _gridColor = gridColor;
            _gridPenSize = gridPenSize;
        }

        /// <summary>
        /// Checks wether the dimensions (width and height) of the overlays match the image.
        /// </summary>
        private bool IsOverlayRightSize => _gridAndMaskOverlay != null && _previewImage != null
            && _gridAndMaskOverlay.Width == _previewImage.Width && _gridAndMaskOverlay.Height == _previewImage.Height;

        /// <summary>
        /// Retrieves whether an image has been set.
        /// </summary>
        public bool HasPreviewImage => _previewImage != null;

        /// <summary>
        /// Renders the preview image, along with grids, masks, and the pen.
        /// </summary>
        public Bitmap GetRenderedImage(bool isMaskEnabled)
        {
            if (_previewImage == null)
                return null;

            // The overlays are drawn onto a copy, so they never end up in the stored preview. Each
            // call returns a new bitmap.
            var image = new Bitmap(_previewImage);

            if (!isMaskEnabled)
                return image;

            using (var graph = Graphics.FromImage(image))
            {
                if (_gridAndMaskOverlay != null) graph.DrawImage(_gridAndMaskOverlay, 0, 0);
                if (_cursorOverlay != null) graph.DrawImage(_cursorOverlay, 0, 0);

                return image;
            }
        }

        /// <summary>
        /// Updates the preview image, affects the width, height, and resolution of all images.
        /// </summary>
        /// <param name="image">The new preview image.</param>
        /// <param name="availableSpace">The available space for the image. Used when scaling the image proportionally.</param>
        public void UpdatePreviewImage(Bitmap image, SizeF availableSpace)
        {
            // Fits the image inside availableSpace and keeps its aspect ratio. Example: 1920x1080
            // into 800x600 gives ratio 1.78, which is at least 1.33, so scale = 800/1920 and the
            // result is 800x450.
            float availableRatio = availableSpace.Width / availableSpace.Height;
            float scale;

            if ((float)image.Width / image.Height >= availableRatio)
                scale = availableSpace.Width / image.Width;
            else
                scale = availableSpace.Height / image.Height;

            // With no usable space (for example a minimized window) the image is kept at its own size.
            if (!(availableSpace.Width > 0 && availableSpace.Height > 0))
                scale = 1;

            _previewImage?.Dispose();
            _previewImage = new Bitmap(image, Convert.ToInt32(image.Width * scale), Convert.ToInt32(image.Height * scale));
        }

        /// <summary>
        /// Resizes (recreates) the image according to the available space.
        /// </summary>
        /// <param name="availableSpace">The available space for the image. Used when scaling the image proportionally.</param>
        public void ResizePreviewImage(SizeF availableSpace)
        {
            if (_previewImage == null)
                return;

            // The copy is needed because UpdatePreviewImage disposes _previewImage before it reads
            // its argument. Each resize rescales the already scaled image, not the first one.
            using (var scaledOverlay = new Bitmap(_previewImage))
            {
                UpdatePreviewImage(scaledOverlay, availableSpace);
            }
        }

        /// <summary>
        /// Resizes an exiting grid / mask overlay.
        /// </summary>
        /// <param name="showGrid">Whether to draw the grid lines.</param>
        /// <param name="showMasks">Whether to draw the masks.</param>
        public void ResizeGridAndMaskOverlay(bool showGrid, bool showMasks)
        {
            // When the size already matches, the flags are ignored and nothing is redrawn. Use
            // CreateGridAndMaskOverlay after mask edits.
            if (IsOverlayRightSize)
                return;

            CreateGridAndMaskOverlay(showGrid, showMasks);
        }

        /// <summary>
        /// Creates (or recreates) the grid / mask overlay.
        /// </summary>
        /// <param name="showGrid">Whether to draw the grid lines.</param>
        /// <param name="showMasks">Whether to draw the masks.</param>
        public void CreateGridAndMaskOverlay(bool showGrid, bool showMasks)
        {
            if (_previewImage == null)
                return;

            int width = _previewImage.Width;
            int height = _previewImage.Height;
            // The width gives the x positions of column boundaries, and the height gives the y
            // positions of row boundaries.
            UpdateHorizontalGridMarks(width);
            UpdateVerticalGridMarks(height);

            _gridAndMaskOverlay?.Dispose();
            _gridAndMaskOverlay = new Bitmap(width, height);

            using (var gridImage = Graphics.FromImage(_gridAndMaskOverlay))
            using (var gridPen = new Pen(_gridColor, _gridPenSize))
            {
                // Masks are filled before the grid lines, so the lines stay visible. Liftable
                // cells are painted last and cover permanent ones where both are set.
                if (showMasks)
                {
                    DrawGridCellsOnImage(gridImage, _permanentMaskColor, _grid.PermanentCells);
                    DrawGridCellsOnImage(gridImage, _liftableMaskColor, _grid.LiftableCells);
                }
                if (showGrid)
                {
                    // The first and last marks are skipped, so no line is drawn along the image
                    // border.
                    for (var i = 1; i < _horizontalMarks.Length - 1; i++)
                    {
                        int x = _horizontalMarks[i];
                        gridImage.DrawLine(gridPen, x, 0, x, height);
                    }

                    for (var i = 1; i < _verticalMarks.Length - 1; i++)
                    {
                        int y = _verticalMarks[i];
                        gridImage.DrawLine(gridPen, 0, y, width, y);
                    }
                }
            }
        }

        private void DrawGridCellsOnImage(Graphics gridImage, Color brushColor, IEnumerable<GridCell> cells)
        {
            if (cells == null)
                return;

            using (var brush = new SolidBrush(brushColor))
            {
                foreach (var cell in cells)
                {
                    // GridCell coordinates are one-based, so X=1 starts at mark 0. Each cell ends
                    // at the next mark, so neighbouring cells meet without gaps.
                    var top = cell.X - 1;
                    var left = cell.Y - 1;
                    gridImage.FillRectangle(brush,
                        _horizontalMarks[top],
                        _verticalMarks[left],
                        _horizontalMarks[top + 1] - _horizontalMarks[top],
                        _verticalMarks[left + 1] - _verticalMarks[left]);
                }
            }
        }

        /// <summary>
        /// Creates (or recreates) the pen/cursor overlay.
        /// </summary>
        /// <param name="hoverColor">The current color of the pen.</param>
        /// <param name="hoverPosition">The current position of the pen.</param>
        /// <param name="radius">The radius of the pen.</param>
        public void CreatePenImage(Color hoverColor, Point hoverPosition, int radius)
        {
            if (_previewImage == null)
                return;

            int width = _previewImage.Width;
            int height = _previewImage.Height;
            UpdateHorizontalGridMarks(width);
            UpdateVerticalGridMarks(height);

            _cursorOverlay?.Dispose();
            _cursorOverlay = new Bitmap(width, height);

            using (var gridImage = Graphics.FromImage(_cursorOverlay))
            using (var gridPen = new Pen(hoverColor, _gridPenSize))
            {
                // A negative position leaves the overlay blank, which hides the pen.
                if (hoverPosition.X >= 0 & hoverPosition.Y >= 0)
                {
                    // The outline spans 2*radius-1 cells centred on the hovered cell. Radius 1
                    // covers marks x to x+1, one cell. Radius 2 covers marks x-1 to x+2, three
                    // cells.
                    var topLeftX = hoverPosition.X - (radius - 1);
                    var topLeftY = hoverPosition.Y - (radius - 1);
                    var size = radius * 2 - 1;

                    gridImage.DrawLine(gridPen, GetHorizontalMarkSafe(topLeftX), GetVerticalMarkSafe(topLeftY), GetHorizontalMarkSafe(topLeftX), GetVerticalMarkSafe(topLeftY + size));
                    gridImage.DrawLine(gridPen, GetHorizontalMarkSafe(topLeftX), GetVerticalMarkSafe(topLeftY + size), GetHorizontalMarkSafe(topLeftX + size), GetVerticalMarkSafe(topLeftY + size));
                    gridImage.DrawLine(gridPen, GetHorizontalMarkSafe(topLeftX), GetVerticalMarkSafe(topLeftY), GetHorizontalMarkSafe(topLeftX + size), GetVerticalMarkSafe(topLeftY));
                    gridImage.DrawLine(gridPen, GetHorizontalMarkSafe(topLeftX + size), GetVerticalMarkSafe(topLeftY), GetHorizontalMarkSafe(topLeftX + size), GetVerticalMarkSafe(topLeftY + size));
                }
            }
        }

        public void ClearPenOverlay()
        {
            _cursorOverlay?.Dispose();
            _cursorOverlay = null;
        }

        /// <summary>
        /// Clamping makes a pen near the edge draw cut off at the image border instead of throwing.
        /// </summary>
        private int GetHorizontalMarkSafe(int index) => _horizontalMarks[Math.Max(Math.Min(index, _horizontalMarks.Length - 1), 0)];

        private int GetVerticalMarkSafe(int index) => _verticalMarks[Math.Max(Math.Min(index, _verticalMarks.Length - 1), 0)];

        private void UpdateHorizontalGridMarks(int numberOfPixels)
        {
            _horizontalMarks = FindGridMarks(numberOfPixels);
        }

        private void UpdateVerticalGridMarks(int numberOfPixels)
        {
            _verticalMarks = FindGridMarks(numberOfPixels);
        }

        /// <summary>
        /// Calculates the locations in an array for the two dimensions (x and y).
        /// </summary>
        private int[] FindGridMarks(int numberOfPixels)
        {
            int size = (int)_grid.Size;
            var gridMarks = new int[size + 1];
            for (var i = 0; i <= size; i++)
            {
                // Multiplying before dividing avoids accumulated rounding. For 100 pixels and size
                // 3 the marks are 0, 33, 66, 100, and the last mark always equals numberOfPixels.
                // A size of zero would divide by zero.
                gridMarks[i] = (i * numberOfPixels) / size;
            }

            return gridMarks;
        }

        /// <summary>
        /// Disposes of the images as it is the end of its lifetime.
        /// </summary>
        public void Dispose()
        {
            // Only the three held bitmaps are released. Bitmaps returned by GetRenderedImage
            // belong to the caller.
            _previewImage?.Dispose();
            _gridAndMaskOverlay?.Dispose();
            _cursorOverlay?.Dispose();
        }
    }
}
