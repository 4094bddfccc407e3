/*
 * Places one item on a named map at integer x and y coordinates with a free-form attributes
 * string; the constructor copies each argument into its public field.
 */
using System;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Information about a camera on the map
    /// </summary>
    [Serializable]    
    public class MapObjectPosition
    {
        public string map;
        public ItemID itemID;
        public int x;
        public int y;
        public string attributes;

        public MapObjectPosition(string map, ItemID itemID, int x, int y, string attributes)
        {
            this.map = map;
            this.itemID = itemID;
            this.x = x;
            this.y = y;
            this.attributes = attributes;
        }
    }
}
