namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An action that can be put on a button.
    /// </summary>
    public interface IButtonAction : IAction
    {
    }
}
