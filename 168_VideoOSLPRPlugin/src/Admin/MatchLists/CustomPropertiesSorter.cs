/*
 * Reorders each plate's Properties array in place so its entries follow the definitions'
 * DisplayOrder: the definitions are sorted once, then OrderProperties builds a new array for every
 * plate by matching ColumnIndex.
 */
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    internal static class CustomPropertiesSorter
    {
        public static void SortMatchListPlatePropertiesByDisplay(LicensePlateInfo[] plates, System.Collections.Generic.IList<LicensePlatePropertyDefinition> licensePlatePropertiesOrderReference)
        {
            var orderedProperties = licensePlatePropertiesOrderReference
                .OrderBy(y => y.DisplayOrder)
                .ToArray();

            for (var i = 0; i < plates.Length; i++)
            {
                plates[i].Properties = OrderProperties(plates[i].Properties, orderedProperties);
            }
        }

        private static LicensePlateProperty[] OrderProperties(LicensePlateProperty[] propertiesToOrder, LicensePlatePropertyDefinition[] orderedProperties)
        {
            var result = new LicensePlateProperty[orderedProperties.Length];

            for (var i = 0; i < orderedProperties.Length; i++)
            {
                // Single throws unless exactly one property has this ColumnIndex. Properties with
                // no matching definition are dropped. Example: definitions with index 2 (order 0)
                // and 0 (order 1) give [property 2, property 0].
                result[i] = propertiesToOrder.Single(index => index.ColumnIndex == orderedProperties[i].ColumnIndex);
            }

            return result;
        }
    }
}
