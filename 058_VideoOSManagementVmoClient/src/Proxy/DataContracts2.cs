/*
 * A GenericObjectInfo2 carries its values as ObjectPropertyInfo2 entries, whose untyped Value may
 * itself hold a nested entry array, and its links as RelationPropertyInfo entries. A
 * SecurityNamespaceInfo groups ActionDefinition entries, each of which also names a NamespaceId.
 * Every type implements IExtensibleDataObject, so elements these classes do not declare are kept
 * in ExtensionData when read and written out again on a round trip.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.VmoClient.Proxy
{
    // The data contracts of the management server's generic object API (the "2" operations) and
    // of its security namespaces, as the server declares them.

    [DataContract(Name = "GenericObjectInfo2", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class GenericObjectInfo2 : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string EntityName { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public ObjectPropertyInfo2[] Properties { get; set; }

        [DataMember]
        public RelationPropertyInfo[] Relations { get; set; }
    }

    /// <summary>
    /// One property of a generic object; a nested set of properties is an array of this type.
    /// </summary>
    [DataContract(Name = "ObjectPropertyInfo2", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [KnownType(typeof(ObjectPropertyInfo2[]))]
    [KnownType(typeof(string[]))]
    public class ObjectPropertyInfo2 : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Declared as object, so the serializer can only read a value whose runtime type it has
        /// been told about. The KnownType attributes let a nested ObjectPropertyInfo2 array or a
        /// string array arrive here. ManagementServerProxy turns the nested array into a nested
        /// property collection.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }

    [DataContract(Name = "RelationPropertyInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class RelationPropertyInfo : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string EntityName { get; set; }

        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Copied unchanged into VmoRelation by the proxy's conversions, and back out again when an
        /// object is sent.
        /// </summary>
        [DataMember]
        public bool IsWeakRelation { get; set; }
    }

    [DataContract(Name = "MarkedDataReferenceInfo2", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class MarkedDataReferenceInfo2 : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string Reference { get; set; }

        /// <summary>
        /// DataContractSerializer writes a DateTime together with its Kind, so a value whose Kind
        /// is Unspecified goes out without a zone offset.
        /// </summary>
        [DataMember]
        public DateTime Time { get; set; }

        /// <summary>
        /// When the proxy builds a MarkedDataReference, it replaces a missing array with an empty
        /// one.
        /// </summary>
        [DataMember]
        public string[] Devices { get; set; }
    }

    /// <summary>
    /// This contract uses a different schema namespace from the others in this file. Each Namespace
    /// must match the server's exactly, or the serializer will not match the elements.
    /// </summary>
    [DataContract(Name = "SecurityNamespaceInfo", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    public class SecurityNamespaceInfo : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string NamespaceId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        /// <summary>
        /// DataContractSerializer writes a char as its numeric code, not as a one-letter string.
        /// </summary>
        [DataMember]
        public char Separator { get; set; }

        /// <summary>
        /// Arrives as a raw int; this contract maps it to no enum.
        /// </summary>
        [DataMember]
        public int Structure { get; set; }

        [DataMember]
        public ActionDefinition[] Actions { get; set; }
    }

    [DataContract(Name = "ActionDefinition", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class ActionDefinition : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        [DataMember]
        public string NamespaceId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public bool Visible { get; set; }
    }
}
