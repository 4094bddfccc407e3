namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An action with its own handling of the windows it is attached to.
    /// </summary>
    public interface ICustomAction : IAction
    {
    }
}
