using System;
using System.Xml.Serialization;

namespace VideoOS.Common
{
    /// <summary>
    /// The IdentityType enumeration lists different type of identities recognized by the security subsystem.
    /// <para>
    /// Each identity type is mapped to the GUID to provide flexibility. This means that the enumeration can
    /// be extended or reduced without changing the value of existing values. 
    /// </para>
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSAuthorization")]
    public enum IdentityType
    {
        /// <summary>
        /// Indicates an invalid identity
        /// </summary>
        InvalidIdentity = 0,
        

        /// <summary>
        /// Indicates an identity type that is not covered by the getIdentityType method. Such an identity may be a Software or Service Prinicipal
        /// </summary>
        UnknownIdentityType = 1,
        /// <summary>
        /// Indicates a Windows User
        /// </summary>
        WindowsUser = 2,

        /// <summary>
        /// Indicates a Windows User Group. This can be a Local Windows Group, Domain Group or Built-in-type. In cases where the environment
        /// containes more than one domain, the WindowsGroup contains only Universal Groups.
        /// </summary>
        WindowsGroup = 3,
        // Values the management server (059) uses; appended so that the numbers above stay.
        Role = 4,
    }
}
