// Stand-in for the StrongNameInterop library: checks an assembly's strong-name signature with the
// .NET Framework runtime's StrongNameSignatureVerificationEx (mscoree). Where mscoree is not there
// (Mono), Mono's own Mono.Security StrongName verifies the RSA signature over the file's strong-name
// hash with the public key in its metadata. A signature that does not verify, an unsigned file, or
// a runtime with neither verifier throws SecurityException: nothing counts as verified that was not.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;

namespace StrongNameInterop
{
    public static class StrongName
    {
        private const string MonoStrongName = "Mono.Security.StrongName, Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756";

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
                verified = NativeVerify(filePath, forceVerification != 0, out _);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                verified = MonoVerify(filePath, e);
            }
            if (!verified)
            {
                throw new SecurityException("The strong-name signature of " + filePath + " does not verify.");
            }
        }

        /// <summary>
        /// Mono's verifier always checks (Mono has no skip-verification list).
        /// </summary>
        private static bool MonoVerify(string filePath, Exception nativeMissing)
        {
            var strongNameType = Type.GetType(MonoStrongName, false);
            if (strongNameType == null)
            {
                throw new SecurityException("The strong-name API of the runtime is not available: " + filePath + " cannot be verified.", nativeMissing);
            }
            var publicKey = AssemblyName.GetAssemblyName(filePath).GetPublicKey();
            if (publicKey == null || publicKey.Length == 0)
            {
                return false;
            }
            var strongName = Activator.CreateInstance(strongNameType, publicKey);
            return (bool)strongNameType.GetMethod("Verify", new[] { typeof(string) }).Invoke(strongName, new object[] { filePath });
        }
    }
}
