using System;
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.SecurityService
{
    /// <summary>
    /// A user, group or role as the SecurityService returns it.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class Identity
    {
        [DataMember] public string Sid { get; set; }
        [DataMember] public IdentityType Type { get; set; }
        [DataMember] public string AccountName { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public string Domain { get; set; }
        [DataMember] public string DistinguishedName { get; set; }
        [DataMember] public bool Deleted { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public string[] MemberOf { get; set; }
        [DataMember] public string[] Members { get; set; }

        /// <summary>
        /// The account as "domain\account"; an empty domain gives a leading backslash.
        /// </summary>
        public string DomainAccountName => Domain + "\\" + AccountName;
    }

    /// <summary>
    /// Basic information about a role.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    public class RoleInfo
    {
        [DataMember] public string Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public RoleType Type { get; set; }
        [DataMember] public DateTime LastModified { get; set; }
    }

    /// <summary>
    /// An action that can be granted on the objects of a class.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class SecurityAction
    {
        [DataMember] public string ActionId { get; set; }
        [DataMember] public string DisplayName { get; set; }
    }

    /// <summary>
    /// Grants or denies one action to one identity.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class AccessControlEntry
    {
        [DataMember] public string Sid { get; set; }
        [DataMember] public string ActionId { get; set; }
        [DataMember] public bool AccessDeny { get; set; }
    }

    /// <summary>
    /// Limits one identity's action on an object to a time profile.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class AccessControlTimeProfileEntry
    {
        [DataMember] public string Sid { get; set; }
        [DataMember] public string ActionId { get; set; }
        [DataMember] public string TimeProfileId { get; set; }
        [DataMember] public bool IsDefaultTimeProfile { get; set; }
    }

    /// <summary>
    /// Describes a security namespace: the permissions of one kind of objects.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Server")]
    public class SecurityNamespaceInfo
    {
        [DataMember] public string NamespaceId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public char Separator { get; set; }
        [DataMember] public int Structure { get; set; }
    }

    /// <summary>
    /// The detail of the faults the SecurityService declares: the service's own error id on top of
    /// the exception detail.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class VMOExceptionDetail : System.ServiceModel.ExceptionDetail
    {
        public VMOExceptionDetail(Exception exception) : base(exception)
        {
        }

        [DataMember] public string VMOErrorId { get; set; }
    }
}
