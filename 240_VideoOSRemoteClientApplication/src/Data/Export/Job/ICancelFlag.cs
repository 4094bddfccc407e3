namespace VideoOS.RemoteClient.Application.Data.Export.Job
{
    /// <summary>
    /// Marks the kind; implemented by <see cref="CancelFlag"/>.
    /// </summary>
    public interface ICancelFlag
    {
    }
}
