namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="ClearAllSignalsOnAllCamerasInSelectedViewAction"/>.
    /// </summary>
    public interface IViewButtonAction
    {
    }
}
