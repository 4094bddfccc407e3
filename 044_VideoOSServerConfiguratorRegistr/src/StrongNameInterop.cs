using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using CLRMetaHost;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    /// <summary>
    /// Reaches the runtime's strong-name verifier through its COM interface.
    /// </summary>
    internal static class StrongNameInterop
    {
        private readonly static Guid CLSID_CLRStrongName = new Guid("B79B0ACD-F5CD-409b-B5A5-A16244610B92");
        private readonly static Guid IID_ICLRStrongName = new Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D");

        /// <summary>
        /// ThreadStatic means each thread creates and caches its own COM object, so the static
        /// field is never shared between threads.
        /// </summary>
        [SecurityCritical]
        [ThreadStatic]
        private static CLRMetaHost.ICLRStrongName s_StrongName;

        internal static ICLRStrongName StrongName
        {
            [SecurityCritical]
            get
            {
                // The initializer never runs for other threads, so the field can be null on each
                // new thread and is filled lazily.
                if (s_StrongName == null)
                {
                    try
                    {
                        s_StrongName = (ICLRStrongName)RuntimeEnvironment.GetRuntimeInterfaceAsObject(CLSID_CLRStrongName, IID_ICLRStrongName);
                    }
                    catch (NotSupportedException)
                    {
                        // The runtime has no strong-name COM verifier (Mono): the StrongNameInterop
                        // library verifies the signature.
                        s_StrongName = new LibraryStrongName();
                    }
                }
                return s_StrongName;
            }
        }

        /// <summary>
        /// Hands the check on to the StrongNameInterop library, which throws SecurityException for a
        /// file whose signature does not verify.
        /// </summary>
        private sealed class LibraryStrongName : ICLRStrongName
        {
            public sbyte StrongNameSignatureVerificationEx(string pwzFilePath, sbyte fForceVerification)
            {
                global::StrongNameInterop.StrongName.StrongNameSignatureVerificationEx(pwzFilePath, fForceVerification);
                return 1;
            }
        }
    }
}

namespace CLRMetaHost
{
    /// <summary>
    /// The GUID must match IID_ICLRStrongName above, or the COM cast fails.
    /// </summary>
    [Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    public interface ICLRStrongName
    {
        /// <summary>
        /// This declaration lists only the method used here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        sbyte StrongNameSignatureVerificationEx([In, MarshalAs(UnmanagedType.LPWStr)] string pwzFilePath, [In] sbyte fForceVerification);
    }
}
