/*
 * Sets the maximum worker and I/O completion thread counts through the runtime host's COM
 * thread-pool interface. On first use, InternalThreadPool's static constructor builds one
 * CLRInternalThreadPool. That constructor casts a new CorRuntimeHost to ICLRThreadPool and keeps
 * it in a static field, and SetMaxThreads then calls through that field.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Shared.Internal {

    public partial class CLRInternalThreadPool {
        static ICLRThreadPool objCLRInternalThreadPool;

        public CLRInternalThreadPool() {
            // The field is static, so each new instance replaces the interface pointer that all
            // instances share.
            objCLRInternalThreadPool = (ICLRThreadPool)(new CorRuntimeHost());
        }  

        public void SetMaxThreads(uint maxWorkerThreads, uint maxIOCompletionThreads) {
            objCLRInternalThreadPool.CorSetMaxThreads(maxWorkerThreads, maxIOCompletionThreads);
        }

        /// <summary>
        /// Declaration order fixes each method's vtable slot on this IUnknown interface. The
        /// parameterless entries must therefore stay ahead of CorSetMaxThreads, even though only
        /// that method is called here.
        /// </summary>
        [ComImport,
         Guid("84680D3A-B2C1-46e8-ACC2-DBC0A359159A"), 
         InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface ICLRThreadPool {
            void RegisterWaitForSingleObject();
            void UnregisterWait();
            void QueueUserWorkItem();
            void CreateTimer();
            void ChangeTimer();
            void DeleteTimer();
            void BindIoCompletionCallback();
            void CallOrQueueUserWorkItem();
            void CorSetMaxThreads (uint maxWorkerThreads, 
                uint maxIOCompletionThreads);
            void CorGetMaxThreads (out uint maxWorkerThreads, 
                out uint maxIOCompletionThreads);
            void CorGetAvailableThreads (out uint availableWorkerThreads,
                out uint availableIOCompletionThreads);
        }
    }

    public class InternalThreadPool {
        static CLRInternalThreadPool _clrInternalThreadPool;

        static InternalThreadPool() 
        {
            _clrInternalThreadPool = new CLRInternalThreadPool();
        }

        public static void SetMaxThreads(uint maxWorkerThreads, uint maxIOCompletionThreads) {
            _clrInternalThreadPool.SetMaxThreads(maxWorkerThreads, maxIOCompletionThreads);
        }
    }
}
