using System.Linq;
using VideoOS.EventServer.Communication.AlarmClient;
using DataContracts = VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Client.Communication
{
    /// <summary>
    /// Converts to legacy search objects.
    /// </summary>
    internal abstract class LegacySearchConverter
    {
        /// <summary>
        /// Converts a <see cref="SearchOrders"/> object to a legacy <see cref="SearchOrders"/> object.
        /// </summary>
        /// <param name="searchOrders">The <see cref="SearchOrders"/>.</param>
        /// <returns></returns>
        public static DataContracts.SearchOrders ConvertToLegacy(SearchOrders searchOrders)
        {
            var orders = new System.Collections.Generic.List<DataContracts.SearchOrder>();
            // A null Orders gives an empty array in the legacy object, not null.
            if (searchOrders.Orders != null)
            {
                foreach (var order in searchOrders.Orders)
                {
                    // This call resolves to the private SearchOrder overload by argument type.
                    orders.Add(ConvertToLegacy(order));
                }
            }
            return new DataContracts.SearchOrders { Orders = orders.ToArray() };
        }

        /// <summary>
        /// Converts a <see cref="SearchGroup"/> object to a legacy <see cref="SearchGroup"/> object.
        /// </summary>
        /// <param name="searchGroup">The <see cref="SearchGroup"/>.</param>
        /// <returns></returns>
        public static DataContracts.SearchGroup ConvertToLegacy(SearchGroup searchGroup)
        {
            var elements = new System.Collections.Generic.List<DataContracts.SearchElement>();
            var groups = new System.Collections.Generic.List<DataContracts.SearchGroup>();
            
            // Null element or subgroup lists become empty arrays, so the legacy group never
            // carries null arrays.
            if (searchGroup.SearchElements != null)
            {
                foreach (var element in searchGroup.SearchElements)
                {
                    elements.Add(ConvertToLegacy(element));
                }
            }

            if (searchGroup.SearchGroups != null)
            {
                foreach (var group in searchGroup.SearchGroups)
                {
                    // Nested groups are converted recursively, so the legacy tree keeps the same
                    // shape and depth as the input.
                    groups.Add(ConvertToLegacy(group));
                }
            }

            var converted = new DataContracts.SearchGroup {SearchElements = elements.ToArray(), SearchGroups = groups.ToArray()};
            converted.GroupOperator = ConvertToLegacy(searchGroup.GroupOperator);
            return converted;
        }

        /// <summary>
        /// Converts a <see cref="SearchElement"/> object to a legacy <see cref="SearchElement"/> object.
        /// </summary>
        /// <param name="searchElement">The <see cref="SearchElement"/>.</param>
        /// <returns></returns>
        private static DataContracts.SearchElement ConvertToLegacy(SearchElement searchElement)
        {
            var converted = new DataContracts.SearchElement {SearchOperator = ConvertToLegacy(searchElement.SearchOperator)};
            converted.SearchTarget = ConvertToLegacyTarget(searchElement.SearchTarget);
            // The value text is copied unchanged; only the operator and the target name are
            // translated.
            converted.SearchValue = searchElement.SearchValue;
            return converted;
        }

        /// <summary>
        /// Converts a <see cref="SearchOperator"/> enum to a legacy <see cref="SearchOperator"/> enum.
        /// </summary>
        /// <param name="searchOperator">The <see cref="SearchOperator"/>.</param>
        /// <returns></returns>
        private static DataContracts.SearchOperator ConvertToLegacy(SearchOperator searchOperator)
        {
            // Any operator not listed, including Equals and any value added to the enum later,
            // maps to Equals.
            switch (searchOperator)
            {
                case SearchOperator.NotEquals:
                    return DataContracts.SearchOperator.NotEquals;
                case SearchOperator.GreaterThan:
                    return DataContracts.SearchOperator.GreaterThan;
                case SearchOperator.LessThan:
                    return DataContracts.SearchOperator.LessThan;
                case SearchOperator.Contains:
                    return DataContracts.SearchOperator.Contains;
                case SearchOperator.BeginsWith:
                    return DataContracts.SearchOperator.BeginsWith;
                default:
                    return DataContracts.SearchOperator.Equals;
            }
        }

        /// <summary>
        /// Converts a <see cref="LogicalOperator"/> enum to a <see cref="LogicalOperator"/> enum
        /// </summary>
        /// <param name="logicalOperator">The <see cref="LogicalOperator"/>.</param>
        /// <returns></returns>
        private static DataContracts.LogicalOperator ConvertToLegacy(LogicalOperator logicalOperator)
        {
            // Anything other than And becomes Or.
            switch (logicalOperator)
            {
                case LogicalOperator.And:
                    return DataContracts.LogicalOperator.And;
                default:
                    return DataContracts.LogicalOperator.Or;
            }
        }

        /// <summary>
        /// Converts a <see cref="SearchOrder"/> object to a legacy <see cref="SearchOrder"/> object.
        /// </summary>
        /// <param name="searchOrder">The <see cref="SearchOrder"/>.</param>
        /// <returns></returns>
        private static DataContracts.SearchOrder ConvertToLegacy(SearchOrder searchOrder)
        {
            var converted = new DataContracts.SearchOrder {Direction = ConvertToLegacy(searchOrder.Direction)};
            converted.Target = ConvertToLegacyTarget(searchOrder.Target);
            return converted;
        }

        /// <summary>
        /// Converts a <see cref="Direction"/> enum to a legacy <see cref="Direction"/> enum.
        /// </summary>
        /// <param name="direction">The <see cref="Direction"/>.</param>
        /// <returns></returns>
        private static DataContracts.Direction ConvertToLegacy(Direction direction)
        {
            // Anything other than Ascending becomes Descending.
            switch (direction)
            {
                case Direction.Ascending:
                    return DataContracts.Direction.Ascending;
                default:
                    return DataContracts.Direction.Descending;
            }
        }

        /// <summary>
        /// Converts target to legacy target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        private static string ConvertToLegacyTarget(string target)
        {
            // Maps field names of the newer search model to legacy names; for example "CustomTag"
            // becomes "Country" and "Message" becomes "List". Matching is exact and
            // case-sensitive. A null or unknown name falls through to "Global", the same result as
            // "ObjectValue".
            switch (target)
            {
                case "ObjectValue":
                    return "Global";
                case "SourceName":
                    return "Source";
                case "Timestamp":
                    return "Time";
                case "Type":
                    return "Type";
                case "CustomTag":
                    return "Country";
                case "Message":
                    return "List";
            }
            return "Global";
        }
    }
}
