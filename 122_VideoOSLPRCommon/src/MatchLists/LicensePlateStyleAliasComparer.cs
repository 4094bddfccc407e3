using System.Collections.Generic;

using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.MatchLists
{
    /// <summary>
    /// Compares all members of the class instance, reflecting in a system lifetime consistent manner that this alias's style ID and alias value remain the same for this alias.
    /// </summary>
    public class LicensePlateStyleAliasComparer : IEqualityComparer<LicensePlateStyleAlias>
    {
        /// <summary>
        /// Equal only when both are the same runtime type with the same id and alias; null equals
        /// only null.
        /// </summary>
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

        /// <summary>
        /// The 397 multiplier spreads ids before the xor; unchecked lets it wrap on overflow. A
        /// null alias hashes as 0.
        /// </summary>
        public int GetHashCode(LicensePlateStyleAlias obj)
        {
            unchecked
            {
                return (obj.PlateStyleAliasId * 397) ^ (obj.Alias != null ? obj.Alias.GetHashCode() : 0);
            }
        }
    }
}
