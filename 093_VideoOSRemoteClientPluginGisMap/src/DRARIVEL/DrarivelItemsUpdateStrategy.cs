/*
 * Decides whether the DRARIVEL items must be refetched by comparing four watched values, each held
 * in a decision item of the base comparison strategy. The four values are building layer
 * visibility, map scale, a widened map extent, and the buildings in view with their selected
 * levels. Scale, Extent, IsBuildingLayerVisible and BuildingsInExtent read these values back by
 * index so a request can be built from them. The refresh type passed to IsUpdateNeeded is kept in
 * a field so the scale comparison can read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ThinkGeo.Core;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.Utilities.Workflow;

namespace VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL
{
    internal class DrarivelItemsUpdateStrategy : CompareItemsUpdateStrategy, IDrarivelItemsUpdateStrategy
    {
        private const int DecisionItemsCount = 4;

        private const int BuildingLayerVisibleItem = 0;
        private const int ScaleItem = 1;
        private const int ExtentItem = 2;
        private const int BuildingsItem = 3;

        private readonly IMapExtentManager _mapExtentManager;
        private readonly IBuildingsInExtentManager _buildingsInExtentManager;

        private readonly object lockObject = new object();
        /// <summary>
        /// Read by the scale comparer; it is set and used under lockObject within IsUpdateNeeded.
        /// </summary>
        private OverlayRefreshType _refreshType;

        public double Scale => GetValue<double>(ScaleItem);
        public Rectangle Extent => GetValue<Rectangle>(ExtentItem);
        public bool IsBuildingLayerVisible => GetValue<bool>(BuildingLayerVisibleItem);
        public IDictionary<Guid, Guid?> BuildingsInExtent => GetValue<IDictionary<Guid, Guid?>>(BuildingsItem);

        public DrarivelItemsUpdateStrategy(IMapExtentManager mapExtentManager, IBuildingsInExtentManager buildingsInextentManager)
        {
            _mapExtentManager = mapExtentManager;
            _buildingsInExtentManager = buildingsInextentManager;

            InitItems();
        }

        private void InitItems()
        {
            _decisionItems = new IDecisionItem[DecisionItemsCount];

            _decisionItems[BuildingLayerVisibleItem] = new DecisionItem<bool>(
                () => _buildingsInExtentManager.IsBuildingLayerVisible);

            // The scale counts as the same unless this is a Redraw refresh and the value differs
            // exactly, so a scale change matters only on a Redraw.
            _decisionItems[ScaleItem] = new DecisionItem<double>(
                () => _mapExtentManager.CurrentScale,
                (oldValue, newValue) => _refreshType != OverlayRefreshType.Redraw || oldValue == newValue);

            // A new extent lying inside the previous one counts as the same, so zooming in about
            // the same center is not seen as an extent change.
            _decisionItems[ExtentItem] = new DecisionItem<Rectangle>(
                () => CalculateNewExtent(_mapExtentManager.CurrentExtent, _mapExtentManager.MaxExtent),
                (oldValue, newValue) => ((MapRectangle)oldValue).Contains((MapRectangle)newValue));

            // Maps each building id to its selected level id, or to null when no level is
            // selected.
            _decisionItems[BuildingsItem] = new DecisionItem<IDictionary<Guid, Guid?>>(
                () => _buildingsInExtentManager.BuildingsInExtent.Keys
                    .ToDictionary(s => s.Id, s => s.SelectedLevel?.Id), BuildingsInExtentSame);
        }

        public bool IsUpdateNeeded(OverlayRefreshType refreshType)
        {
            // Setting the refresh type and evaluating under one lock keeps concurrent calls from
            // seeing each other's refresh type in the scale comparer.
            lock (lockObject)
            {
                _refreshType = refreshType;
                return IsUpdateNeeded();
            }
        }

        public static Rectangle CalculateNewExtent(MapRectangle currentExtent, MapRectangle maxExtent)
        {
            var center = currentExtent.Center();
            var rect = currentExtent.ToRect();

            var currentCenterX = center.Longitude;
            var currentCenterY = center.Latitude;
            var currentWidth = rect.Width;
            var currentHeight = rect.Height;

            // Widens the view to 1.5 times its width and height about its center: center (10, 20)
            // with width 4 and height 2 gives left 7, right 13, top 21.5 and bottom 18.5.
            var newExtendedLeft = currentCenterX - (currentWidth * 0.75);
            var newExtendedTop = currentCenterY + (currentHeight * 0.75);
            var newExtendedRight = currentCenterX + (currentWidth * 0.75);
            var newExtendedBottom = currentCenterY - (currentHeight * 0.75);

            // Each side is then clamped to maxExtent; latitude grows upward, so the top takes the
            // smaller value and the bottom the larger one, and a max left of 8 moves left from 7
            // to 8.
            var upperLeft = new Position
            {
                X = Math.Max(newExtendedLeft, maxExtent.UpperLeft.Longitude),
                Y = Math.Min(newExtendedTop, maxExtent.UpperLeft.Latitude)
            };

            var lowerRight = new Position
            {
                X = Math.Min(newExtendedRight, maxExtent.LowerRight.Longitude),
                Y = Math.Max(newExtendedBottom, maxExtent.LowerRight.Latitude)
            };

            return new Rectangle { UpperLeft = upperLeft, LowerRight = lowerRight };
        }

        private static bool BuildingsInExtentSame(IDictionary<Guid, Guid?> oldBuildings, IDictionary<Guid, Guid?> newBuildings)
        {
            // With equal counts, finding every new key in the old map with the same level proves
            // that both maps hold the same pairs.
            if (newBuildings.Count != oldBuildings.Count)
            {
                return false;
            }

            foreach (var id in newBuildings.Keys)
            {
                if (!oldBuildings.TryGetValue(id, out var value))
                {
                    return false;
                }

                // Nullable comparison: two nulls are equal, while null against a level id counts
                // as different.
                if (value != newBuildings[id])
                {
                    return false;
                }
            }

            return true;
        }

        void IDrarivelItemsUpdateStrategy.ForceUpdate()
        {
            base.ForceUpdate();
        }
    }
}
