/*
 * Draws clustering grid cells as translucent rectangles, each labelled with its cell's level,
 * column and row at top and bottom. The overlay's own DrawAsyncCore draws nothing, so content
 * appears only through explicit DrawDebug calls. Each call clears the canvas first, so only the
 * cells from the latest call stay visible until the next call. Cell extents become screen
 * rectangles through the map extent manager of the controller set as the canvas DataContext.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;

public class ClusteringDebugOverlay : Overlay
{
    /// <summary>
    /// Map refreshes leave the canvas as the last DrawDebug call left it.
    /// </summary>
    protected override Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;  
    }
    
    /// <summary>
    /// Each cluster adds a yellow-filled, blue-outlined rectangle at half opacity, plus a canvas
    /// holding two identical labels. An empty sequence just clears the overlay.
    /// </summary>
    public void DrawDebug(RectangleShape extentInMeters, IEnumerable<MapItemCluster> cameraClusters)
    {
        OverlayCanvas.Children.Clear();
        foreach (var oneCluster in cameraClusters)
        {
            // The canvas DataContext must be an IThinkGeoController, or the cast throws
            // InvalidCastException; it is read again on every iteration.
            var controller = (IThinkGeoController)OverlayCanvas.DataContext;
            var rectMeters = controller.MapControl.MapExtentManager.MapRectangleToScreenRect(extentInMeters, oneCluster.CellExtent);

            var path = new Path
            {
                Fill = new SolidColorBrush(Colors.Yellow),
                Stroke = new SolidColorBrush(Colors.Blue),
                StrokeThickness = 1,
                Opacity = 0.5
            };
            path.Data = new RectangleGeometry(rectMeters);

            // The left and top margins place the label canvas at the cell rectangle's top-left
            // corner.
            var canvas = new System.Windows.Controls.Canvas
            {
                Margin = new Thickness(rectMeters.Left, rectMeters.Top, rectMeters.Right, rectMeters.Bottom)
            };

            // The invariant culture keeps the level, column and row numbers formatted the same
            // under any UI locale.
            var text = string.Format(CultureInfo.InvariantCulture, "z:{0} x:{1} y:{2}", oneCluster.Cell.Level, oneCluster.Cell.Column, oneCluster.Cell.Row);
            var textBlock = new TextBlock
            {
                Text = text,
                FontFamily = new FontFamily("Verdana"),
                FontSize = 8,
                Foreground = Brushes.Red,
                Margin = new Thickness(1, 1, 0, 0)
            };

            // The second label sits 10 pixels above the cell's bottom edge. For example, a cell
            // 100 pixels tall puts it at a top margin of 90.
            var textBlock2 = new TextBlock
            {
                Text = text,
                FontFamily = new FontFamily("Verdana"),
                FontSize = 8,
                Foreground = Brushes.Red,
                Margin = new Thickness(1, rectMeters.Height - 10, 0, 0)
            };

            canvas.Children.Add(textBlock);
            canvas.Children.Add(textBlock2);

            OverlayCanvas.Children.Add(path);
            OverlayCanvas.Children.Add(canvas);
        }
    }

    /// <summary>
    /// Same drawing as the overload above, but it walks every cluster of every ClusterData. Cells
    /// of in-building data are filled green and all other cells yellow.
    /// </summary>
    internal void DrawDebug(RectangleShape extentInMeters, List<ClusterData> clusterDatas)
    {
        OverlayCanvas.Children.Clear();
        foreach (var clusterData in clusterDatas)
        {
            foreach (var indexMap in clusterData.MapItemClusters.Values)
            {
                var controller = (IThinkGeoController)OverlayCanvas.DataContext;
                var rectMeters = controller.MapControl.MapExtentManager.MapRectangleToScreenRect(extentInMeters, indexMap.CellExtent);

                // Fill colour is the only difference between in-building and outdoor cells; the
                // outline, opacity and labels are the same.
                var brush = clusterData.IsInBuilding ? new SolidColorBrush(Colors.Green) : new SolidColorBrush(Colors.Yellow);
                
                var path = new Path
                           {
                               Fill = brush,
                               Stroke = new SolidColorBrush(Colors.Blue),
                               StrokeThickness = 1,
                               Opacity = 0.5
                           };
                path.Data = new RectangleGeometry(rectMeters);

                var canvas = new System.Windows.Controls.Canvas
                             {
                                 Margin = new Thickness(rectMeters.Left, rectMeters.Top, rectMeters.Right, rectMeters.Bottom)
                             };

                var text = string.Format(CultureInfo.InvariantCulture, "z:{0} x:{1} y:{2}", indexMap.Cell.Level, indexMap.Cell.Column, indexMap.Cell.Row);
                var textBlock = new TextBlock
                                {
                                    Text = text,
                                    FontFamily = new FontFamily("Verdana"),
                                    FontSize = 8,
                                    Foreground = Brushes.Red,
                                    Margin = new Thickness(1, 1, 0, 0)
                                };

                var textBlock2 = new TextBlock
                                 {
                                     Text = text,
                                     FontFamily = new FontFamily("Verdana"),
                                     FontSize = 8,
                                     Foreground = Brushes.Red,
                                     Margin = new Thickness(1, rectMeters.Height - 10, 0, 0)
                                 };

                canvas.Children.Add(textBlock);
                canvas.Children.Add(textBlock2);

                OverlayCanvas.Children.Add(path);
                OverlayCanvas.Children.Add(canvas);
            }
        }
    }
}
