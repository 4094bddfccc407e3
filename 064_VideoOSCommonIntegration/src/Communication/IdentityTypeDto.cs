namespace VideoOS.Common.Integration.Communication
{
    using System;
    /// <summary>
    /// Transport form of IdentityType.
    /// </summary>
    [Serializable]
    public enum IdentityTypeDto
    {
        InvalidIdentity,
        UnknownIdentityType,
        WindowsUser,
        WindowsGroup,
    }
}
