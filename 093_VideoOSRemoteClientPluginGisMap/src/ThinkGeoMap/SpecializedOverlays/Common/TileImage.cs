/*
 * A 256 by 256 image element for one map tile, identified by zoom level, column and row. It tracks
 * whether an image has been set and whether a fetch is in progress.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common
{
    public class TileImage : Image
    {
        public int Column { get; }
        public int Row { get; }
        public int ZoomLevel { get; }
        public bool HasImage { get; private set; }
        public bool IsFetchingImage { get; private set; }

        public TileImage(int zoomLevel, int column, int row)
        {
            Column = column;
            Row = row;
            ZoomLevel = zoomLevel;
            Width = 256;
            Height = 256;
        }

        /// <summary>
        /// Setting an image also ends the fetching state.
        /// </summary>
        public void SetImage(BitmapSource sourceImage)
        {
            Source = sourceImage;
            HasImage = true;
            IsFetchingImage = false;
        }

        internal void FetchImageStarted()
        {
            IsFetchingImage = true;
        }

        internal void FetchImageFailed()
        {
            // A failed fetch leaves HasImage unchanged and clears only the fetching flag.
            IsFetchingImage = false;
        }

    }
}
