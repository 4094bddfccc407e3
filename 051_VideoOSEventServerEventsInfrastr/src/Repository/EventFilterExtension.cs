/*
 * Turns an EventFilter into SQL text: an ORDER BY clause, and condition text joined with AND that
 * carries no WHERE keyword. Each target is mapped to a database field by EventDataFieldManager,
 * and targets it cannot map are left out. The SQL for each condition comes from
 * SqlQueryExpressionGenerator.
 */
using System.Text;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.EventServer.Events.Domain.Communication;
using VideoOS.EventServer.Events.Domain.Repository;

namespace VideoOS.EventServer.Events.Infrastructure.Repository
{
    internal static class EventFilterExtension
    {
        /// <summary>
        /// Orders [Timestamp descending, unmapped, X ascending] give ORDER BY with the timestamp
        /// field DESC followed by X's field ASC, and the unmapped entry is dropped.
        /// </summary>
        public static string ConvertOrder(this EventFilter eventFilter)
        {
            StringBuilder builder = new StringBuilder();

            if (eventFilter.Orders != null && eventFilter.Orders.Length > 0)
            {
                for (int i = 0; i < eventFilter.Orders.Length; i++)
                {
                    string target = EventDataFieldManager.Instance.GetDbField(eventFilter.Orders[i].Target);
                    if (target != null)
                    {
                        // The separator is added only between fields that could be resolved.
                        builder.Append(builder.Length == 0 ? " ORDER BY " : " , ");
                        builder.Append($" {target} {GetOrderByString(eventFilter.Orders[i].Order)}");
                    }
                }
            }
            // With no resolvable order, sorting falls back to the default.
            if (builder.Length == 0)
            {
                string target = EventDataFieldManager.Instance.GetDbField(Target.Timestamp); 
                builder.Append($" ORDER BY {target} {GetOrderByString(Order.Descending)}");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns an empty string when there are no conditions or when none of their targets can
        /// be mapped.
        /// </summary>
        public static string ConvertFilter(this EventFilter eventFilter)
        {
            StringBuilder builder = new StringBuilder();
            if (eventFilter.Conditions != null && eventFilter.Conditions.Length > 0)
            {
                // Tracks whether a mapped condition has been written yet, so that skipped targets
                // never leave a leading or doubled AND.
                bool first = true;
                for (int i = 0; i < eventFilter.Conditions.Length; i++)
                {
                    string target = EventDataFieldManager.Instance.GetDbField(eventFilter.Conditions[i].Target);
                    if (target != null)
                    {
                        if (!first)
                        {
                            builder.Append(" AND ");
                        }
                        string conditionString = SqlQueryExpressionGenerator.GetSqlString(
                            target,
                            eventFilter.Conditions[i].Operator,
                            eventFilter.Conditions[i].Value
                        );
                        builder.Append(conditionString);
                        first = false;
                    }
                }

                return builder.ToString();
            }

            return builder.ToString();
        }

        private static string GetOrderByString(Order order)
        {
            switch (order)
            {
                case Order.Descending:
                    return " DESC ";
                case Order.Ascending:
                // Every value other than Descending, including values that are not defined in the
                // enum, sorts ascending.
                default:
                    return " ASC ";
            }
        }
    }
}
