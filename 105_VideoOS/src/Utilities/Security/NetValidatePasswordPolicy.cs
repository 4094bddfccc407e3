/*
 * Forwards password policy checks through INetValidatePasswordPolicy to the Win32Api wrapper
 * unchanged, so LocalValidatePassword can take this or another implementation.
 */
using System;
using System.Security;

namespace VideoOS.Utilities.Security
{
    internal sealed class NetValidatePasswordPolicy : INetValidatePasswordPolicy
    {
        Win32Api.NET_API_STATUS INetValidatePasswordPolicy.NetValidatePasswordPolicy(string ServerName, IntPtr Qualifier, Win32Api.NET_VALIDATE_PASSWORD_TYPE ValidationType, IntPtr InputArg, ref IntPtr OutputArg)
        {
            return Win32Api.NetValidatePasswordPolicy(ServerName, Qualifier, ValidationType, InputArg, ref OutputArg);
        }
    }
}
