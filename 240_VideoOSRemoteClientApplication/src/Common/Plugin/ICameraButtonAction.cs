namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An action that can be put on a button of a camera view item.
    /// </summary>
    public interface ICameraButtonAction : IAction
    {
    }
}
