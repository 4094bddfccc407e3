using System.Collections.ObjectModel;

namespace VideoOS.Common.State
{
    /// <summary>
    /// A handler that keeps the reported states in <see cref="ObservableStatesCollection"/> between
    /// Start and Stop (the System Monitor dashboard reads it).
    /// </summary>
    public interface IStateHandler
    {
        ObservableCollection<IState> ObservableStatesCollection { get; }

        void Start();

        void Stop();
    }
}
