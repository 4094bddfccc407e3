/*
 * Groups point map items that share one index cell, together with a map position and a grid
 * position that are fixed at construction. The cell's map rectangle is computed from the cell on
 * first read and then cached.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.ext;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    public class MapItemCluster
    {
        [NotNull] public IndexCell Cell { get; } = IndexCell.NotIndexed;

        [NotNull] public MapPoint Position { get; } = MapPoint.EmptyMapPoint;

        private MapItemCluster()
        {
        }

        public MapItemCluster(IndexCell cell, MapPoint position, Point indexGridPosition, [NotNull] IReadOnlyList<IPointMapItem> items)
        {
            items.NullCheck();

            Cell                = cell;
            Position            = position;
            IndexGridPosition   = indexGridPosition;
            MapItems            = items;
            // True when the items belong to more than one runtime class, e.g. two items of one
            // class plus one of another; an empty list or a list of one class gives false.
            IsSuperCluster      = MapItems.DistinctBy(i => i.GetType()).Count() > 1;
        }

        [NotNull] public Point IndexGridPosition { get; }

        public bool IsSuperCluster { get; }

        [NotNull] public IReadOnlyList<IPointMapItem> MapItems { get; }

        private MapRectangle _extent = MapRectangle.Empty;

        public MapRectangle CellExtent
        {
            get
            {
                // An empty value marks the cache as unfilled, so a computed rectangle that is
                // itself empty is recomputed on every read.
                if (_extent.IsEmpty)
                {
                    _extent = IndexUtil.IndexCellToMapRectangle(Cell);
                }

                return _extent;
            }
        }
    }
}
