using System;

namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// A workspace view that a content holder resolves: it gets its view model as DataContext and is initialized from
    /// its workspace state (null for a new one).
    /// </summary>
    public interface IView<TState> : IDisposable
    {
        object DataContext { get; set; }

        void Initialize(TState state);
    }
}
