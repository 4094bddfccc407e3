/*
 * Checks a candidate password against the password policy as a password-change request for one
 * account. ValidatePassword hands the Win32 validator to LocalValidatePassword. That method
 * marshals the input into unmanaged memory, reads the verdict from the returned buffer, and frees
 * every unmanaged buffer in its finally block.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Provides password validation functionality.
    /// </summary>
    public static class Password
    {
        /// <summary>
        /// Evaluates the password against the current password policy for the given user account.
        /// </summary>
        /// <param name="userName"> The user name.</param>
        /// <param name="password">The password.</param>
        /// <returns> Returns a value that indicates whether validation succeeded.</returns>
        public static bool ValidatePassword(string userName, SecureString password)
        {
            // A failed API call throws instead of returning false, so only the policy verdict maps
            // to true or false.
            return LocalValidatePassword(userName, password, new NetValidatePasswordPolicy()) == Win32Api.NET_API_STATUS.NERR_Success;
        }

        internal static Win32Api.NET_API_STATUS LocalValidatePassword(string userName, SecureString password, INetValidatePasswordPolicy policyValidator)
        {
            var inputArg = new Win32Api.NET_VALIDATE_PASSWORD_CHANGE_INPUT_ARG
            {
                PasswordMatched = true,
                UserAccountName = userName
            };

            var outputArg = new Win32Api.NET_VALIDATE_OUTPUT_ARG();
            var inputArgPtr = IntPtr.Zero;
            var outputArgPtr = IntPtr.Zero;
            try
            {
                // The password leaves the SecureString only as this unmanaged BSTR, which the
                // finally block zeroes before freeing.
                inputArg.ClearPassword = Marshal.SecureStringToBSTR(password);
                inputArgPtr = Marshal.AllocHGlobal(Marshal.SizeOf(inputArg));
                Marshal.StructureToPtr(inputArg, inputArgPtr, false);
                // The API allocates the output buffer itself, so it is released with
                // NetValidatePasswordPolicyFree rather than FreeHGlobal.
                Win32Api.NET_API_STATUS result = policyValidator.NetValidatePasswordPolicy(null, IntPtr.Zero, Win32Api.NET_VALIDATE_PASSWORD_TYPE.NetValidatePasswordChange, inputArgPtr, ref outputArgPtr);
                if (result == Win32Api.NET_API_STATUS.NERR_Success)
                {
                    outputArg = (Win32Api.NET_VALIDATE_OUTPUT_ARG)Marshal.PtrToStructure(outputArgPtr, typeof(Win32Api.NET_VALIDATE_OUTPUT_ARG));
                }
                else
                {
                    // A failed call is kept apart from a rejected password, which comes back as a
                    // non-success ValidationStatus.
                    throw new InvalidOperationException(result.ToString());
                }

                return outputArg.ValidationStatus;
            }
            finally
            {
                if (outputArgPtr != IntPtr.Zero)
                {
                    Win32Api.NetValidatePasswordPolicyFree(ref outputArgPtr);
                }

                // If SecureStringToBSTR throws, ClearPassword is still its default zero, so
                // nothing is freed here.
                if (inputArg.ClearPassword != IntPtr.Zero)
                {
                    Marshal.ZeroFreeBSTR(inputArg.ClearPassword);
                }

                if (inputArgPtr != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(inputArgPtr);
                }
            }
        }
    }
}
