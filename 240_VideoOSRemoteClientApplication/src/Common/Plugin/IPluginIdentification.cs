namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// How a client plug-in names itself in the About box: name, version and maker.
    /// </summary>
    public interface IPluginIdentification
    {
        string Name { get; }

        string VersionString { get; }

        string Manufacturer { get; }
    }
}
