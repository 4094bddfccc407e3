namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// Resolves a token string to a user.
    /// </summary>
    internal interface ITokenValidation : IValidation<string>
    {
    }
}
