namespace VideoOS.EventServer.DRARIVEL.Plugins
{
    /// <summary>
    /// Compiles the item type definitions of the loaded plug-ins once they are all added.
    /// </summary>
    public interface IPluginsEventTypesBuilder
    {
        void Build();
    }
}
