/*
 * Pairs each license plate property definition, in ascending DisplayOrder, with the value of the
 * property sharing its ColumnIndex, giving name/value pairs for display. Null names and values
 * become empty strings, so no pair holds a null string.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Utils
{
    /// <summary>
    /// Helper class for preparing License Plate Property lists for UI
    /// </summary>
    internal class ListPropertiesHelper
    {
        public static List<KeyValuePair<string, string>> BuildPropertyKeyValuePairsForUI(
            IEnumerable<LicensePlatePropertyDefinition> licensePlatePropertyDefinitions,
            IEnumerable<LicensePlateProperty> licensePlateProperties)
        {
            var keyValuePairs = new List<KeyValuePair<string, string>>();
            if (licensePlatePropertyDefinitions != null)
            {
                // OrderBy is stable, so definitions with equal DisplayOrder keep their input
                // order.
                foreach (var licensePlatePropertyDefinition in licensePlatePropertyDefinitions.OrderBy(x => x.DisplayOrder))
                {
                    var name = licensePlatePropertyDefinition.Name ?? string.Empty;
                    var value = string.Empty;

                    if (licensePlateProperties != null)
                    {
                        // No match leaves the value empty, while two properties with the same
                        // ColumnIndex make SingleOrDefault throw InvalidOperationException.
                        var licensePlateProperty = licensePlateProperties.SingleOrDefault(x => x.ColumnIndex == licensePlatePropertyDefinition.ColumnIndex);
                        if (licensePlateProperty != null)
                        {
                            value = licensePlateProperty.Value ?? string.Empty;
                        }
                        keyValuePairs.Add(new KeyValuePair<string, string>(name, value));
                    }
                }
            }

            return keyValuePairs;
        }
    }
}
