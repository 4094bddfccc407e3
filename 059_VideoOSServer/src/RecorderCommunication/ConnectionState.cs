namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// The state of a recorder's transport connection that a communication provider reports.
    /// </summary>
    internal enum ConnectionState
    {
        Established,
        Lost
    }
}
