namespace VideoOS.Transact.AdminService
{
    using System.Runtime.Serialization;

    [System.Runtime.Serialization.DataContractAttribute(Name="CommTypes", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Transact")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    public enum CommTypes
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UDP,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TCP,
    }
}
