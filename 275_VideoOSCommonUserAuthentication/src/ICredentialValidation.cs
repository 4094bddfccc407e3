namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// Returns the validated user for the given credentials.
    /// </summary>
    internal interface ICredentialValidation : IValidation<IUser>
    {
    }
}
