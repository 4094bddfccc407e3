/*
 * Data contract for a query filter: Conditions restrict the returned list and Orders set its sort
 * order.
 */
using System.Runtime.Serialization;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Common.Domain
{
    [DataContractAttribute(Name = "Filter", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class Filter : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        /// <summary>
        /// List of condition restrictions
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Condition[] Conditions { get; set; }

        /// <summary>
        /// How to order the returned list
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OrderBy[] Orders { get; set; }

        /// <summary>
        /// Not a data member; it keeps undeclared serialized members for round trips, as
        /// IExtensibleDataObject requires.
        /// </summary>
        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
    }
}
