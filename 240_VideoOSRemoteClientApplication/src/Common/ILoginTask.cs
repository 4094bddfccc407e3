namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// A task run at login; implemented by <see cref="DRARIVEL.Manager.PluginLoginTask"/>.
    /// </summary>
    public interface ILoginTask
    {
        void Execute();

        string DisplayName { get; }
    }
}
