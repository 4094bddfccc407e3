namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// Resolves a SID to a user.
    /// </summary>
    internal interface ISidValidation : IValidation<string>
    {
    }
}
