/*
 * Reorders each match list item's properties in place so that they follow the definitions'
 * DisplayOrder, matching each property to its definition by ColumnIndex.
 */
using System.Linq;

using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.MatchLists
{
    public static class CustomFieldsSorter
    {
        public static void SortMatchListItemsCustomFieldsByDisplay(LicensePlateInfo[] matchListItems, System.Collections.Generic.IList<LicensePlatePropertyDefinition> matchListCustomFieldsOrderReference)
        {
            // OrderBy is stable, so definitions with equal DisplayOrder keep their input order.
            LicensePlatePropertyDefinition[] array = matchListCustomFieldsOrderReference.OrderBy(y => y.DisplayOrder).ToArray<LicensePlatePropertyDefinition>();

            for (int i = 0; i < matchListItems.Length; i++)
            {
                matchListItems[i].Properties = OrderCustomFields(matchListItems[i].Properties, array);
            }
        }

        private static LicensePlateProperty[] OrderCustomFields(LicensePlateProperty[] propertiesToOrder, LicensePlatePropertyDefinition[] orderedProperties)
        {
            // The result has one slot per definition, so properties with no matching definition
            // are dropped.
            LicensePlateProperty[] array = new LicensePlateProperty[orderedProperties.Length];

            for (int i = 0; i < orderedProperties.Length; i++)
            {
                // Single throws unless exactly one property has this column index, so every item
                // needs one property per defined column.
                array[i] = propertiesToOrder.Single(index => index.ColumnIndex == orderedProperties[i].ColumnIndex);
            }

            return array;
        }
    }
}
