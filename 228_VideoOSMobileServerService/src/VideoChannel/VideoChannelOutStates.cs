namespace VideoOS.Mobile.Server.Service.VideoChannel
{
    /// <summary>
    /// States follow in declaration order: init and start run twice, with the first frame received
    /// in between.
    /// </summary>
    public enum VideoChannelOutStates
    {
        Initial,            // channel is created but not inited
        RsChannelInitedFirst,         // came to state after initial
        RsChannelStartedFirst,        // came to state after RsChannelInistedFirst
        RsChannelFirstFrameReceived,  // came to state after RsChannelStartedFirst
        RsChannelInitedSecond,        // came to state after RsChannelFirstFrameReceived
        RsChannelStartedSecond,       // came to state after RsChannelInitedSecond
    }
}
