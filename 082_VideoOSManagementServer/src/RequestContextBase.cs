using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Base of the request contexts: disposal in the Dispose(bool) pattern that
    /// GeminiRequestContext overrides.
    /// </summary>
    internal abstract class RequestContextBase : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
