namespace VideoOS.IM.Common.GlobalDefinitions
{
    /// <summary>
    /// Names of the DTO attributes that list requests filter and sort on; the web API matches them with
    /// the DTO's property names.
    /// </summary>
    public enum EDtoAttributeNames
    {
        Id,
        Start,
        End,
        Description
    }
}
