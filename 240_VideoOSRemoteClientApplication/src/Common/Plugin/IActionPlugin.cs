namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// A plug-in that holds an action; the actions manager loads all of them.
    /// </summary>
    public interface IActionPlugin : IPlugin
    {
    }
}
