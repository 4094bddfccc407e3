using System.Collections.Generic;
using System.Drawing;

using VideoOS.RemoteClient.AccessControl;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// A IDrawable item factory.
    /// It takes parameters and returns a collection of IDrawable items.
    /// </summary>
    public class DrawableFactory : IDrawableFactory
    {
        /// <summary>
        /// Creates an image table drawable.
        /// </summary>
        /// <param name="imageTileData">Image data to display</param>
        /// <param name="settings">Configure page settings</param>
        public IDrawable CreateDrawableImageTable(IEnumerable<ImageTileData> imageTileData, PageSettings settings)
        {
            // The factory passes itself in, so nested drawables are created through the same
            // factory.
            return new DrawableImageTable(imageTileData, settings, this);
        }

        /// <summary>
        /// Creates a single image tile drawable.
        /// </summary>
        /// <param name="imageTileData">Image data to display</param>
        /// <param name="settings">Configure page settings</param>
        public IDrawable CreateDrawableImageTile(ImageTileData imageTileData, PageSettings settings)
        {
            return new DrawableImageTile(imageTileData, settings);
        }

        /// <summary>
        /// Creates an image drawable.
        /// </summary>
        /// <param name="image">System.Drawing.Image to display</param>
        public IDrawable CreateDrawableImage(Image image)
        {
            return new DrawableImage(image);
        }

        /// <summary>
        /// Creates an image row drawable.
        /// </summary>
        /// <param name="imageTileData">Image data to display</param>
        /// <param name="settings">Configure page settings</param>
        public IDrawable CreateDrawableImageRow(IEnumerable<ImageTileData> imageTileData, PageSettings settings)
        {
            return new DrawableImageRow(imageTileData, settings, this);
        }

        /// <summary>
        /// Creates a event drawable.
        /// </summary>
        /// <param name="eventData">Event data including image data and event information</param>
        /// <param name="settings">Configure page settings</param>
        public IDrawable CreateDrawableEvent(EventExportData eventData, PageSettings settings)
        {
            return new DrawableEvent(eventData, settings, this);
        }

        /// <summary>
        /// Creates a event data table drawable.
        /// </summary>
        /// <param name="data">Event data information.</param>
        /// <param name="settings">Configure page settings</param>
        public IDrawable CreateDrawableEventDataTable(IEnumerable<EventExportDetailsData> data, PageSettings settings)
        {
            return new DrawableEventDataTable(data, settings);
        }

        /// <summary>
        /// Creates a filter table drawable which is centered at the top of the page.
        /// </summary>
        /// <param name="filter">Filter information.</param>
        /// <param name="settings">Configure page settings</param>
        public IDrawable CreateDrawableFilterTableCentered(IEnumerable<ExportFilterData> filter, PageSettings settings)
        {
            return new DrawableFilterTableCentered(filter, settings);
        }

        /// <summary>
        /// Creates a separator line drawable.
        /// </summary>
        public IDrawable CreateDrawableSeparatorLine()
        {
            return new DrawableSeparatorLine();
        }
    }
}
