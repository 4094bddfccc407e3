using System;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// A secret handler that releases the secret it holds in memory when disposed
    /// </summary>
    [CLSCompliant(true)]
    public interface ISecretHandlerDisposable : ISecretHandler, IDisposable
    {
    }
}
