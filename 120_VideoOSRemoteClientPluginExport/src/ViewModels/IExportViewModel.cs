namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    /// <summary>
    /// The export workspace's view model, as the content holder resolves it and closes it when the export data changes.
    /// </summary>
    public interface IExportViewModel
    {
        void Close();
    }
}
