namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    /// <summary>
    /// A reference that work started by a channel (an export, an investigation) holds on to, so that
    /// it keeps the channel's user while it runs.
    /// </summary>
    public class SharedRef<T> where T : class
    {
        public SharedRef(T reference)
        {
            Reference = reference;
        }

        public T Reference { get; }
    }
}
