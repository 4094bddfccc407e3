namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ExportLineViewModel"/>.
    /// </summary>
    public interface ISelectable
    {
    }
}
