/*
 * A string list serialized as a named collection contract, carrying service registration URIs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient.Contracts
{
	[CollectionDataContract(Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
	public class ArrayOfString : List<string>
	{}
}
