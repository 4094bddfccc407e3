namespace VideoOS.WebService.Common.SecurityService {
        
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSAuthorization")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public enum IdentityType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidIdentity,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UnknownIdentityType,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WindowsUser,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WindowsGroup,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Role,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        BasicUser,
    }

    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public enum QueryMembership {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Direct,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Expanded,
    }

    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public enum RoleType {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Adminstrative,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserDefined = 2,
    }

    /// <remarks/>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public enum SearchFactor {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Sid,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        AccountName,
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DistinguishedName,
    }
}
