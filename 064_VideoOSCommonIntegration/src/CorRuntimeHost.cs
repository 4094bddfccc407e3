using System.Runtime.InteropServices;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// The .NET Framework runtime host (mscoree's CorRuntimeHost COM class), whose thread pool
    /// interface <see cref="CLRInternalThreadPool"/> uses.
    /// </summary>
    [ComImport, Guid("CB2F6723-AB3A-11D2-9C40-00C04FA30A3E")]
    internal class CorRuntimeHost
    {
    }
}
