/*
 * Sets the runtime's maximum worker and I/O completion thread counts through a COM thread-pool
 * interface. InternalThreadPool's static constructor creates one CLRInternalThreadPool, whose
 * constructor stores that interface in a static field, and each SetMaxThreads call passes both
 * limits straight to CorSetMaxThreads.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Common.Integration
{
    partial class CLRInternalThreadPool
    {
        #region Static Variables

        private static ICLRThreadPool objCLRInternalThreadPool;

        #endregion

        #region Interfaces

        [ComImport, Guid("84680D3A-B2C1-46e8-ACC2-DBC0A359159A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ICLRThreadPool
        {
            /// <summary>
            /// These parameterless entries only hold vtable slots: with InterfaceIsIUnknown,
            /// methods map to slots in declaration order, so removing or reordering them would send
            /// the Cor calls to the wrong slots.
            /// </summary>
            void RegisterWaitForSingleObject();
            void UnregisterWait();
            void QueueUserWorkItem();
            void CreateTimer();
            void ChangeTimer();
            void DeleteTimer();
            void BindIoCompletionCallback();
            void CallOrQueueUserWorkItem();

            void CorSetMaxThreads(uint maxWorkerThreads, uint maxIOCompletionThreads);
            void CorGetMaxThreads(out uint maxWorkerThreads, out uint maxIOCompletionThreads);
            void CorGetAvailableThreads(out uint availableWorkerThreads, out uint availableIOCompletionThreads);
        }

        #endregion

        #region Constructors

        static CLRInternalThreadPool()
        { 
        }

        public CLRInternalThreadPool()
        {
            // The cast queries the new object for the interface with the GUID above and throws
            // InvalidCastException if it is unsupported.
            objCLRInternalThreadPool = (ICLRThreadPool)new CorRuntimeHost();
        }

        #endregion

        public void SetMaxThreads(uint maxWorkerThreads, uint maxIOCompletionThreads)
        {
            objCLRInternalThreadPool.CorSetMaxThreads(maxWorkerThreads, maxIOCompletionThreads);
        }
    }

    /// <summary>
    /// Class for declaring methods for internal usage
    /// </summary>
    public class InternalThreadPool
    {
        private static CLRInternalThreadPool _clrInternalThreadPool;

        static InternalThreadPool()
        {
            // Runs once, before first use; if it throws, every later use of this class throws
            // TypeInitializationException.
            _clrInternalThreadPool = new CLRInternalThreadPool();
        }

        /// <summary>
        /// CLR method for setting max thread pool threads
        /// </summary>
        public static void SetMaxThreads(uint maxWorkerThreads, uint maxIOCompletionThreads)
        {
            _clrInternalThreadPool.SetMaxThreads(maxWorkerThreads, maxIOCompletionThreads);            
        }
    }
}
