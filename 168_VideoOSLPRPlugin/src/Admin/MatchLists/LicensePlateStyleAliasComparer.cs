/*
 * Compares plate style aliases by value: two aliases are equal when they share a runtime type, a
 * PlateStyleAliasId and an ordinal, case-sensitive Alias; two nulls are equal, and null never
 * equals a non-null alias.
 */
using System.Collections.Generic;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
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

            return x.PlateStyleAliasId == y.PlateStyleAliasId && string.Equals(x.Alias, y.Alias);
        }

        public int GetHashCode(LicensePlateStyleAlias obj)
        {
            unchecked
            {
                // Multiplies the ID by 397 and XORs in the alias hash, wrapping on overflow; ID 2
                // with a null Alias gives 794. A null obj throws.
                return (obj.PlateStyleAliasId * 397) ^ (obj.Alias != null ? obj.Alias.GetHashCode() : 0);
            }
        }
    }
}
