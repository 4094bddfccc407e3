namespace VideoOS.Platform.Live
{
    using System;

    /// <summary>
    /// Dummy disposable object that does nothing when disposed
    /// </summary>
    internal class DummyIDisposable : IDisposable
    {
        /// <summary>
        /// Holds no resources, so calling Dispose any number of times has no effect.
        /// </summary>
        public void Dispose()
        {
            return;
        }
    }
}
