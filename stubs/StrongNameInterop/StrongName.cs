// Stand-in for the StrongNameInterop library: checks an assembly's strong-name signature with the
// .NET Framework runtime's StrongNameSignatureVerificationEx (mscoree). A signature that does not
// verify, or a runtime without that API, throws SecurityException: nothing counts as verified
// that was not.
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace StrongNameInterop
{
    public static class StrongName
    {
        [DllImport("mscoree.dll", CharSet = CharSet.Unicode, EntryPoint = "StrongNameSignatureVerificationEx")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool NativeVerify(string wszFilePath, [MarshalAs(UnmanagedType.U1)] bool fForceVerification, [MarshalAs(UnmanagedType.U1)] out bool pfWasVerified);

        /// <param name="filePath">The assembly file.</param>
        /// <param name="forceVerification">Non-zero verifies even where the machine's settings
        /// would skip it.</param>
        public static void StrongNameSignatureVerificationEx(string filePath, int forceVerification)
        {
            bool verified;
            try
            {
                if (NativeVerify(filePath, forceVerification != 0, out verified))
                {
                    return;
                }
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                throw new SecurityException("The strong-name API of the runtime is not available: " + filePath + " cannot be verified.", e);
            }
            throw new SecurityException("The strong-name signature of " + filePath + " does not verify.");
        }
    }
}
