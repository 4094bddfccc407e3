/*
 * Defines the data contracts exchanged with the registration service. ServiceInfo describes one
 * registered service, and ArrayOfString carries its URI list as a collection contract. The Order
 * values fix the element order on the wire. type, instance and trusted are required when
 * deserializing, while null uri, name and description are left out of the serialized output.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace VideoOS.SCH.Clients.Generic.Contracts
{
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ServiceInfo
    {
        [DataMemberAttribute(IsRequired=true)]
        public System.Guid type;

        [DataMemberAttribute(IsRequired=true, Order=1)]
        public System.Guid instance;

        [DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public ArrayOfString uri;

        [DataMemberAttribute(EmitDefaultValue=false, Order=3)]
        public string name;

        [DataMemberAttribute(EmitDefaultValue=false, Order=4)]
        public string description;

        [DataMemberAttribute(IsRequired=true, Order=5)]
        public bool trusted;
    }

    [System.Runtime.Serialization.CollectionDataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServiceRegistration")]
    public class ArrayOfString : System.Collections.Generic.List<string> { }
}
