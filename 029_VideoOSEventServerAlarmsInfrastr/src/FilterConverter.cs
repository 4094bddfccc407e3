/*
 * Turns query conditions and sort orders into SQL text, using the database columns from a
 * DataFieldManager. Both methods skip any target that the manager has no column for.
 */
using System.Text;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.Infrastructure.Repository;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    public class FilterConverter : Domain.IFilterConverter
    {
        private readonly DataFieldManager _alarmDataFieldManager;

        public FilterConverter(DataFieldManager alarmDataFieldManager)
        {
            _alarmDataFieldManager = alarmDataFieldManager;
        }

        /// <summary>
        /// Returns the conditions joined by AND, without a WHERE keyword. A null or empty array, or
        /// one with no mapped targets, gives an empty string. For example, State, an unmapped
        /// target and Priority produce the State condition AND the Priority condition.
        /// </summary>
        public string ConvertFilter(Condition[] conditions)
        {
            var filter = new StringBuilder();
            if (conditions != null && conditions.Length > 0)
            {
                // Stays true until the first mapped condition is written, so AND appears only
                // between conditions.
                var addCondition = true;
                for (var i = 0; i < conditions.Length; i++)
                {
                    var dataField = _alarmDataFieldManager.GetDbField(conditions[i].Target);
                    if (dataField != null)
                    {
                        if (!addCondition)
                        {
                            filter.Append(" AND ");
                        }
                        var condition = SqlQueryExpressionGenerator.GetSqlString(dataField.DbFilterName, conditions[i].Operator, conditions[i].Value);
                        filter.Append(condition);
                        addCondition = false;
                    }
                }
            }

            return filter.ToString();
        }

        public string ConvertOrder(OrderBy[] orders)
        {
            string sql = "";
            if (orders != null && orders.Length > 0)
            {
                sql = " ORDER BY ";

                // True until the first mapped order is written, so no leading separator is emitted.
                var addOrder = true;
                for (var i = 0; i < orders.Length; i++)
                {
                    var dataField = _alarmDataFieldManager.GetDbField(orders[i].Target);
                    if (dataField != null)
                    {
                        // The separator is added only between entries that have a column.
                        if (!addOrder)
                            sql += " , ";
                        // Each entry adds a column name and a direction. With the catalogue above,
                        // Priority ascending then TimeStamp descending gives ORDER BY [Priority]
                        // ASC , [Timestamp] DESC, with extra spaces around each part.
                        sql = sql + " " + dataField.DbOrderName + " " + GetOrderByString(orders[i].Order);
                        addOrder = false;
                    }
                }
                // With no mapped order, sorting falls back to the default.
                if (addOrder)
                    return ConvertOrder(null);
            }
            else
            {
                // Requires the manager to map TimeStamp. With the catalogue above, this orders by
                // [Timestamp] DESC, newest first.
                var dataField = _alarmDataFieldManager.GetDbField(Target.TimeStamp);
                sql = " ORDER BY " + dataField.DbOrderName + " " + GetOrderByString(Order.Descending);
            }
            return sql;
        }

        private static string GetOrderByString(Order order)
        {
            // Any value other than Descending sorts ascending.
            return order == Order.Descending ? " DESC " : " ASC ";
        }
    }
}
