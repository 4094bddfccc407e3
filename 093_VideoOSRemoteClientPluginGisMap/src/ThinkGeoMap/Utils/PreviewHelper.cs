using System;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils
{
    /// <summary>
    /// Generate preview bitmap when needed
    /// </summary>
    internal class PreviewHelper
    {
        /// <summary>
        /// Length in pixels of the longer side of every preview bitmap; the shorter side is scaled
        /// from the extent's aspect ratio.
        /// </summary>
        const int PREVIEWBITMAP_LENGTH = 4000;

        /// <summary>
        /// Generate a new preview bitmap based on the given map layer and it's layer extent. Repositionable layer
        /// only. The transform info property should also be set to get an expected result bitmap.
        /// </summary>
        /// <param name="mapLayer"></param>
        /// <param name="featureLayer"></param>
        internal static async Task GeneratePreviewBitmapAsync(ProjectionSupportedLayer mapLayer,
            FeatureLayer featureLayer)
        {
            await GeneratePreviewBitmapAsync(mapLayer, featureLayer, mapLayer.Extent,
                ((IRepositoryDependent)mapLayer).RepositoryId);
        }

        internal static async Task GeneratePreviewBitmapAsync(ProjectionSupportedLayer mapLayer,
            FeatureLayer featureLayer, MapRectangle mapLayerExtent, Guid repositoryId)
        {
            // An existing preview file is never regenerated, so a stale preview stays until its
            // file is deleted.
            if (File.Exists(mapLayer.PreviewImageFileName(repositoryId)))
            {
                return;
            }

            Size bitmapSize;
            double aspectRadio;
            bool isWidthLessThanHeight;
            // An empty extent or one with zero height in latitude would give a zero or infinite
            // aspect ratio, so reposition mode is switched off and no preview is made.
            if (!mapLayerExtent.IsEmpty &&
                mapLayerExtent.UpperLeft.Latitude != mapLayerExtent.LowerRight.Latitude)
            {
                var rect = mapLayerExtent.ToRectangleShapeMeters();
                aspectRadio = rect.Width / rect.Height;
                isWidthLessThanHeight = rect.Width < rect.Height;
            }
            else
            {
                mapLayer.IsRepositionMode = false;
                return;
            }

            if (isWidthLessThanHeight)
            {
                // Example: a 2000 m by 4000 m extent gives ratio 0.5 and a 2000 x 4000 bitmap; the
                // longer side is always 4000.
                bitmapSize = new Size((int)(PREVIEWBITMAP_LENGTH * aspectRadio), PREVIEWBITMAP_LENGTH);
            }
            else
            {
                bitmapSize = new Size(PREVIEWBITMAP_LENGTH, (int)(PREVIEWBITMAP_LENGTH / aspectRadio));
            }

            // The layer is opened off the calling thread because opening may read its data source;
            // an already open layer is left as is.
            await Task.Run(() =>
            {
                if (featureLayer.IsOpen)
                {
                    return;
                }

                featureLayer.Open();
            });

            // Drawing is tried on a pool thread first and is redone through the UI dispatcher only
            // if the drawing throws InvalidOperationException.
            try
            {
                // Not on UI thread. Should have no issue to draw within the same thread.
                await Task.Run(() =>
                {
                    var preview = DrawBitmap(featureLayer, mapLayerExtent, bitmapSize);
                    SaveTo(preview, mapLayer.PreviewImageFileName(repositoryId));
                });
            }
            catch (InvalidOperationException)
            {
                // thinkgeo drawing thrown InvalidOperationException if not on UI thread. Need to invoke drawing
                // this way because current design did not separate client side and admin side and all function
                // are shared. Need to switch to thread pool if we want to separate admin and client side.
                System.Windows.Application.Current.Dispatcher.InvokeOrCall(new Action(() =>
                {
                    var preview = DrawBitmap(featureLayer, mapLayerExtent, bitmapSize);
                    SaveTo(preview, mapLayer.PreviewImageFileName(repositoryId));
                }));
            }

            // The layer is closed even if it was already open before this call; an exception from
            // drawing or saving skips this close.
            featureLayer.Close();
        }

        private static GeoImage DrawBitmap(FeatureLayer featureLayer, MapRectangle mapLayerExtent, Size bitmapSize)
        {
            // Skia should have no UI dependency since we ditched win form.
            var geoCanvas = new SkiaGeoCanvas();
            var geoImage = new GeoImage(bitmapSize.Width, bitmapSize.Height);
            var labels = new System.Collections.ObjectModel.Collection<SimpleCandidate>();

            // The canvas maps the extent in meters onto the bitmap, so the extent and the bitmap
            // size must share the same aspect ratio or the preview is stretched.
            geoCanvas.BeginDrawing(geoImage, mapLayerExtent.ToRectangleShapeMeters(), GeographyUnit.Meter);
            featureLayer.Draw(geoCanvas, labels);
            geoCanvas.EndDrawing();

            return geoImage;
        }

        private static void SaveTo(GeoImage geoImage, string filename)
        {

            // Only .png, .jpg and .jpeg are accepted, compared case-insensitively; any other
            // extension throws.
            string extension = Path.GetExtension(filename).ToLower(System.Globalization.CultureInfo.InvariantCulture);
            if (string.Compare(extension, ".png") == 0)
            {
                geoImage.Save(filename, GeoImageFormat.Png, 80);
            }
            else if (string.Compare(extension, ".jpg") == 0 || string.Compare(extension, ".jpeg") == 0)
            {
                geoImage.Save(filename, GeoImageFormat.Jpeg, 80);
            }
            else
            {
                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Unable to save bitmap. Unsupported bitmap type: \"{0}\"", filename));
            }
        }
    }
}
