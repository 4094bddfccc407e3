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
            void ICLRStrongName.Slot01() { } void ICLRStrongName.Slot02() { } void ICLRStrongName.Slot03() { }
            void ICLRStrongName.Slot04() { } void ICLRStrongName.Slot05() { } void ICLRStrongName.Slot06() { }
            void ICLRStrongName.Slot07() { } void ICLRStrongName.Slot08() { } void ICLRStrongName.Slot09() { }
            void ICLRStrongName.Slot10() { } void ICLRStrongName.Slot11() { } void ICLRStrongName.Slot12() { }
            void ICLRStrongName.Slot13() { } void ICLRStrongName.Slot14() { } void ICLRStrongName.Slot15() { }
            void ICLRStrongName.Slot16() { } void ICLRStrongName.Slot17() { } void ICLRStrongName.Slot18() { }
            void ICLRStrongName.Slot19() { } void ICLRStrongName.Slot20() { }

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
        /// The 20 methods of ICLRStrongName before the signature check (GetHashFromAssemblyFile ...
        /// StrongNameSignatureVerification) keep their slots in the table; a gap method declared in
        /// source is one ordinary slot, not 20.
        /// </summary>
        void Slot01(); void Slot02(); void Slot03(); void Slot04(); void Slot05(); void Slot06(); void Slot07();
        void Slot08(); void Slot09(); void Slot10(); void Slot11(); void Slot12(); void Slot13(); void Slot14();
        void Slot15(); void Slot16(); void Slot17(); void Slot18(); void Slot19(); void Slot20();

        /// <summary>
        /// Only this method of the interface is called here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        sbyte StrongNameSignatureVerificationEx([In, MarshalAs(UnmanagedType.LPWStr)] string pwzFilePath, [In] sbyte fForceVerification);
    }
}
