using System;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Objects with an explicit lifecycle. LifetimeState moves from Constructed to Initialized to
    /// Closed to Disposed.
    /// </summary>
    public interface ILifetimeControl : IDisposable
    {
        LifetimeState LifetimeState { get; }

        /// <summary>
        /// Returns whether initialization succeeded.
        /// </summary>
        bool Initialize();
        void Close();

        /// <summary>
        /// Returns true if Dispose has been called on the instance.
        /// Invoking any methods or properties on a disposed object will throw an ObjectDisposedException.
        /// </summary>
        bool IsDisposed { get; }
    }
}
