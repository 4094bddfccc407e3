/*
 * Holds where an alarm field lives in the database: its table and column, the SQL expression used
 * to filter on it and the name used to order by it, all fixed at construction.
 */
namespace VideoOS.EventServer.Alarms.Infrastructure
{
    public class AlarmDbDataField
    {
        public AlarmDbDataField(string dbTableName, string dbColumnName, string filterName, string orderName)
        {
            DbTableName = dbTableName;
            DbColumnName = dbColumnName;
            DbFilterName = filterName;
            DbOrderName = orderName;
        }
        public string DbTableName { get;}
        public string DbColumnName { get;}
        public string DbFilterName { get;}
        public string DbOrderName { get;}
    }
}
