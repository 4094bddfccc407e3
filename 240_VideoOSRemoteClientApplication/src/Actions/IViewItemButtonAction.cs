namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ClearAllSignalsOnSelectedCameraAction"/>.
    /// </summary>
    public interface IViewItemButtonAction
    {
    }
}
