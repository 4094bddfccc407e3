/*
 * Holds a serializable list of conditions and sort orders and turns them into SQL text fragments.
 * ConvertFilter and ConvertOrder each map every Target through the shared EventDataFieldManager
 * instance to a column name, and skip any target that has no mapping. ConvertFilter joins the
 * resulting pieces with AND and adds no WHERE keyword. ConvertOrder builds an ORDER BY clause, and
 * when nothing maps it sorts descending by the column mapped to Target.Time.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Events.Infrastructure.Repository;

namespace VideoOS.EventServer.Events.Infrastructure.Communication
{
    [DataContract(Name = "EventFilter", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class EventFilter : IExtensibleDataObject
    {
        [DataMember]
        public Condition[] Conditions { get; set; }
        [DataMember]
        public OrderBy[] Orders { get; set; }

        public virtual ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// NOP and any unlisted value sort ascending. The spaces around each keyword let callers
        /// concatenate the result directly.
        /// </summary>
        protected static string GetOrderByString(Order order)
        {
            switch (order)
            {
                case Order.ASC:
                case Order.NOP:
                    return " ASC ";
                case Order.DESC:
                    return " DESC ";
                default:
                    return " ASC ";
            }
        }

        public string ConvertFilter()
        {
            var result = new StringBuilder();
            if (Conditions != null && Conditions.Any())
            {
                var first = true;
                for (int i = 0; i < Conditions.Length; i++)
                {
                    var field = EventDataFieldManager.Instance.GetDbField(Conditions[i].Target);
                    // A skipped target leaves first unchanged, so AND appears only between emitted
                    // conditions and never at the start.
                    if(field == null)
                        continue;
                    if (!first)
                        result.Append(" AND ");
                    result.Append(field + " " + Conditions[i].GetSqlString());
                    first = false;
                }
            }

            return result.ToString();
        }

        public string ConvertOrder()
        {
            var result = new StringBuilder();
            if (Orders != null && Orders.Any())
            {
                for (int i = 0; i < Orders.Length; i++)
                {
                    var field = EventDataFieldManager.Instance.GetDbField(Orders[i].Target);
                    if (field != null)
                        result.Append((result.Length == 0 ? " ORDER BY " : " , ") + " " + field + " " + GetOrderByString(Orders[i].Order));
                }
            }
            // If Orders is null or empty, or none of its targets map, the clause becomes " ORDER
            // BY UtcCreated  DESC ".
            if (result.Length == 0)
            {
                var defaultSortingField = EventDataFieldManager.Instance.GetDbField(Target.Time);
                result.Append(" ORDER BY " + defaultSortingField + " " + GetOrderByString(Order.DESC));
            }

            return result.ToString();
        }
    }
}
