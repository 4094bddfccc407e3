namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// State of the connection to an enterprise server, as the enterprise servers dialog lists it.
    /// </summary>
    internal enum ConnectionStatus
    {
        /// <summary>Not checked yet.</summary>
        Unknown,
        /// <summary>The check is running.</summary>
        Connecting,
        /// <summary>The server answered.</summary>
        OK,
        /// <summary>The server did not answer.</summary>
        Offline
    }
}
