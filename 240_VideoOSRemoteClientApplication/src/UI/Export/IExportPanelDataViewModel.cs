namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="SimplifiedExportPanelViewModel"/>.
    /// </summary>
    public interface IExportPanelDataViewModel
    {
    }
}
