/*
 * Checks that a file on disk carries a signature the Windows trust API accepts, and that the
 * signing certificate's common name starts with one fixed publisher prefix. IsTrusted first
 * confirms the file exists, then the private string overload of WinVerifyTrust builds a
 * WINTRUST_FILE_INFO, wraps it in a WINTRUST_DATA, copies that and the action GUID into unmanaged
 * buffers and calls the native function. Only a zero result leads on to reading the certificate
 * from the signed file and parsing its subject name. Every failure path throws, so returning
 * normally is the only signal of success.
 */
namespace VideoOS.SoftwareManager.Core.Utils
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Using this class gives the possibility to check if a file is signed by a trusted vendor.
    /// </summary>
    public class VerifyTool : IVerifyTool
    {
        #region Verify Mechanism

        /// <summary>
        /// Verifies the Trust Verification Service on Microsoft Platforms for a specific file
        /// </summary>
        /// <param name="hWnd">Handle to a window. Default can be handled using <see cref="IntPtr.Zero"/></param>
        /// <param name="pgActionID">Pointer to the GUID of the verification action</param>
        /// <param name="pWinTrustData">Marshaled <see cref="WINTRUST_DATA"/> Structure which is built upon <see cref="WINTRUST_FILE_INFO"/></param>
        /// <returns>Returns 0 on success, otherwise an error</returns>
        [DllImport("Wintrust.dll", PreserveSig = true, SetLastError = false)]
        private static extern uint WinVerifyTrust(IntPtr hWnd, IntPtr pgActionID, IntPtr pWinTrustData);

        /// <summary>
        /// Verifies the specific file using <see cref="WinVerifyTrust(IntPtr, IntPtr, IntPtr)"/>
        /// </summary>
        /// <param name="fileName">Full path to the file</param>
        /// <returns>Returns 0 on success, otherwise an error</returns>
        private static uint WinVerifyTrust(string fileName)
        {
            // Guid WinTrust.dll
            Guid guidAction = new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");
            uint res = 0;

            // Passing Guid.Empty leaves pgKnownSubject at zero, so the native side gets no known
            // subject and this file info owns no GUID buffer that needs freeing.
            using (var fileInfo = new WINTRUST_FILE_INFO(fileName, Guid.Empty))
            {
                // Each buffer is sized from the managed Guid or WINTRUST_DATA layout and is freed
                // with FreeHGlobal when its wrapper is disposed at the end of the using chain, or
                // by the finalizer if disposal is skipped.
                using (var guidPtr = new UnmanagedPointer(
                    Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid))),
                    AllocMethod.HGlobal))

                using (var wvtDataPtr = new UnmanagedPointer(
                    Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA))),
                    AllocMethod.HGlobal))

                using (WINTRUST_DATA wvtData = new WINTRUST_DATA(fileInfo))
                {
                    // The implicit conversion hands out the raw address without transferring
                    // ownership, so these addresses are only valid inside this using block.
                    var guidAddr = (IntPtr)guidPtr;
                    var wvtAddr = (IntPtr)wvtDataPtr;

                    // Guid and WINTRUST_DATA hold only blittable fields, so the delete-old flag
                    // has no reference fields to release in these freshly allocated blocks.
                    Marshal.StructureToPtr(guidAction, guidAddr, true);
                    Marshal.StructureToPtr(wvtData, wvtAddr, true);

                    // A zero window handle, together with the no-UI choice set in WINTRUST_DATA,
                    // keeps the call from showing any dialog; the raw result goes back unchanged
                    // to IsTrusted.
                    res = WinVerifyTrust(IntPtr.Zero, guidAddr, wvtAddr);
                }
            }

            return res;
        }

        #endregion

        #region WinTrust support structures definition

        // WinTrust.h Flags
        // Per https://msdn.microsoft.com/en-us/library/windows/desktop/aa388208(v=vs.85).aspx

        /// <summary>
        /// Specifies the parameters that are passed to the <see cref="WinVerifyTrust(IntPtr, IntPtr, IntPtr)"/> function.
        /// </summary>
        internal struct WINTRUST_DATA : IDisposable
        {
            /// <summary>
            /// The fields are marshaled in declaration order, so their order must match the native
            /// layout; cbStruct carries the struct's own marshaled size.
            /// </summary>
            private UInt32 cbStruct;
            private IntPtr pPolicyCallbackData;
            private IntPtr pSIPCallbackData;
            private UiChoice dwUIChoice;
            private RevocationCheckFlags fdwRevocationChecks;
            private UnionChoice dwUnionChoice;
            /// <summary>
            /// Points to an HGlobal copy of the WINTRUST_FILE_INFO that this struct allocates in
            /// its constructor and frees in Dispose.
            /// </summary>
            private IntPtr pInfoStruct;
            private StateAction dwStateAction;
            /// <summary>
            /// Stays zero here because the state action is Ignore, so no state is handed back that
            /// would need a later close call.
            /// </summary>
            public IntPtr hWVTStateData;
            private IntPtr pwszURLReference;
            private TrustProviderFlags dwProvFlags;
            private UIContext dwUIContext;

            public WINTRUST_DATA(WINTRUST_FILE_INFO fileInfo)
            {
                this.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));

                // use the file-based union of structs
                this.pInfoStruct = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
                // The block is freshly allocated, so false is passed to avoid destroying a
                // structure that was never there; marshaling also allocates a native copy of the
                // file path string inside the block.
                Marshal.StructureToPtr(fileInfo, this.pInfoStruct, false);
                // Dispose checks this choice to know that pInfoStruct holds a marshaled
                // WINTRUST_FILE_INFO whose native string must be destroyed.
                this.dwUnionChoice = UnionChoice.File;

                this.pPolicyCallbackData = IntPtr.Zero;
                this.pSIPCallbackData = IntPtr.Zero;
                // No UI, no revocation checks and the Ignore state action make each call
                // self-contained, with nothing cached or left open between verifications.
                this.dwUIChoice = UiChoice.NoUI;
                this.fdwRevocationChecks = RevocationCheckFlags.None;
                this.dwStateAction = StateAction.Ignore;
                this.hWVTStateData = IntPtr.Zero;
                this.pwszURLReference = IntPtr.Zero;
                this.dwProvFlags = TrustProviderFlags.Safer;
                this.dwUIContext = UIContext.Execute;
            }

            public void Dispose()
            {
                this.Dispose(true);
            }

            private void Dispose(bool disposing)
            {
                // DestroyStructure releases the native path string created during marshaling; only
                // after that does FreeHGlobal release the block itself.
                if (this.dwUnionChoice == UnionChoice.File)
                {
                    var wtfiData = Marshal.PtrToStructure(this.pInfoStruct, typeof(WINTRUST_FILE_INFO));
                    Marshal.DestroyStructure(this.pInfoStruct, typeof(WINTRUST_FILE_INFO));
                }

                Marshal.FreeHGlobal(this.pInfoStruct);
            }
        }

        /// <summary>
        /// Contains information about a file
        /// </summary>
        internal struct WINTRUST_FILE_INFO : IDisposable
        {
            private UInt32 cbStruct;
            /// <summary>
            /// The path is marshaled as a pointer to a native string whose character width depends
            /// on the platform; the string is allocated when the struct is copied to unmanaged
            /// memory.
            /// </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            private string pcwszFilePath;
            private IntPtr hFile;
            private IntPtr pgKnownSubject;

            public WINTRUST_FILE_INFO(string fileName, Guid subject)
            {
                this.cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));
                this.pcwszFilePath = fileName;

                // A non-empty subject GUID gets its own HGlobal copy; with Guid.Empty the pointer
                // stays zero, and Dispose then has nothing to free.
                if (subject != Guid.Empty)
                {
                    this.pgKnownSubject = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
                    Marshal.StructureToPtr(subject, this.pgKnownSubject, true);
                }
                else
                {
                    this.pgKnownSubject = IntPtr.Zero;
                }

                // No open file handle is supplied, so only the path identifies the file.
                this.hFile = IntPtr.Zero;
            }

            public void Dispose()
            {
                this.Dispose(true);
            }

            private void Dispose(bool disposing)
            {
                // Guarding on zero makes Dispose do nothing in the empty-subject case.
                if (this.pgKnownSubject != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(this.pgKnownSubject, typeof(Guid));
                    Marshal.FreeHGlobal(this.pgKnownSubject);
                }
            }
        }

        #endregion

        #region Helper classes

        /// <summary>
        /// Wrapper class for unmanaged pinter handling
        /// </summary>
        private sealed class UnmanagedPointer : IDisposable
        {
            /// <summary>
            /// Selects FreeHGlobal or FreeCoTaskMem in Dispose, so it must match how m_ptr was
            /// allocated.
            /// </summary>
            private AllocMethod m_meth;
            private IntPtr m_ptr;

            public UnmanagedPointer(IntPtr ptr, AllocMethod method)
            {
                this.m_meth = method;
                this.m_ptr = ptr;
            }

            /// <summary>
            /// Frees the memory if Dispose was never called; passing false skips SuppressFinalize,
            /// which is pointless during finalization.
            /// </summary>
            ~UnmanagedPointer()
            {
                this.Dispose(false);
            }

            private void Dispose(bool disposing)
            {
                if (this.m_ptr != IntPtr.Zero)
                {
                    if (this.m_meth == AllocMethod.HGlobal)
                    {
                        Marshal.FreeHGlobal(this.m_ptr);
                    }
                    else if (this.m_meth == AllocMethod.CoTaskMem)
                    {
                        Marshal.FreeCoTaskMem(this.m_ptr);
                    }

                    // Zeroing the pointer after freeing it makes later Dispose calls and a later
                    // finalizer run do nothing.
                    this.m_ptr = IntPtr.Zero;
                }

                if (disposing)
                {
                    // After explicit disposal the memory is already released, so the finalizer is
                    // not needed.
                    GC.SuppressFinalize(this);
                }
            }

            public void Dispose()
            {
                this.Dispose(true);
            }

            public static implicit operator IntPtr(UnmanagedPointer ptr)
            {
                // After Dispose this returns IntPtr.Zero.
                return ptr.m_ptr;
            }
        }
        #endregion

        #region WinTrust.h Flags

        // All WinTrust.h flags can be found at
        //  http://msdn2.microsoft.com/En-US/library/ms912923.aspx

        /// <summary>
        /// Describes the method of allocation
        /// </summary>
        private enum AllocMethod
        {
            // HGlobalStructure: Structure was allocated through Marshal.AllocHGlobal
            HGlobal,

            // CoTaskMemStructure: Structure was allocated through Marshal.AllocCoTaskMem
            CoTaskMem
        }

        private enum RevocationCheckFlags
        {
            /// <summary>
            /// These values are stored directly in the marshaled struct, so they must equal the
            /// native constants.
            /// </summary>
            None = 0x00000000,
            WholeChain = 0x00000001
        }

        /// <summary>
        /// Controls the state action
        /// </summary>
        private enum StateAction
        {
            Ignore = 0x00000000,
            Verify = 0x00000001,         // Call with Verify first, then Close
            Close = 0x00000002,          // Call with Verify first, do something, then Close here
            AutoCache = 0x00000003,      // Automatically caches the certs & CRLs (not closed needed)
            AutoCacheFlush = 0x00000004  // Automatically flushes cache entries (not closed needed)
        }

        // Trust Provider Action flags
        private enum TrustProviderFlags
        {
            /// <summary>
            /// The provider flags are single bits and can be combined with a bitwise OR.
            /// </summary>
            UseIE4Trust = 0x00000001,
            NoIE4Chain = 0x00000002,
            NoPolicyUsage = 0x00000004,
            RevocationCheckNone = 0x00000010,
            RevocationCheckEndCert = 0x00000020,
            RevocationCheckChain = 0x00000040,
            RecovationCheckChainExcludeRoot = 0x00000080,
            Safer = 0x00000100,
            HashOnly = 0x00000200,
            UseDefaultOSVerCheck = 0x00000400,
            LifetimeSigning = 0x00000800
        }

        private enum UIContext
        {
            Execute = 0,
            Install = 1
        }

        /// <summary>
        /// UI Types
        /// Displays the UI during verification
        /// </summary>
        private enum UiChoice
        {
            // Do not use in conjunction with UI_NOBAD or UI_NOGOOD
            All = 1,
            NoUI = 2,
            NoBad = 3,
            NoGood = 4
        }

        private enum UnionChoice
        {
            File = 1,
            Catalog = 2,
            Blob = 3,
            Signer = 4,
            Cert = 5
        }

        #endregion

        /// <summary>
        /// See <see cref="IVerifyTool.IsTrusted"/> for details.
        /// </summary>
        /// <param name="fileName">Full path to the file</param>
        public void IsTrusted(string fileName)
        {
            // Checking first turns a missing file into a FileNotFoundException instead of a native
            // error code.
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(string.Format("Could not find {0}", fileName));
            }

            // If functions return 0, then the object trust was successfully verified
            uint returnValue = VerifyTool.WinVerifyTrust(fileName);
            // Any nonzero code skips certificate inspection and falls through to the final throw,
            // which reports that code.
            if (returnValue == 0)
            {
                // Get the certificate
                using (var cert = X509Certificate.CreateFromSignedFile(fileName))
                using (var secondCert = new X509Certificate2(cert.Handle))
                {
                    // Get the person name
                    var subjectNameSplit = secondCert.SubjectName.Name.Split(',');
                    // SubjectName.Name is a comma-separated distinguished name; for example
                    // "CN=Acme Tools, O=Acme, C=US" splits into "CN=Acme Tools", " O=Acme" and "
                    // C=US".
                    if (subjectNameSplit.Length > 0)
                    {
                        // The first part containing "CN=" supplies the common name; when no part
                        // contains it, control drops to the format exception below.
                        if (!string.IsNullOrEmpty(subjectNameSplit.FirstOrDefault(f => f.Contains("CN="))))
                        {
                            if (subjectNameSplit.FirstOrDefault(f => f.Contains("CN=")).Split('=').Length > 0)
                            {
                                // Index 1 is the text between the first and the second '='; for
                                // "CN=Acme Tools" that gives "Acme Tools".
                                var subjectName = subjectNameSplit.FirstOrDefault(f => f.Contains("CN=")).Split('=')[1];
                                // The match is a case-insensitive prefix test, so any common name
                                // that begins with the fixed prefix passes, whatever follows it.
                                if (subjectName.StartsWith("Calbevia Systems", StringComparison.OrdinalIgnoreCase))
                                {
                                    // File is signed by Calbevia Systems, thus we can trust it
                                    return;
                                }
                                else
                                {
                                    // Any other signer is rejected, and the message includes its
                                    // common name.
                                    throw new SoftwareManagerTrustVerificationException(string.Format("Unknown publisher: {0}", subjectName));
                                }
                            }
                        }
                    }
                    // Reached only when no comma-separated part contains "CN=".
                    throw new SoftwareManagerTrustVerificationException(string.Format("Relative Distinguished Names (RDNs) of the certificate not in the correct format"));
                }
            }

            // Reached only when the native verification returned a nonzero code.
            throw new SoftwareManagerTrustVerificationException(string.Format("Trust verification of {0} failed with error {1}", fileName, returnValue));
        }
    }
}
