/*
 * Defines the data contracts exchanged with the registry. ServiceInfo carries one registered
 * service's record, and ArrayOfString gives its URI list a collection contract in the same
 * namespace.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.SCH.Clients.Generic.Contracts
{
	/// <summary>
	/// ServiceInfo object to be goten from the Service Registry service.
	/// </summary>
	[DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
	public class ServiceInfo
	{
		[DataMember(IsRequired = true)]
		public Guid type;

		[DataMember(IsRequired = true, Order = 1)]
		public Guid instance;

		/// <summary>
		/// When this is null it is left out of the serialized form rather than sent as nil; name
		/// and description below behave the same way.
		/// </summary>
		[DataMember(EmitDefaultValue = false, Order = 2)]
		public ArrayOfString uri;

		[DataMember(EmitDefaultValue = false, Order = 3)]
		public string name;

		[DataMember(EmitDefaultValue = false, Order = 4)]
		public string description;

		[DataMember(IsRequired = true, Order = 5)]
		public bool trusted;
	}

	[CollectionDataContract(Namespace = "http://videoos.net/2/MeltaLioCSServiceRegistration")]
	public class ArrayOfString : List<string>
	{
	}
}
