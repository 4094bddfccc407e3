/*
 * Data contract, serialized under the name GenericObjectInfo2, that carries one entity's id and
 * entity name together with its property and relation arrays.
 */
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Represents an object that is known to the GeminiServer via a EntityUri.
	/// </summary>
	[DataContract(Name = "GenericObjectInfo2", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
	internal sealed class GenericObject2
	{
		[DataMember]
		internal string EntityName { get; set; }

		[DataMember]
		internal string Id { get; set; }

		[DataMember]
		internal ObjectProperty2[] Properties { get; set; }

		[DataMember]
		internal RelationProperty[] Relations { get; set; }

		/// <summary>
		/// As relations is params, omitting it leaves Relations an empty array, not null.
		/// </summary>
		internal GenericObject2(string id, string entityName, ObjectProperty2[] properties, params RelationProperty[] relations)
		{
			EntityName = entityName;
			Id = id;
			Properties = properties;
			Relations = relations;
		}
	}
}
