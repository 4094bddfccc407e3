/*
 * Data contract for one registered service as returned by GetServices. Order fixes the element
 * sequence; type, instance and trusted must be present, while uri, name and description are left
 * out when null.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts

{
	[DataContract(Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
	public class ServiceInfo
	{

		[DataMember(IsRequired=true)]
		public Guid type;

		[DataMember(IsRequired=true, Order=1)]
		public Guid instance;
		
		[DataMember(EmitDefaultValue=false, Order=2)]
		public ArrayOfString uri;
		
		[DataMember(EmitDefaultValue=false, Order=3)]
		public string name;
		
		[DataMember(EmitDefaultValue=false, Order=4)]
		public string description;
		
		[DataMember(IsRequired=true, Order=5)]
		public bool trusted;
	}
}
