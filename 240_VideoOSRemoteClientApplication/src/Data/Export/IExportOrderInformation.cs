namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ExportOrderInformation"/>.
    /// </summary>
    public interface IExportOrderInformation
    {
    }
}
