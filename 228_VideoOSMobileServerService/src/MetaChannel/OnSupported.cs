namespace VideoOS.Mobile.Server.Service.MetaChannel
{
    /// <summary>
    /// Called with a data channel of the session when it supports the asked kind of channel.
    /// </summary>
    public delegate void OnSupported<in T>(T channel) where T : class;
}
