/*
 * Canvas that edits the outer ring of a map polygon as draggable points. Start clears any earlier
 * session, then adds an EditPoint and its control for each ring vertex except the last. While a
 * point moves, OnEditPointMoved closes the ring by appending the first point, builds a MapPolygon
 * and passes it to the update callback, and that callback's bool goes back to the point. End
 * closes every point and empties the canvas.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;

using Canvas = System.Windows.Controls.Canvas;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer
{
    public partial class MapPolygonFreeFormControl : Canvas
    {
        private List<EditPoint> _editPoints = new List<EditPoint>();
        private Func<MapPolygon, bool> OnPolygonUpdated;
        private Action OnEditPointMoveDone;

        public MapPolygonFreeFormControl()
        {
            InitializeComponent();
        }

        public void Start(MapPolygon polygon, IMapExtentManager mapExtentManager, Func<MapPolygon, bool> onPolygonUpdated, Action onEditPointMoveDone)
        {
            // Clears the previous session first, so repeated Start calls do not stack points.
            End();

            // The last ring point is skipped. A ring of 5 points gives 4 edit points, and
            // OnEditPointMoved adds the closing point back.
            for (int i = 0; i < polygon.OuterRing.Length - 1; i++)
            {
                AddEditPoint(polygon.OuterRing[i], mapExtentManager);
            }

            OnPolygonUpdated = onPolygonUpdated;
            OnEditPointMoveDone = onEditPointMoveDone;
        }

        public void End()
        {
            foreach (EditPoint e in _editPoints)
            {
                e.Close();
            }

            _editPoints.Clear();
            Children.Clear();
        }

        #region EditPoint Events

        internal bool OnEditPointMoved()
        {
            var extendedEditPoints = _editPoints.ToList();
            // Needs at least one edit point, because First throws on an empty list.
            extendedEditPoints.Add(_editPoints.First());

            var points = extendedEditPoints.Select(editPoint => editPoint.MapPoint.ToMapPoint2D()).ToArray();

            // The callback's answer is returned to the moving EditPoint unchanged.
            return OnPolygonUpdated(new MapPolygon(points));
        }

        internal void OnEditPointDone()
        {
            OnEditPointMoveDone();
        }

        private void AddEditPoint(MapPoint2D point, IMapExtentManager mapExtentManager)
        {
            var editPoint = new EditPoint(point.ToMapPoint(), mapExtentManager, OnEditPointMoved, OnEditPointDone);
            var editPointControl = new EditPointControl(editPoint);

            _editPoints.Add(editPoint);
            Children.Add(editPointControl);
        }
        #endregion
    }
}
