namespace VideoOS.Platform
{
    /// <summary>
    /// The mode the environment is in.
    /// </summary>
    public enum Mode
    {
        /// <summary>Server setup.</summary>
        ServerSetup,
        /// <summary>Client setup.</summary>
        ClientSetup,
        /// <summary>Client live mode.</summary>
        ClientLive,
        /// <summary>Client playback mode.</summary>
        ClientPlayback,
        /// <summary>Server service.</summary>
        ServerService,
        /// <summary>Standalone.</summary>
        StandAlone,
        /// <summary>Client.</summary>
        Client,
        /// <summary>Not known (a window whose mode is not given).</summary>
        Undefined,
        /// <summary>Running in the event server (026 uses it).</summary>
        ServerContext,
        // Values the client's (240) plug-in messages use: no mode change asked, the alarm mode, no mode yet.
        /// <summary>Client normal mode.</summary>
        Normal,
        /// <summary>Client alarm mode.</summary>
        Alarm,
        /// <summary>No mode.</summary>
        NoMode,
    }
}
