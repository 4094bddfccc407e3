/*
 * Defines a serializable record describing a user or group for a configuration reload exchange,
 * with name, security identifier, location, directory fields, group memberships and a type
 * identifier. The data contract attributes let the serializer read and write each property.
 * Implementing IExtensibleDataObject lets unknown incoming members survive a deserialize and
 * reserialize round trip.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.InterCommunication
{
    [DataContractAttribute(Name = "ConfigurationReloadUserID", Namespace = "http://videoos.net/2/CentralServerConfigrationReloadToken")]
    public class ConfigurationReloadUserID : IExtensibleDataObject
    {
        /// <summary>
        /// Holds members the serializer did not recognize, so they are written back out unchanged
        /// when this object is serialized again.
        /// </summary>
        ExtensionDataObject _extensionData;

        [DataMemberAttribute]
        public virtual string Name { get; set; }
        [DataMemberAttribute]
        public virtual string SID { get; set; }
        [DataMemberAttribute]
        public virtual string Location { get; set; }
        [DataMemberAttribute]
        public virtual bool Deleted { get; set; }
        [DataMemberAttribute]
        public virtual string Description { get; set; }
        [DataMemberAttribute]
        public virtual string DisplayName { get; set; }
        [DataMemberAttribute]
        public virtual string DistinguishedName { get; set; }
        /// <summary>
        /// Both membership arrays may be null when the sender omits them.
        /// </summary>
        [DataMemberAttribute]
        public virtual string[] MemberOf { get; set; }
        [DataMemberAttribute]
        public virtual string[] Members { get; set; }
        [DataMemberAttribute]
        public virtual Guid Type { get; set; }
        /// <summary>
        /// The serializer reads and writes this property itself; callers normally leave it alone.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return this._extensionData; }
            set { this._extensionData = value; }
        }
    }
}
