using System.Runtime.InteropServices;

namespace VideoOS.Shared.Internal {

    public partial class CLRInternalThreadPool {
        /// <summary>
        /// The runtime host COM class of mscoree (its CLSID), whose object also answers the
        /// ICLRThreadPool interface.
        /// </summary>
        [ComImport, Guid("CB2F6723-AB3A-11D2-9C40-00C04FA30A3E")]
        class CorRuntimeHost {
        }
    }
}
