/*
 * Data contract, serialized as RelationPropertyInfo, naming a related entity by entity name and id
 * and flagging whether the relation is weak.
 */
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Represents an relations property of a
	/// <see cref="GenericObject2">GenericObject</see>.
	/// </summary>
	[DataContract(Name = "RelationPropertyInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
	internal sealed class RelationProperty
	{
		[DataMember]
		internal string EntityName { get; set; }

		[DataMember]
		internal string Id { get; set; }

		[DataMember]
		internal bool IsWeakRelation { get; set; }

		/// <summary>
		/// The two-argument form chains to the full constructor with isWeakRelation false, so
		/// relations are strong unless stated.
		/// </summary>
		internal RelationProperty(string entityName, string id) : this(entityName, id, false) { }
		internal RelationProperty(string entityName, string id, bool isWeakRelation)
		{
			EntityName = entityName;
			Id = id;
			IsWeakRelation = isWeakRelation;
		}
	}
}
