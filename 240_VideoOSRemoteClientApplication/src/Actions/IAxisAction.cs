namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="AxisActionBase"/>.
    /// </summary>
    public interface IAxisAction
    {
    }
}
