/*
 * Treats two building map items as equal when their Ids match, so set operations such as Level's
 * item diff compare by Id instead of by reference.
 */
using System.Collections.Generic;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Buildings
{
    public class BuildingMapItemComparer : IEqualityComparer<IBuildingMapItem>
    {
        public bool Equals(IBuildingMapItem x, IBuildingMapItem y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;

            return x.Id == y.Id;
        }

        public int GetHashCode(IBuildingMapItem obj)
        {
            // A null item hashes to 0, which agrees with Equals treating two nulls as equal.
            if (obj == null)
                return 0;

            return obj.Id.GetHashCode();
        }
    }
}
