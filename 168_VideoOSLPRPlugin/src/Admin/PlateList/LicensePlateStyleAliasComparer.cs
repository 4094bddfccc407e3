/*
 * Treats two plate style aliases as equal when both are null or share runtime type, id and alias
 * text, so alias objects built separately from the same data count as one in hashed collections
 * and LINQ set operations.
 */
using System.Collections.Generic;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.PlateList
{
    internal class LicensePlateStyleAliasComparer : IEqualityComparer<LicensePlateStyleAlias>
    {
        public bool Equals(LicensePlateStyleAlias x, LicensePlateStyleAlias y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (ReferenceEquals(x, null))
            {
                return false;
            }

            if (ReferenceEquals(y, null))
            {
                return false;
            }

            if (x.GetType() != y.GetType())
            {
                return false;
            }

            return x.PlateStyleAliasId == y.PlateStyleAliasId && x.Alias == y.Alias;
        }

        public int GetHashCode(LicensePlateStyleAlias obj)
        {
            unchecked
            {
                // Equal aliases always hash equally because only the compared fields are used;
                // unchecked lets the multiply wrap silently. Example: id 2 with null alias gives
                // 2*397 ^ 0 = 794.
                return (obj.PlateStyleAliasId * 397) ^ (obj.Alias != null ? obj.Alias.GetHashCode() : 0);
            }
        }
    }
}
