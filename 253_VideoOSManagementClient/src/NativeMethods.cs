using System.Security;

namespace VideoOS.Management.Client
{
    /// <summary>P/Invoke definitions</summary>
    internal class NativeMethods
    {
    }
}
