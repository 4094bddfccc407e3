using System.Windows.Input;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// A command that carries its own button text, so a view binds label and action from one object.
    /// </summary>
    public interface ILabeledCommand : ICommand
    {
        string Label { get; }
    }
}
