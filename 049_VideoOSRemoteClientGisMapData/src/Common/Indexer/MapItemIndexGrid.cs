/*
 * Maps grid cells to their item dictionaries; Copy gives a new grid with a new dictionary per
 * cell, sharing only the item objects.
 */
using System.Collections.Generic;
using System.Windows;

namespace VideoOS.RemoteClient.GisMapData.Common.Indexer
{
    public class MapItemIndexGrid : SafeDictionary<GridCell, MapItemDictionary>
    {
        internal MapItemIndexGrid Copy()
        {
            MapItemIndexGrid newGrid = new MapItemIndexGrid();
            foreach (KeyValuePair<GridCell, MapItemDictionary> c in this)
            {
                newGrid.Add(c.Key, c.Value.Copy());
            }

            return newGrid;
        }
    }
}
