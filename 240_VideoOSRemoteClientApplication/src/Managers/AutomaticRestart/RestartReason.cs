namespace VideoOS.RemoteClient.Application.Managers.AutomaticRestart
{
    /// <summary>
    /// Why the client restarts or logs out by itself.
    /// </summary>
    public enum RestartReason
    {
        UserInactivity,
        TimeProfileExpired,
        Logout
    }
}
