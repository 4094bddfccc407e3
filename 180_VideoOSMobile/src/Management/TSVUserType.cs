namespace VideoOS.Mobile.Management
{
    /// <summary>
    /// The kind of a surveillance server user or group (SurveillanceUsers.GetTsvUserType).
    /// </summary>
    public enum TSVUserType
    {
        Unknown,
        User,
        Group,
        DomainGroup,
        Basic,
        Windows,
        Normal,
        Administrator,
        CalbeviaFederated
    }
}
