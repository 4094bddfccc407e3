namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// NetValidatePasswordPolicy native call used for password policy validation
    /// </summary>
    public interface INetValidatePasswordPolicy
    {
        /// <summary>
        /// Native call that validates password policy
        /// </summary>
        Win32Api.NET_API_STATUS NetValidatePasswordPolicy(string serverName, nint qualifier, Win32Api.NET_VALIDATE_PASSWORD_TYPE validationType, nint inputArg, ref nint outputArg);
    }
}
