namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An action that a startup script may not call.
    /// </summary>
    public interface INotStartupScriptSupportedAction : IAction
    {
    }
}
