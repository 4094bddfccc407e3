/*
 * Forwards the explicitly implemented interface call unchanged to
 * Win32Api.NetValidatePasswordPolicy and returns its status.
 */
namespace VideoOS.Common.EnvironmentServices.Security
{
    /// <summary>
    /// NetValidatePasswordPolicy class.
    /// </summary>
    internal sealed class NetValidatePasswordPolicy : INetValidatePasswordPolicy
    {
        /// <inheritdoc/>
        Win32Api.NET_API_STATUS INetValidatePasswordPolicy.NetValidatePasswordPolicy(
            string ServerName,
            nint Qualifier,
            Win32Api.NET_VALIDATE_PASSWORD_TYPE ValidationType,
            nint InputArg,
            ref nint OutputArg)
        {
            // OutputArg is passed by ref, so whatever the native call stores there reaches the
            // caller.
            return Win32Api.NetValidatePasswordPolicy(ServerName, Qualifier, ValidationType, InputArg, ref OutputArg);
        }
    }
}
