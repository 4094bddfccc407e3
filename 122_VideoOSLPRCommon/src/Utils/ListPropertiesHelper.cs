using System.Collections.Generic;
using System.Linq;

using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.Utils
{
    /// <summary>
    /// Utility class for LPR <see cref="LicensePlateProperty"/>.
    /// </summary>
    public class ListPropertiesHelper
    {
        /// <summary>
        /// Creates a <see cref="List{T}"/> containing the <see cref="KeyValuePair{TKey,TValue}"/><see cref="string"/>, <see cref="string"/> 
        /// with resolved property names (<see cref="KeyValuePair{TKey,TValue}.Key"/>) and 
        /// values (<see cref="KeyValuePair{TKey,TValue}.Value"/>).<br/>
        /// The <paramref name="licensePlateProperties"/> list is merged with the picklists from the <paramref name="licensePlatePropertyDefinitions"/> list.<br/>
        /// If a property is not defined in <paramref name="licensePlatePropertyDefinitions"/> it will not appear in the result list.
        /// </summary>
        /// <param name="licensePlatePropertyDefinitions">The source for resolving list values and property names.</param>
        /// <param name="licensePlateProperties">A list of <see cref="LicensePlateProperty"/> where we are interested in the <see cref="LicensePlateProperty.Value"/>.</param>
        /// <returns>Returns a <see cref="List{T}"/> containing the <see cref="KeyValuePair{TKey,TValue}"/><see cref="string"/>, <see cref="string"/> with resolved property names and values.</returns>
        public static List<KeyValuePair<string, string>> BuildPropertyKeyValuePairsForUI(
            IEnumerable<LicensePlatePropertyDefinition> licensePlatePropertyDefinitions,
            IEnumerable<LicensePlateProperty> licensePlateProperties)
        {
            // The result is never null. When there are no definitions it is an empty list.
            List<KeyValuePair<string, string>> resultList = new List<KeyValuePair<string, string>>();

            if (licensePlatePropertyDefinitions != null)
            {
                // The order comes from the definitions' DisplayOrder, not from the order of the
                // properties. Properties that have no matching definition are never read.
                foreach (LicensePlatePropertyDefinition propDef in licensePlatePropertyDefinitions.OrderBy(x => x.DisplayOrder))
                {
                    // A definition with no name still shows up as a row, keyed by an empty string.
                    string name = propDef.Name ?? string.Empty;
                    string value = string.Empty;

                    if (licensePlateProperties != null)
                    {
                        // SingleOrDefault throws if two properties share a ColumnIndex, so
                        // ColumnIndex has to be unique among the properties.
                        LicensePlateProperty lpProperty = licensePlateProperties.SingleOrDefault(x => x.ColumnIndex == propDef.ColumnIndex);
                        if (lpProperty != null)
                        {
                            value = lpProperty.Value ?? string.Empty;
                        }

                        // A row is added only when licensePlateProperties is not null. A null
                        // property list gives an empty result, but a non-null list gives one row
                        // per definition, with an empty value where nothing matches.
                        resultList.Add(new KeyValuePair<string, string>(name, value));
                    }
                }
            }

            return resultList;
        }
    }
}
