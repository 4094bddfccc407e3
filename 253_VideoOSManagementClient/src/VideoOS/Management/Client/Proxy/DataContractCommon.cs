/*
 * Shared proxy contracts: an encryption-level enum serialized under a fixed data-contract
 * namespace, and interfaces extending IDataContract, so every implementer returns an ObjectKeyBase
 * key and adds a name, position, id, device type or async operation; ICustomPropertyContract
 * stands alone.
 */
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client.Proxy
{
    /// <summary>
    /// The namespace is part of the serialized contract name, so it must match the other side's
    /// contract for these values to deserialize.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    public enum EncryptionMethod
    {
        [EnumMember]
        None,
        [EnumMember]
        Light,
        [EnumMember]
        Strong
    }

    public interface IDataContract
    {
        ObjectKeyBase GetObjectKey();
    }

    public interface INamedDataContract : IDataContract
    {
        string Name { get; set; }
    }

    public interface INumberedDataContract : IDataContract
    {
        int Position { get; set; }
    }

    public interface ISimpleDataContract : IDataContract
    {
        string Id { get; set; }
    }

    public interface IDeviceDataContract : ISimpleDataContract, IDataContract
    {
        DeviceTypes DeviceType { get; set; }
    }

    public interface ITaskDataContract : ISimpleDataContract, IDataContract
    {
        string AsyncOperation { get; set; }
    }

    public interface ICustomPropertyContract
    {
        CustomPropertyInfo[] CustomProperties { get; set; }
    }

}
