using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

using ThinkGeo.Core;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings
{
    /// <summary>
    /// Describes an object that:
    /// <em>i)</em> provides details about the current extent and scale;
    /// <em>ii)</em> raises events when extent and/or the scale has been changed.
    /// </summary>
    public interface IThinkGeoMapExtentManager : IMapExtentManager
    {
        /// <summary>
        /// Unlike the base methods, this works directly in ThinkGeo shape types.
        /// </summary>
        ScreenPointF WorldPointToScreenPoint(RectangleShape currentExtentInMeters, PointShape worldPoint);

        float GetScreenDistanceBetweenTwoWorldPoints(RectangleShape currentExtentInMeters, PointShape point1,
                                                      PointShape point2);
        List<Point> MapPolygonToScreenPoints(MapPolygon mapPolygon, RectangleShape extent);
        void CenterOn(Point positionInMeters, double scale, bool useZoomTransition = false);
        /// <summary>
        /// The multiplier sets how many zoom steps are taken at once.
        /// </summary>
        Task ZoomInOnPointAsync(PointShape pointShape, int multiplier);
        Task ZoomOutOnPointAsync(PointShape worldPoint, int multiplier);
        /// <summary>
        /// Replaces the zoom level set with a new instance of the given type.
        /// </summary>
        Task SetZoomLevelSetAsync<TypeZoomLevel>() where TypeZoomLevel : ZoomLevelSet,new();
    }
}
