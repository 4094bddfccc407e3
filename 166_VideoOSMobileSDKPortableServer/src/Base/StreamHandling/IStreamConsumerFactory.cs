namespace VideoOS.Mobile.SDK.Portable.Server.Base.StreamHandling
{
    /// <summary>
    /// A factory that makes the objects consuming the streams of a connection (video, audio).
    /// </summary>
    public interface IStreamConsumerFactory
    {
    }
}
